/*
 * Each frame, writes the live score to the highscore label and to PlayerPrefs once it passes the
 * stored best, so the best updates during play.
 */
using UnityEngine;

public class InGameHighScore : MonoBehaviour {
	public UILabel highscore;
	public Game_Controller gameControl;

	// Use this for initialization
	void Awake () {
	gameControl = (Game_Controller) FindObjectOfType(typeof(Game_Controller));
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerPrefs.GetInt ("highscore") > 0) {
			if(gameControl.Score > PlayerPrefs.GetInt ("highscore")){
				PlayerPrefs.SetInt ("highscore", gameControl.Score);	
				highscore.text = gameControl.Score.ToString();
			}else{
				highscore.text = PlayerPrefs.GetInt ("highscore").ToString();
			}	
		}else{			
			// With no stored value, a score of 0 writes nothing and the label keeps its scene
			// text.
			if (gameControl.Score > 0) {	
				PlayerPrefs.SetInt ("highscore", gameControl.Score);	
				highscore.text = gameControl.Score.ToString();
			}

		}
	
	}
}
