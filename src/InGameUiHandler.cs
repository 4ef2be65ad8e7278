/*
 * Each frame, copies the controller's score into a label and, while either on-screen button is
 * held down, calls the player mover to go that way.
 */
using UnityEngine;

public class InGameUiHandler : MonoBehaviour {
	
	public UIButton RightButton;
	public UIButton LeftButton;
	public UILabel  score;
	Player_Move playerMove;
	Game_Controller gameController;
	
	void Awake()
	{
		playerMove = FindObjectOfType<Player_Move> ();
		gameController = FindObjectOfType<Game_Controller> ();

	}
	
	void Update () 
	{
		ScoreUpdate ();
		// Each button is checked on its own, so holding both calls goRight and then goLeft in the
		// same frame.
		if (RightButton.state == UIButtonColor.State.Pressed)
		{
			playerMove.goRight();
		}
		
		if (LeftButton.state == UIButtonColor.State.Pressed)
		{
			playerMove.goLeft();
		}
	}
	void ScoreUpdate()
	{
		score.text = gameController.Score.ToString ();
	}
}
