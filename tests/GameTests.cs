/*
 * Drives the game through Program.Run as a typed session would, then reads the last status line
 * back into name and value pairs and asserts on them. Each test starts with Load, which resets the
 * shared static input, volume, time scale, quit flag and stored best before loading a level,
 * because every test works on the same engine state and they run one at a time. Time passes only
 * through the "frames" command, each frame lasting timeScale/60 seconds, so counts of frames stand
 * for seconds: 60 frames are one second at time scale 1.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Escape is held for exactly one frame and then released, so the frames that follow no longer
	/// see it held.
	/// </summary>
	static readonly string[] Pause = { "hold escape", "frames 1", "release escape" };

	// Loads the level afresh, with the stored best that the test sets.
	static void Load (int level, int best = 0) {
		Program.Register ();
		Input.held.Clear ();
		// A pause in an earlier test can leave the time scale at 0, and SoundToggle can leave the
		// volume at 0.
		AudioListener.volume = Time.timeScale = 1;
		Application.quitting = false;
		// Writing 0 stores a value rather than clearing the key, but GetInt reads 0 either way.
		PlayerPrefs.SetInt ("highscore", best);
		Application.LoadLevel (level);
	}

	// Runs the commands through the example and reads the last status line's pairs.
	static Dictionary<string, string> Do (params string[] commands) {
		// Only the last command's reply counts, and the text after its last "; " is the status
		// line, so a leading message such as "no button calls 'x'" is cut off.
		string[] w = commands.Select (Program.Run).ToArray ().Last ().Split ("; ").Last ().Split (' ');
		// Tokens pair up in order, name then value; for example "level 1 score 0" gives level to 1
		// and score to 0. An odd last token is dropped, and a repeated name would make
		// ToDictionary throw.
		return Enumerable.Range (0, w.Length / 2).ToDictionary (i => w[2 * i], i => w[2 * i + 1]);
	}

	static string[] Times (int n, string command) => Enumerable.Repeat (command, n).ToArray ();
	/// <summary>
	/// Sorting by height lets two lists be compared position by position, whatever order the
	/// platforms were made in.
	/// </summary>
	static float[] PlatformYs () => Object.FindObjectsOfType<Platform_Move> ().Select (p => p.transform.position.y).OrderBy (y => y).ToArray ();

	[Fact]
	public void PlayLoadsTheGameAnew () {
		Load (0);
		// The game is loaded with the time scale at 0, and the test expects it to read 1 after the
		// first frame.
		Time.timeScale = 0;
		var s = Do ("click OnPlayButton", "frames 1");
		Assert.Equal (("1", "0", "on", "1"), (s["level"], s["score"], s["music"], s["timeScale"]));
	}

	[Fact]
	public void QuitEndsTheProgram () {
		Load (0);
		Do ("click OnQuietButton");
		Assert.True (Application.quitting);
	}

	[Fact]
	public void SoundToggleSwitchesTheVolumeAndItLastsIntoTheGame () {
		Load (0);
		Assert.Equal ("0", Do ("click SoundToggle")["volume"]);
		Assert.Equal ("1", Do ("click SoundToggle")["volume"]);
		var s = Do ("click SoundToggle", "click OnPlayButton", "frames 1");
		Assert.Equal (("1", "0"), (s["level"], s["volume"]));
	}

	[Fact]
	public void KeysRunTurnAndStop () {
		Load (1);
		var s = Do ("hold right", "frames 10");
		Assert.Equal (("movingRight", "0.4", "[Run]"), (s["state"], s["facing"], s["triggers"]));
		Assert.True (float.Parse (s["vx"]) > 0 && float.Parse (s["x"]) > 0);
		// One push left after ten right: only a cleared velocity is negative now.
		Assert.True (float.Parse (Do ("hold left", "release right", "frames 1")["vx"]) < 0);
		s = Do ("frames 1");
		Assert.Equal (("movingLeft", "-0.4"), (s["state"], s["facing"]));
		s = Do ("release left", "frames 1");
		Assert.Equal (("Idle", "[Idle]"), (s["state"], s["triggers"]));
	}

	[Fact]
	public void OnScreenButtonsRunWhileHeld () {
		Load (1);
		var s = Do ("hold RightButton", "frames 5");
		Assert.Equal (("movingRight", "0.4", "[Run]", "0"), (s["state"], s["facing"], s["triggers"], s["score"]));
		Assert.True (float.Parse (s["vx"]) > 0);
		// As with the keys, only a cleared velocity is negative after one push left.
		Assert.True (float.Parse (Do ("release RightButton", "hold LeftButton", "frames 1")["vx"]) < 0);
		s = Do ("frames 1");
		Assert.Equal (("movingLeft", "-0.4"), (s["state"], s["facing"]));
	}

	[Fact]
	public void PlatformsRiseAndAreReplacedBelowTheLastOne () {
		Load (1);
		float[] before = PlatformYs ();
		Do ("frames 60");
		// Sixty frames make one second, so each platform is expected to rise 0.7, the
		// platformSpeed the status line starts with.
		Assert.All (before.Zip (PlatformYs ()), p => Assert.Equal (p.First + 0.7f, p.Second, 3));
		Do ("frames 30");
		float[] now = PlatformYs ();
		// After 90 frames, or 1.5 seconds, the top platform has risen 1.05 from 5 to 6.05, past
		// the TopCollider at 6. Three platforms are still expected, with the lowest 5.4 below the
		// next, the same spacing the level is built with.
		Assert.Equal (3, now.Length);
		Assert.True (now[2] < 6);
		Assert.Equal (now[1] - 5.4f, now[0], 3);
	}

	[Fact]
	public void CoinsScoreAndSpeedUpOnTheTenth () {
		Load (1);
		// Each touch is its own frame with a fresh Coin. After the tenth, the expected speeds have
		// risen from 0.7 and 1 to 0.95 and 1.3.
		var s = Do (Times (10, "touch Coin"));
		Assert.Equal (("10", "0.95", "1.3"), (s["score"], s["platformSpeed"], s["playerSpeed"]));
		Assert.DoesNotContain (Object.FindObjectsOfType<Collider2D> (), c => c.tag == "Coin");
		Assert.True (Object.FindObjectOfType<Player_Move> ().audio.isPlaying);
	}

	[Fact]
	public void NoSpeedUpBeforeTheTenthCoinAndAHeartOnlyOnThe85th () {
		Load (1);
		var s = Do (Times (9, "touch Coin"));
		Assert.Equal (("0.7", "1"), (s["platformSpeed"], s["playerSpeed"]));
		// Nine coins plus 75 more make 84 with no heart; the 85th brings one.
		Assert.Equal ("0", Do (Times (75, "touch Coin"))["hearts"]);
		Assert.Equal ("1", Do ("touch Coin")["hearts"]);
		// Those three heights are the x positions of the Place markers that Program.Game makes.
		Assert.Contains (Object.FindObjectOfType<HeartMove> ().transform.position.x, new[] { -3f, 0, 3 });
	}

	[Fact]
	public void HeartsRiseToTheTopAndSlowTheGameWhenTaken () {
		Load (1);
		Do (Times (85, "touch Coin"));
		Transform heart = Object.FindObjectOfType<HeartMove> ().transform;
		float y = heart.position.y;
		Do ("frames 60");
		// Sixty frames, one second, are expected to raise the heart by 1.5. Another 400 frames,
		// over six seconds, are expected to take it away.
		Assert.Equal (y + 1.5f, heart.position.y, 3);
		Assert.Equal ("0", Do ("frames 400")["hearts"]);
		// A second batch of 85 coins, 170 in all, is expected to bring a second heart.
		Assert.Equal ("1", Do (Times (85, "touch Coin"))["hearts"]);
		var s = Do ("touch Heart");
		Assert.Equal (("0", "1", "1"), (s["hearts"], s["platformSpeed"], s["playerSpeed"]));
	}

	[Fact]
	public void InGameBestFollowsTheScore () {
		Load (1, best: 5);
		// The stored best is read after one frame, once the level's objects have had a Start.
		Assert.Equal ("5", Do ("frames 1")["best"]);
		var s = Do (Times (6, "touch Coin"));
		// Once the score of 6 passes the stored 5, both the label and PlayerPrefs are expected to
		// follow it.
		Assert.Equal (("6", "6"), (s["best"], s["stored"]));
	}

	[Fact]
	public void DeathStopsTheGameThenPlaysTheEndMusicAndShowsTheEndScreen () {
		Load (1);
		var s = Do ("touch Finish");
		Assert.Equal (("gone", "gone", "off", "off"), (s["player"], s["popup"], s["music"], s["endMusic"]));
		float[] ys = PlatformYs ();
		// Escape after the death pauses nothing.
		Assert.Equal ("1", Do (Pause)["timeScale"]);
		// Counting the touch and pause frames, the end music is expected to start between the 7th
		// and 10th frames after the contact.
		Assert.Equal ("off", Do ("frames 4")["endMusic"]);
		Assert.Equal ("on", Do ("frames 4")["endMusic"]);
		// The end screen is expected between the 69th and 78th frames, which is why 80 frames are
		// run before reading end scores in the tests below.
		Assert.DoesNotContain ("endScore", Do ("frames 58").Keys);
		Assert.Contains ("endScore", Do ("frames 10").Keys);
		// The platforms are expected not to have moved since the death.
		Assert.Equal (ys, PlatformYs ());
	}

	[Fact]
	public void EndScreenStoresANewBestThenRestartsOrGoesToTheMenu () {
		Load (1, best: 3);
		var s = Do (Times (5, "touch Coin").Concat (new[] { "touch Finish", "frames 80" }).ToArray ());
		Assert.Equal (("5", "5", "5"), (s["endScore"], s["endBest"], s["stored"]));
		// "restart" and "mainMenu" are the end screen's own button methods, separate from the
		// pop-up's OnRestart and OnMenu.
		s = Do ("click restart", "frames 1");
		Assert.Equal (("1", "0", "Idle"), (s["level"], s["score"], s["state"]));
		Assert.Equal ("0", Do ("touch Finish", "frames 80", "click mainMenu")["level"]);
	}

	[Fact]
	public void BestScoreBranches () {
		// No stored best and score 0: both best labels keep their first text.
		Load (1);
		var s = Do ("touch Finish", "frames 80");
		Assert.Equal (("-", "-", "0"), (s["best"], s["endBest"], s["stored"]));
		// No stored best and a score: it becomes the best.
		Load (1);
		Assert.Equal (("1", "1"), (Do ("touch Coin")["best"], Do ("touch Finish", "frames 80")["endBest"]));
		// An older higher best is kept.
		Load (1, best: 50);
		// A stored best of 50 is above the score of 2, so all three best values are expected to
		// stay 50.
		s = Do ("touch Coin", "touch Coin", "touch Finish", "frames 80");
		Assert.Equal (("2", "50", "50", "50"), (s["endScore"], s["endBest"], s["best"], s["stored"]));
	}

	[Fact]
	public void PausePopUpFreezesUntilContinueAndOffersRestartMenuAndQuit () {
		Load (1);
		var s = Do (Pause);
		Assert.Equal (("0", "shown", "off"), (s["timeScale"], s["popup"], s["music"]));
		float[] ys = PlatformYs ();
		// With the time scale at 0, Application.Frame sets deltaTime to 0, so these 30 frames move
		// nothing by time.
		Do ("frames 30");
		Assert.Equal (ys, PlatformYs ());
		s = Do ("click OnContinue");
		Assert.Equal (("1", "hidden", "on"), (s["timeScale"], s["popup"], s["music"]));
		Do ("frames 1");
		Assert.NotEqual (ys, PlatformYs ());

		Do ("touch Coin");
		s = Do (Pause.Append ("click OnRestart").Append ("frames 1").ToArray ());
		Assert.Equal (("1", "0", "1", "hidden"), (s["level"], s["score"], s["timeScale"], s["popup"]));
		Assert.Equal ("0", Do (Pause.Append ("click OnMenu").ToArray ())["level"]);
		// OnMenu has left level 0 loaded, so the game is loaded again before testing OnQuiet.
		Load (1);
		Do (Pause.Append ("click OnQuiet").ToArray ());
		Assert.True (Application.quitting);
	}

	[Fact]
	public void ViewportFollowsItsMarkersAndIsOffWhileTheTopLeftOneIsInactive () {
		Load (1);
		var s = Do ("frames 1");
		// With the main camera at the origin, size 5 and an 800 by 600 screen, WorldToScreenPoint
		// gives 60 pixels per unit. That projects the markers to (160,480) and (640,120), which is
		// 0.2 to 0.8 of each side, matching the expected rect.
		Assert.Equal (("0.2,0.2,0.6,0.6", "0.6", "on"), (s["viewport"], s["size"], s["camera"]));
		// An inactive object drops out of Live, so its components no longer show up through
		// FindObjectsOfType either.
		Object.FindObjectOfType<UIViewport> ().topLeft.gameObject.SetActive (false);
		Assert.Equal ("off", Do ("frames 1")["camera"]);
	}

	[Fact]
	public void HarmlessMistakesChangeNothing () {
		Load (1, best: 4);
		// An unknown tag is made and touched like any other, yet the reply is expected to match a
		// plain frame's status exactly.
		Assert.Equal (Program.Run ("frames 1"), Program.Run ("touch Enemy"));
		Assert.StartsWith ("unknown command", Program.Run ("jump"));
		// Many components have an Update method, but the Taps list refuses it before any lookup.
		Assert.StartsWith ("no button calls", Program.Run ("click Update"));
	}
}
