// The host: starts the game on the Splash scene, reads the player's taps as typed commands, one a
// line, and steps the engine stand-in in frames of 1/30 s.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host {
	const float FRAME = 1f / 30f;

	// An optional argument seeds Random, so that a session can be played again the same way.
	public static void Main(string[] args) {
		if (args.Length > 0) {
			UnityEngine.Random.seed = int.Parse(args[0]);
		}
		Boot();
		string sLine;
		while ((sLine = Console.ReadLine()) != null && Run(sLine)) {
		}
	}

	public static void Boot() {
		Engine.SceneBuilder = Scenes.Build;
		Engine.Reset();
		Application.LoadLevel("Splash");
		Engine.Step(0);
	}

	/// <summary>
	/// Runs one command; false on quit.
	/// </summary>
	public static bool Run(string sLine) {
		string[] aWords = sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string sArg = aWords.Length > 1 ? aWords[1] : string.Empty;
		switch (aWords.FirstOrDefault()) {
		case null:
			break;
		case "wait":
			float fStart = Time.time;
			float fSeconds = float.Parse(sArg, CultureInfo.InvariantCulture);
			while (Time.time - fStart < fSeconds) {
				Engine.Step(FRAME);
			}
			break;
		case "show":
			Show();
			break;
		case "play":
			Load(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(sArg));
			break;
		case "menu":
			Load("MainMenu");
			break;
		case "start":
			Send("GraveController", "StartGame");
			break;
		case "hit":
			// The zombie's button calls its grave.
			Send("Grave " + sArg, "KillZombie");
			break;
		case "next":
			Send("GraveController", "TutorialNext");
			break;
		case "pause":
			Tap("Pause Button", "disablePauseButton", "Pause Panel");
			break;
		case "resume":
			Tap("Resume Button", "disableResumeButton", null);
			break;
		case "restart":
			Tap("Restart Button", "disableRestartButton", null);
			break;
		case "again":
			Tap("Play Again Button", "disablePlayAgainButton", null);
			break;
		case "sound":
			Toggle("Sound Button", "ToggleSound");
			break;
		case "music":
			Toggle("Music Button", "ToggleMusic");
			break;
		case "rate":
			Send("Rate", "OpenRateForm");
			break;
		case "reset":
			Send("Reset", "ResetTutorialControllers");
			break;
		case "scores":
			Send("OpenFeint", "LaunchDashboard");
			break;
		case "banner":
			Send("Ads", sArg == "off" ? "destroyBanner" : "createBanner");
			break;
		case "away":
			Engine.Broadcast("OnApplicationPause", true);
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + sLine);
			break;
		}
		return true;
	}

	// As the menu's buttons do: the tapped frame loads the scene, which starts in the next.
	static void Load(string sScene) {
		Application.LoadLevel(sScene);
		Engine.Step(FRAME);
		Engine.Step(FRAME);
	}

	// A button calls its method by name, as EZ GUI's buttons do.
	static void Send(string sObject, string sMethod) {
		GameObject go = GameObject.Find(sObject);
		if (go == null) {
			Console.WriteLine("nothing to tap here: " + sObject);
			return;
		}
		go.SendMessage(sMethod);
	}

	// A disabled button takes no tap; the others change the game's panel as their scene sets.
	static void Tap(string sButton, string sMethod, string sPanel) {
		GameObject go = GameObject.Find(sButton);
		if (go == null || go.GetComponent<UIButton>().controlState == UIButton.CONTROL_STATE.DISABLED) {
			Console.WriteLine(sButton + (go == null ? " is not here" : " is disabled"));
			return;
		}
		go.SendMessage(sMethod);
		UIPanelManager pm = GameObject.Find("Panel Manager").GetComponent<UIPanelManager>();
		if (sPanel != null) {
			pm.BringInImmediate(sPanel);
		}
		else {
			pm.DismissImmediate();
		}
	}

	static void Toggle(string sButton, string sMethod) {
		GameObject go = GameObject.Find(sButton);
		if (go != null) {
			UIStateToggleBtn btn = go.GetComponent<UIStateToggleBtn>();
			btn.SetToggleState(1 - btn.StateNum);
		}
		Send("Menu", sMethod);
	}

	// The sprite that a grave's zombie shows, or null.
	public static PackedSprite Shown(Grave g) {
		return g.Zombie.transform.Cast<Transform>().Select(t => t.GetComponent<PackedSprite>()).FirstOrDefault(p => !p.IsHidden());
	}

	static void Show() {
		Console.WriteLine("scene " + Application.loadedLevelName + " at " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + " s");
		foreach (Grave g in Engine.All<Grave>()) {
			PackedSprite ps = Shown(g);
			float fHeight = g.Zombie.transform.position.y - g.transform.position.y;
			string sState = typeof(Grave).GetField("m_eCurrentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g).ToString().ToLowerInvariant();
			Console.WriteLine(g.name + ": " + sState + (fHeight < 0.05f || ps == null ? string.Empty : ", " + ps.name + (ps.CurrentAnim == "Dead" ? " (dead)" : string.Empty) + " up " + fHeight.ToString("F1", CultureInfo.InvariantCulture)));
		}
		foreach (SpriteText st in Engine.All<SpriteText>()) {
			Console.WriteLine("text " + st.name + ": " + st.Text);
		}
		foreach (UIPanelManager pm in Engine.All<UIPanelManager>()) {
			Console.WriteLine("panel " + pm.name + ": " + (pm.CurrentPanel ?? "none"));
		}
		ScoreController sc = Engine.All<ScoreController>().FirstOrDefault();
		if (sc != null) {
			Console.WriteLine("lives: " + (sc.ListErrorSprite.Count - sc.Errors) + " of " + sc.ListErrorSprite.Count);
		}
		GameObject goMusic = GameObject.Find("Music Player");
		if (goMusic != null) {
			Console.WriteLine("music: " + (goMusic.audio.clip == null ? "none" : goMusic.audio.clip.name) + (goMusic.audio.isPlaying ? " playing" : " stopped") + (goMusic.audio.mute ? ", muted" : string.Empty));
		}
		GameObject goSound = GameObject.Find("Sound Effects");
		if (goSound != null) {
			Console.WriteLine("sound effects: " + (goSound.audio.mute ? "muted" : "on"));
		}
		Console.WriteLine(AdMobAndroid.bannerShown ? "banner at x = " + AdMobAndroid.bannerX : "no banner");
	}
}
