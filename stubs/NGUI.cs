// A small replacement for the NGUI widget kit, which is not served here: only the members that src/ calls.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIButtonColor : MonoBehaviour {
	public enum State { Normal, Hover, Pressed, Disabled }
	public State state;
}

public class UIButton : UIButtonColor { }

public static class NGUITools {
	// Shows or hides the object; a destroyed one is left alone.
	public static void SetActive (GameObject go, bool state) {
		if (go) go.SetActive (state);
	}
}
