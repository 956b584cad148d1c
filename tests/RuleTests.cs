/*
 * Checks the game's scoring and spawning rules by sending messages straight to its controllers and
 * watching graves frame by frame. It covers villain and bonus points against time, the score
 * limits, game over and the saved best, lives won back, which zombies endless and timed send,
 * wanted errors, memory sequence lengths and points, and the tutorial tap lock. Kill, Lose and
 * Watch wrap the repeated steps: a reported kill, a game lost with a given score, and the sequence
 * that memory shows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests {

	// The points that a kill reported to the controller gives, the zombie having risen that long ago.
	static int Kill(Utils.eZOMBIE_TYPE eType, float fAgo) {
		int iBefore = Play.Score;
		// The kill is reported on grave 5 with a rise time fAgo seconds in the past, so the points
		// reflect that age.
		GameObject.Find("GraveController").SendMessage("ZombieKilled", new KilledZombie(Play.Grave(5), eType, Time.time - fAgo));
		return Play.Score - iBefore;
	}

	[Fact]
	public void VillainPointsFall90ASecondTo10InEndlessAndBonusPoints270ASecondTo30InTimed() {
		Play.Menu();
		Play.Run("play endless", "start");
		// Points start at 100 and lose 90 a second: 100 - 45 = 55 at 0.5 s. At 2 s, 100 - 180
		// would be negative, so the floor of 10 applies.
		Assert.Equal(55, Kill(Utils.eZOMBIE_TYPE.OSAMA, 0.5f));
		Assert.Equal(10, Kill(Utils.eZOMBIE_TYPE.OSAMA, 2f));
		Play.Run("menu", "wait 3.1", "play timed", "start");
		// Timed bonus points start at 300 and lose 270 a second: 300 - 135 = 165 at 0.5 s, and 30
		// is the floor at 2 s.
		Assert.Equal(165, Kill(Utils.eZOMBIE_TYPE.BONUS, 0.5f));
		Assert.Equal(30, Kill(Utils.eZOMBIE_TYPE.BONUS, 2f));
	}

	static string LastPoints() {
		// The most recently made Points object, which shows the last change.
		return Engine.All<Points>().Last().SpriteText.Text;
	}

	[Fact]
	public void TheScoreStopsAt99999AndNeverGoesBelow0() {
		Play.Menu();
		Play.Run("play endless");
		Play.Send("addScore", new ScoreArgs(99990, Vector3.zero));
		// 99990 + 20 is capped at 99999, and only the 9 actually added is shown.
		Play.Send("addScore", new ScoreArgs(20, Vector3.zero));
		Assert.Equal(99999, Play.Score);
		Assert.Equal(Color.yellow + "9", LastPoints());
		Play.Send("subScore", new ScoreArgs(99969, Vector3.zero));
		// 99999 - 99969 leaves 30. Taking 50 more stops at 0, so the shown change is -30.
		Play.Send("subScore", new ScoreArgs(50, Vector3.zero));
		Assert.Equal(0, Play.Score);
		Assert.Equal(Color.red + "-30", LastPoints());
	}

	// Ends a game of that score with three errors; returns what the game sent.
	static string Lose(int iScore) {
		Play.Send("addScore", new ScoreArgs(iScore, Vector3.zero));
		Play.Send("addError", Vector3.zero);
		Play.Send("addError", Vector3.zero);
		// The final score stays empty until the third error ends the game.
		Assert.Equal(string.Empty, Play.Text("FinalScoreText"));
		return Play.Printed(() => Play.Send("addError", Vector3.zero));
	}

	[Fact]
	public void TheThirdErrorEndsTheGameAndOnlyABeatenBestIsSaved() {
		Play.Menu();
		PlayerPrefs.SetInt("Best Score Wanted", 500);
		Play.Run("play wanted", "start");
		// 400 is sent to the leaderboard even though it does not beat the best of 500, which stays
		// shown and saved.
		Assert.Contains("[OpenFeint] score 400 to leaderboard 905727", Lose(400));
		Assert.Equal("500", Play.Text("FinalBestScoreText"));
		Assert.Equal(500, PlayerPrefs.GetInt("Best Score Wanted"));

		Play.Run("wait 3", "again");
		// The previous game left 400 here, and Lose requires the text to be empty before its third
		// error.
		Play.Get<SpriteText>("FinalScoreText").Text = string.Empty;
		Assert.Contains("[OpenFeint] score 600 to leaderboard 905727", Lose(600));
		Assert.Equal("600", Play.Text("FinalBestScoreText"));
		Assert.Equal(600, PlayerPrefs.GetInt("Best Score Wanted"));
	}

	[Fact]
	public void ABonusHitInEndlessGivesALifeBack() {
		Play.Menu();
		Play.Run("play endless", "start");
		// One error, then a bonus hit, which takes it back and turns the first marker off.
		Play.Send("addError", Vector3.zero);
		Grave g = Play.Grave(1);
		g.StartGrave(Utils.eZOMBIE_TYPE.BONUS, 5);
		Play.Run("wait 0.5");
		Play.Hit(g);
		Assert.Equal(0, Play.Errors);
		Assert.Equal("Off", Play.Get<PackedSprite>("Error 1").CurrentAnim);
	}

	[Fact]
	public void EndlessSendsOnlyEasyZombiesUntilMoreThanTenVillainsHaveCome() {
		Play.Menu();
		Play.Run("play endless", "start");
		int iVillains = 0;
		List<string> listOthers = new List<string>();
		HashSet<Grave> setRising = new HashSet<Grave>();
		// setRising counts each grave once per rise: it is added when it starts entering and
		// dropped when it stops. Each non-villain is logged with the number of villains counted so
		// far.
		Assert.True(Play.Until(() => {
			foreach (Grave g in Play.Graves) {
				if (g.isEntering() && setRising.Add(g)) {
					if (Play.Shown(g) == "Osama") {
						iVillains++;
					}
					else {
						listOthers.Add(iVillains + " " + Play.Shown(g));
					}
				}
				if (!g.isEntering()) {
					setRising.Remove(g);
				}
				if (Play.Up(g) && Play.Shown(g) == "Osama") {
					// Villains are hit so that their escapes do not end the game before a medium
					// zombie comes.
					Play.Hit(g);
				}
			}
			return listOthers.Any(s => s.Contains("Medium"));
		}, 120));
		int iFirstMedium = listOthers.FindIndex(s => s.Contains("Medium"));
		Assert.True(listOthers.Take(iFirstMedium).All(s => s.Contains("Easy")));
		// The first medium zombie came after more than ten villains.
		Assert.True(int.Parse(listOthers[iFirstMedium].Split(' ')[0]) > 10);
	}

	[Fact]
	public void TimedSpawnsOnlyAtItsScheduledTimesAndAWrongHitCosts200() {
		Play.Menu();
		Play.Run("play timed");
		TimedController tc = Play.Get<TimedController>("GraveController");
		// Zeroes every other kind and rebuilds the list, so exactly one bonus is scheduled.
		tc.OsamaZombies = 0;
		tc.EasyZombies = 0;
		tc.SpecialZombies = 0;
		tc.BonusZombies = 1;
		tc.GenerateSpawnList();
		Play.Run("start", "wait 2.1");

		Play.Send("addScore", new ScoreArgs(500, Vector3.zero));
		Play.Grave(1).StartGrave(Utils.eZOMBIE_TYPE.EASY, 5);
		Play.Run("wait 0.5", "hit 1");
		// 500 less 200 for hitting an easy zombie in timed mode.
		Assert.Equal(300, Play.Score);

		// Nothing else rises but the one bonus, between 30 s and 119 s of play.
		float fStart = Time.time - 0.6f;
		List<string> listRisen = new List<string>();
		bool bWasRising = false;
		Play.Until(() => {
			Grave gRising = Play.Graves.FirstOrDefault(g => g.isEntering());
			// Logs a rise only on the frame when one first starts, with its time since fStart.
			if (gRising != null && !bWasRising) {
				listRisen.Add(Play.Shown(gRising) + " " + (Time.time - fStart));
			}
			bWasRising = gRising != null;
			return Play.Text("MessageText") == "TIME'S UP";
		}, 125);
		// Exactly one rise, a bonus, at a time within the window; the time is the last field of
		// the log line.
		string[] aRisen = Assert.Single(listRisen).Split(' ');
		Assert.Equal("Bonus", aRisen[0]);
		Assert.InRange(float.Parse(aRisen[2], System.Globalization.CultureInfo.InvariantCulture), 29.9f, 119.5f);
	}

	[Fact]
	public void WantedCountsOneErrorARoundHoweverTheRoundIsLost() {
		Play.Menu();
		Play.Run("play wanted", "start");
		string sWanted = Play.Wanted();
		Play.Crowd();
		// A wrong hit is one error for the round.
		Play.Hit(Play.Graves.First(g => Play.Shown(g) != sWanted));
		Assert.Equal("WRONG ZOMBIE", Play.Text("MessageText"));
		Assert.True(Play.Until(() => Play.Text("MessageText") == "WANTED ZOMBIES", 8));
		Assert.Equal(1, Play.Errors);

		Play.Wanted();
		Play.Crowd();
		// A round in which nothing is hit ends with the wanted zombie escaping; that round adds
		// one error, making two.
		Assert.True(Play.Until(() => Play.Text("MessageText") == "ESCAPED", 8));
		Assert.True(Play.Until(() => Play.Text("MessageText") == "WANTED ZOMBIES", 8));
		Assert.Equal(2, Play.Errors);
	}

	// The graves that move while the sequence shows, until the player's turn.
	static List<Grave> Watch() {
		List<Grave> list = new List<Grave>();
		Grave[] aGraves = Play.Graves;
		// The leaving state of each grave on the previous frame, so that only the start of a move
		// is recorded.
		bool[] aLeaving = new bool[aGraves.Length];
		string sLast = Play.Text("MessageText");
		Assert.True(Play.Until(() => {
			string s = Play.Text("MessageText");
			for (int i = 0; i < aGraves.Length; i++) {
				// Skips the frame on which the message changes and the player's turn itself.
				if (aGraves[i].isLeaving() && !aLeaving[i] && s == sLast && s != "YOUR TURN") {
					list.Add(aGraves[i]);
				}
				aLeaving[i] = aGraves[i].isLeaving();
			}
			sLast = s;
			return s == "YOUR TURN";
		}, 30));
		return list;
	}

	[Fact]
	public void MemoryAddsOnePlusLevelOver5GravesALevelAndDoublesPointsFromLevel6() {
		Play.Menu();
		Play.Run("play memory", "start");
		List<int> listLengths = new List<int>();
		List<int> listPoints = new List<int>();
		for (int iLevel = 1; iLevel <= 6; iLevel++) {
			List<Grave> listSequence = Watch();
			listLengths.Add(listSequence.Count);
			foreach (Grave g in listSequence) {
				Assert.True(Play.Until(() => Play.Up(g), 5));
				int iBefore = Play.Score;
				Play.Hit(g);
				listPoints.Add(Play.Score - iBefore);
			}
		}
		// Levels 1 to 5 add one grave each, and level 6 adds two, giving 7.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 7 }, listLengths);
		// The nth right hit of the game scores n for the first 15 hits (1+2+3+4+5), then double:
		// the 16th scores 32, up to 44 for the 22nd.
		Assert.Equal(Enumerable.Range(1, 15).Concat(Enumerable.Range(16, 7).Select(i => i * 2)), listPoints);
	}

	[Fact]
	public void ATutorialTapWithinTheLockTimeDoesNothing() {
		Play.Fresh();
		// A tap 0.9 s after the tutorial opens is ignored, so the first text stays.
		Play.Run("wait 5.1", "play endless", "wait 0.9", "next");
		Assert.Equal("Hello and welcome to the Endless Mode!", Play.Text("TutorialText"));
		// At 1.0 s the tap advances to the second text.
		Play.Run("wait 0.1", "next");
		Assert.Equal("In this game mode you have to hunt down Bin Laden Zombie and other Villains.", Play.Text("TutorialText"));
	}
}
