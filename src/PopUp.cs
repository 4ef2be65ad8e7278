/*
 * Handles the pop-up's buttons: continue resumes time, hides the panel and plays the controller's
 * audio, while the others quit, load scene 0, or reload the current scene.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {
	
	public UIButton Continue;
	public UIButton Quiet;
	public UIButton Restart;
	public UIButton MainMenu;
	
	public GameObject popUp;
	public Game_Controller gamecontrol;
	
	/// <summary>
	/// Replaces any controller set in the inspector with one found in the scene.
	/// </summary>
	void Awake ()
	{
		gamecontrol = FindObjectOfType<Game_Controller> ();
	}
	
	
	public void OnContinue()
	{
		Time.timeScale = 1;
		NGUITools.SetActive(popUp,false);
		gamecontrol.audio.Play ();
	}
	
	public void OnQuiet()
	{
		Application.Quit ();
	}
	
	public void OnMenu()
	{
		Application.LoadLevel (0);
	}
	
	public void OnRestart()
	{
		Application.LoadLevel (Application.loadedLevel);
	}
}
