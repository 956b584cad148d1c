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

	// The menu, with the tutorials of the modes seen already.
	public static void Menu() {
		Fresh();
		foreach (string sMode in new[] { "Endless", "Timed", "Wanted", "Memory" }) {
			PlayerPrefs.SetInt(sMode + " Tutorial", 1);
		}
		Run("wait 2.1");
	}

	/// <summary>
	/// Runs the commands and returns what the game printed.
	/// </summary>
	public static string Run(params string[] aCommands) {
		TextWriter twOut = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try {
			foreach (string s in aCommands) {
				Host.Run(s);
			}
		}
		finally {
			Console.SetOut(twOut);
		}
		return sw.ToString();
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

	public static Grave Grave(int iGrave) {
		return Get<Grave>("Grave " + iGrave);
	}

	// The sprite that the grave's zombie shows, or null.
	public static string Shown(Grave g) {
		PackedSprite ps = Host.Shown(g);
		return g.isFree() || ps == null ? null : ps.name;
	}

	public static int Score {
		get { return Get<ScoreController>("ScoreController").Score; }
	}
}
