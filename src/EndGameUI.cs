/*
 * Shows the final score when the end screen is enabled and saves a new best under the "highscore"
 * player preference. The restart and mainMenu methods reload scene 1 or scene 0.
 */
using UnityEngine;

public class EndGameUI : MonoBehaviour {
	public UILabel score;
	public UILabel highscore;
	public Game_Controller gameControl;
	public UIButton MainMenu;
	public UIButton Restart;
	
	// Use this for initialization
	void Awake () {
		gameControl = (Game_Controller) FindObjectOfType(typeof(Game_Controller));
	}	
	//Highscore System
	public void OnEnable () {
		score.text = gameControl.Score.ToString ();
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first game takes the else branch.
		// There, a score of 0 saves nothing and leaves the highscore label as it is.
		if (PlayerPrefs.GetInt ("highscore") > 0) {
			if(gameControl.Score > PlayerPrefs.GetInt ("highscore")){
				PlayerPrefs.SetInt ("highscore", gameControl.Score);	
				highscore.text = gameControl.Score.ToString();
				score.text = gameControl.Score.ToString ();
			}else{
				highscore.text = PlayerPrefs.GetInt ("highscore").ToString();
			}	
		}else{
			score.text = gameControl.Score.ToString ();
			if(gameControl.Score > 0){
				PlayerPrefs.SetInt ("highscore", gameControl.Score);	
				highscore.text = gameControl.Score.ToString();
			}	
			
		}
		
	}
	public void restart (){
		Application.LoadLevel(1);

	}
	public void mainMenu () {
		Application.LoadLevel(0);
	}

}
