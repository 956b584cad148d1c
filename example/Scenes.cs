// The engine's part that a scene file would do: builds each scene's objects and sets the fields the
// scripts read, with blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Engine.Step calls Build at the end of a frame that asked for a level, after the old scene's
	/// unkept objects are gone. Awake for each component added here is held until Build returns, so
	/// every field set below is in place when Awake runs.
	/// </summary>
	public static void Build(string sScene) {
		switch (sScene) {
		case "Splash":
			Add<SplashScreen>("Splash");
			break;
		case "MainMenu":
			Menu();
			break;
		// Any other name is taken as a game mode: Host loads only Endless, Timed, Wanted or Memory
		// here.
		default:
			Mode(sScene);
			break;
		}
	}

	static T Add<T>(string sName) where T : Component {
		return new GameObject(sName).AddComponent<T>();
	}

	/// <summary>
	/// Transform keeps world positions and children don't follow their parent, so the offset is
	/// applied once, here. A parent must be placed before its children are made, as Menu does for
	/// Title and Crow.
	/// </summary>
	static GameObject Child(Transform tParent, string sName, Vector3 v3Offset) {
		GameObject go = new GameObject(sName);
		go.transform.parent = tParent;
		go.transform.position = tParent.position + v3Offset;
		return go;
	}

	static void Menu() {
		Add<Camera>("Main Camera").gameObject.AddComponent<AspectUtility>();

		MusicManager mm = Add<MusicManager>("Menu");
		mm.NewMusic = new AudioClip("Menu Music");
		mm.ToggleSoundBtn = Add<UIStateToggleBtn>("Sound Button");
		mm.ToggleMusicBtn = Add<UIStateToggleBtn>("Music Button");
		mm.BestEndless = Add<SpriteText>("Best Endless");
		mm.BestTimed = Add<SpriteText>("Best Timed");
		mm.BestWanted = Add<SpriteText>("Best Wanted");
		mm.BestMemory = Add<SpriteText>("Best Memory");

		Add<OpenFeintController>("OpenFeint").gameObject.AddComponent<OpenFeintControl>();
		Add<Rating>("Rate").AppID = "com.example.graves";
		Add<ResetTutorials>("Reset");

		SpriteText stTouch = Add<SpriteText>("Touch to Start");
		stTouch.Text = "Loading...";
		stTouch.gameObject.AddComponent<Flashing>().StartGameButton = Add<UIBtnChangePanel>("Start Button");

		Title title = Add<Title>("Title");
		title.transform.position = new Vector3(0, 8, 0);
		// The path is written in world coordinates and turned into offsets that Child adds back:
		// (-4, 8, 0) minus the title's (0, 8, 0) gives (-4, 0, 0), which lands at (-4, 8, 0).
		title.Path = new[] { new Vector3(-4, 8, 0), new Vector3(4, 8, 0), new Vector3(0, 8, 0) }.Select(v => Child(title.transform, "Title Point", v - title.transform.position).transform).ToArray();

		Crow crow = Add<Crow>("Crow");
		crow.Sprite = crow.gameObject.AddComponent<PackedSprite>();
		crow.transform.position = new Vector3(18, 6, 0);
		crow.Point1 = Child(crow.transform, "Crow Point 1", Vector3.zero).transform;
		// With the crow at (18, 6, 0), its points land at (18, 6, 0), (4, 3, 0) and (-18, 9, 0).
		crow.Point2 = Child(crow.transform, "Crow Point 2", new Vector3(-14, -3, 0)).transform;
		crow.Point3 = Child(crow.transform, "Crow Point 3", new Vector3(-36, 3, 0)).transform;

		Add<Fog>("Fog");
		Add<AdWhirlManager>("Ads");
		SoundEffects();
	}

	/// <summary>
	/// Both Menu and Mode call this, so each scene gets its own object of this name.
	/// </summary>
	static void SoundEffects() {
		GameObject go = new GameObject("Sound Effects");
		go.AddComponent<AudioSource>();
		go.AddComponent<MuteController>();
		go.AddComponent<Singleton>();
	}

	static void Mode(string sMode) {
		// The controller type is looked up by name in Grave's assembly: "Timed" gives
		// TimedController.
		Component cController = new GameObject("GraveController").AddComponent(typeof(Grave).Assembly.GetType(sMode + "Controller"));

		// Nine graves in three rows, each zombie with every sprite of the combined list: the
		// villain, 8 easy, 3 medium, 3 hard, 2 bonus and 3 special.
		Transform tSpawns = new GameObject("Spawns").transform;
		GameObject goPOW = new GameObject("POW");
		goPOW.AddComponent<DestroyAfterAnim>().Sprite = goPOW.AddComponent<PackedSprite>();
		// Prefab takes the POW out of the object list and flags it, so Find and All skip it and
		// its held Awake never runs. Graves only spawn copies of it through Instantiate.
		Engine.Prefab(goPOW);
		for (int i = 0; i < 9; i++) {
			// Three columns at x = -6, 0, 6 and three rows at y = 6, 0, -6: i = 4 gives (0, 0, 0)
			// and i = 8 gives (6, -6, 0).
			Grave g = Child(tSpawns, "Grave " + (i + 1), new Vector3(i % 3 * 6 - 6, 6 - i / 3 * 6, 0)).AddComponent<Grave>();
			g.Zombie = Child(g.transform, "Zombie", Vector3.zero).AddComponent<UIButton>();
			g.ErrorPosition = Child(g.transform, "Error Position", new Vector3(0, 2, -1)).transform;
			g.PointsPosition = Child(g.transform, "Points Position", new Vector3(0, 6, -1)).transform;
			g.POWPosition = Child(g.transform, "POW Position", new Vector3(0, 4, -1)).transform;
			g.POWPrefab = goPOW;
			g.OsamaSprite = Sprites(g, "Osama", 1)[0];
			g.ListEasyZombies = Sprites(g, "Easy", 8);
			g.ListMediumZombies = Sprites(g, "Medium", 3);
			g.ListHardZombies = Sprites(g, "Hard", 3);
			g.ListBonusZombies = Sprites(g, "Bonus", 2);
			g.ListSpecialZombies = Sprites(g, "Special", 3);
			g.ListMelodySound = new List<AudioClip> { new AudioClip("Melody 1"), new AudioClip("Melody 2") };
			Fill(g);
		}
		// The controller's type is only known at run time, so its public ListSpawns field is set
		// by reflection.
		cController.GetType().GetField("ListSpawns").SetValue(cController, tSpawns);
		Fill(cController);

		ScoreController sc = Add<ScoreController>("ScoreController");
		sc.GameMode = sMode;
		sc.UIManager = Add<UIPanelManager>("Panel Manager");
		// Only the Timed mode counts down; in the other modes Fill skips TimeText, so that field
		// stays null.
		sc.Timed = sMode == "Timed";
		sc.TimeInSeconds = 120;
		// Host prints lives as this count, 3, minus the controller's Errors.
		sc.ListErrorSprite = Enumerable.Range(1, 3).Select(i => Add<PackedSprite>("Error " + i)).ToList();
		sc.NewBestScore = new GameObject("New Best Score").transform;
		// A zero scale hides the sign; Host prints it only once its x scale is above 0.
		sc.NewBestScore.localScale = Vector3.zero;

		GameObject goPoints = new GameObject("Points");
		goPoints.AddComponent<Points>().SpriteText = goPoints.AddComponent<SpriteText>();
		Engine.Prefab(goPoints);
		sc.PointsPrefab = goPoints;
		sc.ClickErrorPrefab = Add<PackedSprite>("Click Error");
		sc.ClickErrorPrefab.gameObject.AddComponent<ClickError>();
		Engine.Prefab(sc.ClickErrorPrefab.gameObject);
		Fill(sc, sc.Timed ? null : "TimeText");

		SoundEffects();
		foreach (string sButton in new[] { "Pause Button", "Resume Button", "Restart Button", "Play Again Button" }) {
			Add<UIBtnChangePanel>(sButton).gameObject.AddComponent<DisableOnClick>();
		}
		Add<AdWhirlManager>("Ads");
	}

	static List<PackedSprite> Sprites(Grave g, string sName, int iCount) {
		// Each sprite is a child of the zombie, and Host's Shown reports the first of them that
		// isn't hidden. A list of one is named without a number.
		return Enumerable.Range(1, iCount).Select(i => Child(g.Zombie.transform, iCount == 1 ? sName : sName + " " + i, Vector3.zero).AddComponent<PackedSprite>()).ToList();
	}

	/// <summary>
	/// Each text, panel manager and sound field still empty gets an object named after the field
	/// or a blank clip.
	/// </summary>
	static void Fill(Component c, string sSkip = null) {
		foreach (FieldInfo f in c.GetType().GetFields()) {
			// Fields the scene has already set, and the skipped one, are left as they are;
			// GetFields here sees only public fields.
			if (f.GetValue(c) != null || f.Name == sSkip) {
				continue;
			}
			if (f.FieldType == typeof(SpriteText)) {
				f.SetValue(c, Add<SpriteText>(f.Name));
			}
			else if (f.FieldType == typeof(UIPanelManager)) {
				f.SetValue(c, Add<UIPanelManager>(f.Name));
			}
			else if (f.FieldType == typeof(AudioClip)) {
				f.SetValue(c, new AudioClip(f.Name));
			}
			else if (f.FieldType == typeof(List<AudioClip>)) {
				f.SetValue(c, new List<AudioClip> { new AudioClip(f.Name) });
			}
		}
	}
}
