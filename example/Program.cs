// The start: does the host's part and no more. It builds level 0 (the main menu) and level 1 (the
// game) in code, runs frames, and turns typed commands into keys, taps and contacts, printing a
// status line after each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
	/// <summary>
	/// Maps the words given to hold and release onto the key codes kept in Input.held. Any other
	/// word falls through to the two on-screen button names.
	/// </summary>
	static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode> {
		["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["escape"] = KeyCode.Escape };
	// The methods that the scenes' buttons are wired to.
	static readonly string[] Taps = "OnPlayButton OnQuietButton SoundToggle OnContinue OnQuiet OnRestart OnMenu restart mainMenu".Split (' ');

	// What level 1 holds, for the status line and the host's physics.
	static Game_Controller Control;
	static Player_Move Player;
	static InGameUiHandler Hud;
	static InGameHighScore Best;
	static EndGameUI End;
	static PopUp Pop;
	static UIViewport View;
	/// <summary>
	/// This is the collider that Frames compares heights against. While it is null or destroyed,
	/// that check is skipped.
	/// </summary>
	static Collider2D Top;

	/// <summary>
	/// The builders must be registered first, because LoadLevel calls levels[index] directly. The
	/// loop ends at end of input, or once quitting is set, which is checked before each read.
	/// </summary>
	static void Main () {
		Register ();
		Application.LoadLevel (0);
		Console.WriteLine (Status ());
		string line;
		while (!Application.quitting && (line = Console.ReadLine ()) != null) Console.WriteLine (Run (line));
	}

	/// <summary>
	/// The tests call this too, so that each load rebuilds its level from these two builders.
	/// </summary>
	public static void Register () {
		Application.levels[0] = MainMenu;
		Application.levels[1] = Game;
	}

	/// <summary>
	/// The two buttons only fill the handler's fields. Commands reach its methods by name through
	/// Click.
	/// </summary>
	static void MainMenu () {
		var menu = Make ("MainMenu").AddComponent<Main_Menu_Handler> ();
		menu.play = Button ("Play");
		menu.quiet = Button ("Quiet");
	}

	/// <summary>
	/// Runs while Application.building is set, so AddComponent here sends no Awake or OnEnable.
	/// LoadLevel sends them afterwards only to objects that are still active, which is why the
	/// prefabs and both screens are switched off before the builder returns.
	/// </summary>
	static void Game () {
		Make ("Main Camera", 0, 0, "MainCamera").AddComponent<Camera> ().transform.position = new Vector3 (0, 0, -10);
		Control = Make ("Game_Controller").AddComponent<Game_Controller> ();
		// The status line reports this source as "music", since the audio property finds the
		// object's first AudioSource.
		Control.gameObject.AddComponent<AudioSource> ().Play ();
		Control.gameEndMusic = Make ("GameEndMusic").AddComponent<AudioSource> ();
		// Prefabs stay out of the level: inactive, they get no messages and are not found.
		Control.Platform = new[] { 1, 2, 3, 4 }.Select (i => Platform ("Platform" + i, 0)).ToArray ();
		Control.heart = Make ("Heart", 0, 0, "Heart");
		Control.heart.AddComponent<HeartMove> ();
		Control.heart.AddComponent<Collider2D> ();
		// Append adds the heart to the four platforms, so all five prefabs are switched off in one
		// pass.
		foreach (var prefab in Control.Platform.Append (Control.heart)) prefab.SetActive (false);
		Control.place = new[] { -3, 0, 3 }.Select (x => Make ("Place", x, -4)).ToArray ();
		// Three live platforms stand at y 5, -0.4 and -5.8, each 5.4 apart. Only the lowest is
		// handed to the controller.
		Platform ("Platform", 5);
		Platform ("Platform", -0.4f);
		Control.Secondplatform = Platform ("Platform", -5.8f);

		var player = Make ("Player", 0, 0, "Player");
		player.AddComponent<Rigidbody2D> ();
		player.AddComponent<Animator> ();
		player.AddComponent<AudioSource> ();
		player.AddComponent<Collider2D> ();
		Player = player.AddComponent<Player_Move> ();
		// Frames treats any other collider at or above y 6 as touching this one.
		Top = Make ("TopCollider", 0, 6, "TopCollider").AddComponent<Collider2D> ();

		Control.InGameUI = Make ("InGameUI");
		Hud = Control.InGameUI.AddComponent<InGameUiHandler> ();
		Hud.RightButton = Button ("RightButton");
		Hud.LeftButton = Button ("LeftButton");
		Hud.score = Label ("Score");
		Best = Control.InGameUI.AddComponent<InGameHighScore> ();
		Best.highscore = Label ("HighScore");

		End = Make ("EndGameUI").AddComponent<EndGameUI> ();
		End.score = Label ("EndScore");
		End.highscore = Label ("EndHighScore");
		End.MainMenu = Button ("MainMenu");
		End.Restart = Button ("Restart");
		Control.EndGameUI = End.gameObject;
		Control.EndGameUI.SetActive (false);

		Pop = Make ("PopUp").AddComponent<PopUp> ();
		Pop.Continue = Button ("Continue");
		Pop.Quiet = Button ("Quiet");
		Pop.Restart = Button ("Restart");
		Pop.MainMenu = Button ("MainMenu");
		// One assignment gives the pop-up component and the controller the same object.
		Control.PopUp = Pop.popUp = Pop.gameObject;
		Control.PopUp.SetActive (false);

		var viewport = Make ("ViewportCamera");
		viewport.AddComponent<Camera> ();
		View = viewport.AddComponent<UIViewport> ();
		View.topLeft = Make ("TopLeft", -4, 3).transform;
		View.bottomRight = Make ("BottomRight", 4, -3).transform;
	}

	/// <summary>
	/// The GameObject constructor adds the object to GameObject.level, so everything made here
	/// belongs to the level being built.
	/// </summary>
	static GameObject Make (string name, float x = 0, float y = 0, string tag = "Untagged") {
		var g = new GameObject (name) { tag = tag };
		g.transform.position = new Vector3 (x, y, 0);
		return g;
	}

	static GameObject Platform (string name, float y) {
		var g = Make (name, 0, y);
		g.AddComponent<Platform_Move> ();
		g.AddComponent<Collider2D> ();
		return g;
	}

	static UIButton Button (string name) => Make (name).AddComponent<UIButton> ();

	/// <summary>
	/// Labels start as "-", so a label nothing has written still shows a visible word in the status
	/// line.
	/// </summary>
	static UILabel Label (string name) {
		var label = Make (name).AddComponent<UILabel> ();
		label.text = "-";
		return label;
	}

	// Runs one typed command and returns what it says, then the status line.
	public static string Run (string line) {
		// Empty entries are dropped, so "frames  3" still gives two words. A blank line gives
		// none, FirstOrDefault returns null, and the command is reported as unknown.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		string said = words.FirstOrDefault () switch {
			"frames" => int.TryParse (arg, out int n) ? Frames (n) : $"not a number: '{arg}'",
			"hold" => Hold (arg, true),
			"release" => Hold (arg, false),
			"click" => Click (arg),
			"touch" => Touch (arg),
			_ => $"unknown command: '{line}'",
		};
		// A command that succeeds returns null and the reply is just the status line. Any message
		// is joined to it with "; ", which the tests split on.
		return (said == null ? "" : said + "; ") + Status ();
	}

	static string Frames (int n, Action contact = null) {
		// Application.Frame runs this after Start and before Update. A count of zero or less runs
		// no frame.
		for (int i = 0; i < n; i++) Application.Frame (() => {
			contact?.Invoke ();
			// The host's physics: what has risen to the TopCollider meets it.
			if (Top) foreach (var c in Object.FindObjectsOfType<Collider2D> ())
				if (c != Top && c.transform.position.y >= Top.transform.position.y) c.gameObject.SendMessage ("OnTriggerEnter2D", Top);
		});
		// Running frames has nothing to report beyond the status line.
		return null;
	}

	static string Hold (string name, bool down) {
		if (Keys.TryGetValue (name, out KeyCode key)) {
			if (down) Input.held.Add (key); else Input.held.Remove (key);
			return null;
		}
		// Besides the keys, only the two HUD buttons can be held. Any other word is reported and
		// changes nothing.
		if (name != "RightButton" && name != "LeftButton") return $"unknown key or button: '{name}'";
		// The handler is looked up afresh, so a destroyed or inactive HUD is reported as not shown
		// instead of being pressed.
		var hud = Object.FindObjectOfType<InGameUiHandler> ();
		if (!hud) return $"no {name} shown";
		(name == "RightButton" ? hud.RightButton : hud.LeftButton).state = down ? UIButtonColor.State.Pressed : UIButtonColor.State.Normal;
		return null;
	}

	static string Click (string method) {
		// The list limits clicks to button methods, so a common name such as Update is refused.
		if (!Taps.Contains (method)) return $"no button calls '{method}'";
		// GetMethod here finds public methods only. The first live, active behaviour in creation
		// order that has one is the one called, with no arguments.
		var target = Object.FindObjectsOfType<MonoBehaviour> ().FirstOrDefault (b => b.GetType ().GetMethod (method) != null);
		if (!target) return $"no {method} button shown";
		target.GetType ().GetMethod (method).Invoke (target, null);
		return null;
	}

	// A frame in which the player runs into the object.
	static string Touch (string tag) {
		if (!Player) return "no player";
		// A live collider with the tag is reused. Otherwise an object with that name and tag is
		// made at the origin and stays in the level.
		var other = Object.FindObjectsOfType<Collider2D> ().FirstOrDefault (c => c.tag == tag) ?? Make (tag, 0, 0, tag).AddComponent<Collider2D> ();
		return Frames (1, () => Player.gameObject.SendMessage ("OnTriggerEnter2D", other));
	}

	static string OnOff (bool on) => on ? "on" : "off";

	/// <summary>
	/// The level-1 part reads the fields that Game set, so it is built only while level 1 is
	/// loaded. Every value is a single word after its name, as the tests expect.
	/// </summary>
	public static string Status () {
		string s = $"level {Application.loadedLevel}";
		if (Application.loadedLevel == 1) {
			s += $" score {Hud.score.text} best {Best.highscore.text}";
			if (End.gameObject.activeSelf) s += $" endScore {End.score.text} endBest {End.highscore.text}";
			// Shows "gone" once the pop-up component is destroyed, otherwise "shown" or "hidden"
			// by its active flag.
			s += $" popup {(Pop ? Pop.gameObject.activeSelf ? "shown" : "hidden" : "gone")}";
			Transform p = Player ? Player.transform : null;
			// "player gone" still reads as a name and value pair.
			s += p ? $" x {p.position.x:0.###} vx {p.GetComponent<Rigidbody2D> ().velocity.x:0.###} facing {p.localScale.x} state {Player.state} triggers [{string.Join (",", Player.anim.triggers)}]" : " player gone";
			s += $" platforms {Object.FindObjectsOfType<Platform_Move> ().Length} hearts {Object.FindObjectsOfType<HeartMove> ().Length}";
			s += $" platformSpeed {Control.platformSpeed:0.###} playerSpeed {Control.playerSpeed:0.###} music {OnOff (Control.audio.isPlaying)} endMusic {OnOff (Control.gameEndMusic.isPlaying)}";
			Camera v = View.camera;
			s += $" viewport {v.rect.x:0.###},{v.rect.y:0.###},{v.rect.width:0.###},{v.rect.height:0.###} size {v.orthographicSize:0.###} camera {OnOff (v.enabled)}";
		}
		// GetInt gives 0 for a best that was never stored.
		return s + $" timeScale {Time.timeScale} volume {AudioListener.volume} stored {PlayerPrefs.GetInt ("highscore")}";
	}
}
