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
		// The global volume lasts across level loads: 1 on, 0 off.
		AudioListener.volume = AudioListener.volume == 0 ? 1 : 0;
	}
}
