using UnityEngine;

public class Main_Menu_Handler : MonoBehaviour {
	
	public UIButton play;
	public UIButton quiet;
	
	public void OnPlayButton()
	{
		// Loads scene index 1 in the build settings, so the game scene must stay at that index.
		Application.LoadLevel (1);
	}
	
	public void OnQuietButton()
	{
		Application.Quit ();
	}
	
	public void SoundToggle()
	{
	}
}
