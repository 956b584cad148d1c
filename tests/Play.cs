using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as on a first install and plays it through the host's commands.
/// </summary>
static class Play {

	public static void Fresh() {
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = 7;
		Host.Boot();
	}

	// The menu once its Start Button takes a tap, with every mode's tutorial seen already.
	public static void Menu() {
		Fresh();
		foreach (string sMode in new[] { "Endless", "Timed", "Wanted", "Memory" }) {
			PlayerPrefs.SetInt(sMode + " Tutorial", 1);
		}
		Run("wait 5.1");
	}

	// What the game printed while the action ran.
	public static string Printed(Action a) {
		TextWriter twOut = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try {
			a();
		}
		finally {
			Console.SetOut(twOut);
		}
		return sw.ToString();
	}

	public static string Run(params string[] aCommands) {
		return Printed(() => Array.ForEach(aCommands, s => Host.Run(s)));
	}

	// Steps frame by frame until the condition holds; false if the time runs out first.
	public static bool Until(Func<bool> fCondition, float fSeconds) {
		float fEnd = Time.time + fSeconds;
		while (!fCondition()) {
			if (Time.time > fEnd) {
				return false;
			}
			Run("wait 0.01");
		}
		return true;
	}

	public static T Get<T>(string sObject) where T : Component {
		return GameObject.Find(sObject).GetComponent<T>();
	}

	public static string Text(string sObject) {
		return Get<SpriteText>(sObject).Text;
	}

	public static string Panel(string sObject) {
		return Get<UIPanelManager>(sObject).CurrentPanel;
	}

	public static void Send(string sMethod, object oValue) {
		GameObject.Find("ScoreController").SendMessage(sMethod, oValue);
	}

	public static Grave Grave(int iGrave) {
		return Get<Grave>("Grave " + iGrave);
	}

	public static Grave[] Graves {
		get { return Engine.All<Grave>().ToArray(); }
	}

	public static void Hit(Grave g) {
		Run("hit " + g.name.Substring("Grave ".Length));
	}

	// The sprite that the grave's zombie shows, or null.
	public static string Shown(Grave g) {
		PackedSprite ps = Host.Shown(g);
		return g.isFree() || ps == null ? null : ps.name;
	}

	// Risen, alive and not on its way back.
	public static bool Up(Grave g) {
		return !g.isFree() && !g.isEntering() && !g.isLeaving() && Host.Shown(g).CurrentAnim != "Dead";
	}

	public static bool Villain(out Grave g) {
		g = Graves.FirstOrDefault(x => Up(x) && Shown(x) == "Osama");
		return g != null;
	}

	// The sprite of the zombie that the round wants, once it shows.
	public static string Wanted() {
		Assert.True(Until(() => Graves.Any(Up), 6));
		return Graves.Select(Shown).First(s => s != null);
	}

	public static void Crowd() {
		Assert.True(Until(() => Graves.All(Up), 8));
	}

	public static int Score {
		get { return Get<ScoreController>("ScoreController").Score; }
	}

	public static int Errors {
		get { return Get<ScoreController>("ScoreController").Errors; }
	}
}
