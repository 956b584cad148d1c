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
			float fSeconds;
			if (!float.TryParse(sArg, NumberStyles.Float, CultureInfo.InvariantCulture, out fSeconds)) {
				goto default;
			}
			while (Time.time - fStart < fSeconds) {
				Engine.Step(FRAME);
			}
			break;
		case "show":
			Show();
			break;
		case "play":
			if (!new[] { "endless", "timed", "wanted", "memory" }.Contains(sArg)) {
				goto default;
			}
			if (Enabled("Start Button")) {
				Load(CultureInfo.InvariantCulture.TextInfo.ToTitleCase(sArg));
			}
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
			if (Shows("TutorialManager", "Tutorial Panel")) {
				Send("GraveController", "TutorialNext");
			}
			break;
		case "pause":
			if (!Covered("Panel Manager") && !Covered("TutorialManager")) {
				Tap("Pause Button", "disablePauseButton", null, "Pause Panel");
			}
			break;
		case "resume":
			Tap("Resume Button", "disableResumeButton", "Pause Panel", null);
			break;
		case "restart":
			Tap("Restart Button", "disableRestartButton", "Pause Panel", null);
			break;
		case "again":
			Tap("Play Again Button", "disablePlayAgainButton", "Game Over Panel", null);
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
			if (sArg != "on" && sArg != "off") {
				goto default;
			}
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

	// A missing or disabled button takes no tap.
	static bool Enabled(string sButton) {
		GameObject go = GameObject.Find(sButton);
		if (go != null && go.GetComponent<UIButton>().controlState != UIButton.CONTROL_STATE.DISABLED) {
			return true;
		}
		Console.WriteLine(sButton + (go == null ? " is not here" : " is disabled"));
		return false;
	}

	// A control on a panel takes a tap only while its panel manager shows that panel.
	static bool Shows(string sManager, string sPanel) {
		GameObject go = GameObject.Find(sManager);
		if (go != null && go.GetComponent<UIPanelManager>().CurrentPanel == sPanel) {
			return true;
		}
		Console.WriteLine(sPanel + " is not shown");
		return false;
	}

	// A panel that its manager shows covers the game's screen.
	static bool Covered(string sManager) {
		GameObject go = GameObject.Find(sManager);
		string sPanel = go == null ? null : go.GetComponent<UIPanelManager>().CurrentPanel;
		if (sPanel != null) {
			Console.WriteLine(sPanel + " is shown");
		}
		return sPanel != null;
	}

	// A button on the panel sOn (null: on the game's screen) takes a tap while that shows and it
	// is enabled; it then changes the game's panel as its scene sets.
	static void Tap(string sButton, string sMethod, string sOn, string sPanel) {
		if ((sOn != null && !Shows("Panel Manager", sOn)) || !Enabled(sButton)) {
			return;
		}
		GameObject.Find(sButton).SendMessage(sMethod);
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

	// The grave that a marker stands over: the nearest.
	static string Over(Component c) {
		return Engine.All<Grave>().OrderBy(g => (g.transform.position - c.transform.position).magnitude).First().name;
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
		foreach (Camera cam in Engine.All<Camera>()) {
			Console.WriteLine("aspect: " + cam.aspect.ToString("F2", CultureInfo.InvariantCulture));
		}
		foreach (string sMoving in new[] { "Title", "Crow", "Fog" }) {
			GameObject go = GameObject.Find(sMoving);
			if (go != null) {
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:F1}, {2:F1})", sMoving.ToLowerInvariant(), go.transform.position.x, go.transform.position.y));
			}
		}
		foreach (UIBtnChangePanel btn in Engine.All<UIBtnChangePanel>().Where(b => b.name == "Start Button")) {
			Console.WriteLine("start button: " + (btn.controlState == UIButton.CONTROL_STATE.DISABLED ? "disabled" : "enabled"));
		}
		foreach (DestroyAfterAnim pow in Engine.All<DestroyAfterAnim>()) {
			Console.WriteLine("POW over " + Over(pow));
		}
		foreach (ClickError ce in Engine.All<ClickError>()) {
			Console.WriteLine("error marker over " + Over(ce));
		}
		ScoreController sc = Engine.All<ScoreController>().FirstOrDefault();
		if (sc != null) {
			Console.WriteLine("lives: " + (sc.ListErrorSprite.Count - sc.Errors) + " of " + sc.ListErrorSprite.Count);
			if (sc.NewBestScore.localScale.x > 0) {
				Console.WriteLine("new best score sign at scale " + sc.NewBestScore.localScale.x.ToString("F2", CultureInfo.InvariantCulture));
			}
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
