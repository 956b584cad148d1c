/*
 * Plays each mode end to end through the host's commands: endless, timed, wanted and memory
 * rounds, the first-play tutorials, pausing and restarting, taps the screen cannot take, and
 * leaving the app. Graves are read each frame through Play's helpers. Up, Villain, Wanted and
 * Crowd wait on or pick graves by state and sprite, and Until steps time until a condition holds
 * or a limit runs out. Most waits are bounded, so a round that never reaches the expected state
 * fails instead of hanging.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests {

	[Fact]
	public void EndlessScoresAHitVillainAndEndsAfterThreeEscape() {
		Play.Menu();
		Play.Run("play endless", "start");
		Assert.Equal("GET BIN LADEN!", Play.Text("MessageText"));
		Grave g = null;
		Assert.True(Play.Until(() => Play.Villain(out g), 5));
		Play.Hit(g);
		// A villain's points fall from their start with the time it has stood, to a floor of 10,
		// so any quick hit lands in this range.
		Assert.InRange(Play.Score, 10, 100);

		// After the first villain is hit, no one else hits anything, so escapes alone must bring
		// the three errors that end the game.
		Assert.True(Play.Until(() => Play.Panel("Panel Manager") == "Game Over Panel", 60));
		Assert.Equal(3, Play.Errors);
		Assert.Equal("GAME OVER", Play.Text("MessageText"));
		// Only the single villain hit above is counted.
		Assert.Equal("1", Play.Text("OsamasValueText"));
		// Compared as text, since the panel shows the score as a string.
		Assert.Equal(string.Empty + Play.Score, Play.Text("FinalScoreText"));
	}

	[Fact]
	public void TimedCountsTwoMinutesDownThenShowsTheTally() {
		Play.Menu();
		Play.Run("play timed", "start");
		Assert.Equal("2:00", Play.Text("TimeText"));
		Grave g = null;
		Assert.True(Play.Until(() => Play.Villain(out g), 10));
		Play.Hit(g);
		Assert.True(Play.Score > 0);

		// Allows 125 s: the 2:00 countdown plus a margin.
		Assert.True(Play.Until(() => Play.Text("MessageText") == "TIME'S UP", 125));
		Assert.Equal("0:00", Play.Text("TimeText"));
		// Starts with the one villain hit out of the round's count.
		Assert.StartsWith("1/200", Play.Text("OsamasCount"));
		Assert.Equal(string.Empty + Play.Score, Play.Text("OsamasScore"));
		Play.Run("wait 3");
		Assert.Equal("Game Over Panel", Play.Panel("Panel Manager"));
	}

	[Fact]
	public void WantedShowsItsTargetThenScoresItsCatchInTheCrowd() {
		Play.Menu();
		Play.Run("play wanted", "start");
		// The wanted zombie is the first one to rise on its own before the crowd.
		string sWanted = Play.Wanted();
		Assert.Equal("WANTED ZOMBIES", Play.Text("MessageText"));
		Play.Crowd();
		Assert.Equal("GET THEM!", Play.Text("MessageText"));
		// Hits the crowd grave showing the same sprite as the wanted one.
		Play.Hit(Play.Graves.First(g => Play.Shown(g) == sWanted));
		Assert.Equal("GOTCHA!", Play.Text("MessageText"));
		Assert.True(Play.Score > 0);
		// After a catch the round starts over with a new wanted zombie.
		Assert.True(Play.Until(() => Play.Text("MessageText") == "WANTED ZOMBIES", 6));
	}

	[Fact]
	public void MemoryRepeatsASequenceAfterAWrongHitAndScoresTheRightOne() {
		Play.Menu();
		Play.Run("play memory", "start");
		Grave gMoved = null;
		// The first grave seen leaving is taken as the single move of the level 1 sequence.
		Assert.True(Play.Until(() => (gMoved = Play.Graves.FirstOrDefault(g => g.isLeaving())) != null, 6));
		Assert.True(Play.Until(() => Play.Text("MessageText") == "YOUR TURN", 6));
		Play.Crowd();
		// Any other grave is a wrong answer, costing one error and a replay of the sequence.
		Play.Hit(Play.Graves.First(g => g != gMoved));
		Assert.Equal("WRONG", Play.Text("MessageText"));
		Assert.Equal(1, Play.Errors);

		Assert.True(Play.Until(() => Play.Text("MessageText") == "WATCH IT AGAIN", 3));
		Assert.True(Play.Until(() => Play.Text("MessageText") == "YOUR TURN", 12));
		Play.Crowd();
		Play.Hit(gMoved);
		Assert.Equal("RIGHT", Play.Text("MessageText"));
		// The first right hit of a game scores 1.
		Assert.Equal(1, Play.Score);
		Assert.True(Play.Until(() => Play.Text("MessageText") == "NEXT MOVE", 3));
	}

	[Theory]
	[InlineData("Endless", 3, "Here it is! Bin Laden Zombie! Hit him before he escapes!")]
	[InlineData("Timed", 4, "Here it is! Bin Laden Zombie! Hit him before he escapes!")]
	[InlineData("Wanted", 4, "There is your Wanted Zombie! But calm down.. you don't have to hit it now.")]
	[InlineData("Memory", 4, "A lot of Zombies! But wait, all you have to do now is watch.")]
	public void TheFirstPlayOfAModeTeachesItThenShowsItsFirstTarget(string sMode, int iTaps, string sFirstTarget) {
		// Fresh leaves every tutorial unseen, so each play here opens the mode's tutorial.
		Play.Fresh();
		// At 5.1 s the menu's Start Button takes taps.
		Play.Run("wait 5.1", "play " + sMode.ToLowerInvariant());
		Assert.Equal("Hello and welcome to the " + sMode + " Mode!", Play.Text("TutorialText"));
		// The tutorial is marked as seen as soon as it shows.
		Assert.Equal(1, PlayerPrefs.GetInt(sMode + " Tutorial"));
		// Waits out the 1 s during which a tutorial tap is ignored.
		Play.Run("wait 1");
		// Endless closes after three taps and the other modes after four.
		for (int i = 0; i < iTaps; i++) {
			Assert.Equal("Tutorial Panel", Play.Panel("TutorialManager"));
			Play.Run("next");
		}
		Assert.Null(Play.Panel("TutorialManager"));

		Play.Run("start");
		// A pause just before the panel pauses the round twice; its two resumes, the second once the
		// round has moved on, leave it running.
		Assert.True(Play.Until(() => Play.Graves.Any(g => g.isEntering()), 10));
		Play.Run("pause");
		Assert.True(Play.Until(() => Play.Panel("TutorialManager") != null, 10));
		Assert.Equal(sFirstTarget, Play.Text("TutorialText"));
		Play.Run("resume", "wait 4");
		// Taps until a tap prints nothing and the panel is gone, which shows the resumes left no
		// panel open and no tap refused.
		Assert.True(Play.Until(() => Play.Run("next") == string.Empty && Play.Panel("TutorialManager") == null, 10));
		// The host's listing must show no paused object after the two resumes.
		Assert.DoesNotContain(": paused", Play.Run("show"));
		// Collects every grave seen free. The round counts as running again once one of them rises
		// anew.
		HashSet<Grave> setFreed = new HashSet<Grave>();
		Assert.True(Play.Until(() => {
			Play.Run("next");
			setFreed.UnionWith(Play.Graves.Where(g => g.isFree()));
			return Play.Graves.Any(g => g.isEntering() && setFreed.Contains(g));
		}, 20));
	}

	[Fact]
	public void PauseResumeRestartAndPlayAgain() {
		Play.Menu();
		Play.Run("play endless", "start");
		Grave g = null;
		Assert.True(Play.Until(() => Play.Villain(out g), 5));
		Play.Run("pause");
		// The Pause button is not reachable while its own panel is shown, so the second tap only
		// prints that the panel is shown.
		Assert.Equal("Pause Panel", Play.Panel("Panel Manager"));
		Assert.Equal("Pause Panel is shown\n", Play.Run("pause"));
		Vector3 v3Paused = g.Zombie.transform.position;
		Play.Run("wait 3");
		// The risen villain keeps its exact position through three seconds of pause.
		Assert.Equal(v3Paused, g.Zombie.transform.position);

		Play.Run("resume");
		Assert.Null(Play.Panel("Panel Manager"));
		Play.Hit(g);
		Assert.True(Play.Score > 0);
		// Restart clears the score and sends every zombie back into its grave.
		Play.Run("pause", "restart");
		Assert.Equal(0, Play.Score);
		Assert.True(Play.Graves.All(x => x.isFree()));

		// Three errors end the game; again resets the errors and starts a new round.
		for (int i = 0; i < 3; i++) {
			Play.Send("addError", Vector3.zero);
		}
		Assert.True(Play.Until(() => Play.Panel("Panel Manager") == "Game Over Panel", 4));
		Play.Run("again");
		Assert.Null(Play.Panel("Panel Manager"));
		Assert.Equal(0, Play.Errors);
		Assert.Equal("GET BIN LADEN!", Play.Text("MessageText"));
		Assert.True(Play.Until(() => Play.Villain(out g), 5));
	}

	[Fact]
	public void ATapReachesOnlyWhatTheScreenShowsAndATypingSlipIsUnknown() {
		Play.Fresh();
		// At 3 s the Start Button is still disabled, so the tap is refused and the menu stays
		// loaded.
		Assert.Contains("Start Button is disabled", Play.Run("wait 3", "play endless"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The tutorial panel already covers the screen, so the pause tap is refused.
		Assert.Equal("Tutorial Panel is shown\n", Play.Run("wait 2.1", "play endless", "wait 1", "pause"));
		// Three taps close the endless tutorial.
		Play.Run("next", "next", "next");
		Assert.Null(Play.Panel("TutorialManager"));
		string sTutorial = Play.Text("TutorialText");
		// Each tap whose panel is not shown prints that. A command with no known form, or with a
		// missing or unknown argument, prints it as unknown.
		Assert.Equal("Tutorial Panel is not shown\nPause Panel is not shown\nPause Panel is not shown\nGame Over Panel is not shown\nunknown command: play foo\nunknown command: wait\nunknown command: banner foo\n",
			Play.Run("next", "resume", "restart", "again", "play foo", "wait", "banner foo"));
		// None of those refused taps changed the tutorial text.
		Assert.Equal(sTutorial, Play.Text("TutorialText"));
	}

	[Fact]
	public void LeavingTheAppMidRoundBringsThePausePanelAndHoldsTheRound() {
		Play.Menu();
		// Leaving the app before the round starts brings no pause panel.
		Play.Run("play wanted", "away");
		Assert.Null(Play.Panel("Panel Manager"));
		Play.Run("start");
		Play.Wanted();
		// Mid-round, leaving shows the pause panel, and the 5 s wait must leave the round where it
		// stood.
		Play.Run("away");
		Assert.Equal("Pause Panel", Play.Panel("Panel Manager"));
		Play.Run("wait 5");
		Assert.Equal("WANTED ZOMBIES", Play.Text("MessageText"));
		Play.Run("resume");
		// After resuming, the crowd must still rise within Crowd's limit.
		Play.Crowd();
	}

	[Fact]
	public void AHitFloatsItsPointsAndAPowAWrongHitMarksItsErrorAndANewBestGrows() {
		Play.Menu();
		Play.Run("play endless", "start");
		Grave g = null;
		Assert.True(Play.Until(() => Play.Villain(out g), 5));
		Play.Hit(g);
		SpriteText stPoints = Play.Get<SpriteText>("Points(Clone)");
		// The points text is the colour's string followed by the score, so a hit villain's text is
		// Color.yellow's string plus the points.
		Assert.Equal("RGBA(1.000, 0.922, 0.016, 1.000)" + Play.Score, stPoints.Text);
		Assert.NotNull(GameObject.Find("POW(Clone)"));
		float fY = stPoints.transform.position.y;
		// At 1 s the POW is gone and the points have floated up; by 2.1 s they are gone too.
		Play.Run("wait 1");
		Assert.Null(GameObject.Find("POW(Clone)"));
		Assert.True(stPoints.transform.position.y > fY);
		Play.Run("wait 1.1");
		Assert.Null(GameObject.Find("Points(Clone)"));

		Grave gWrong = Play.Graves.First(x => x.isFree());
		// Raises an easy zombie, which endless mode treats as a wrong hit.
		gWrong.StartGrave(Utils.eZOMBIE_TYPE.EASY, 5);
		Play.Run("wait 0.5");
		Play.Hit(gWrong);
		Assert.NotNull(GameObject.Find("Click Error(Clone)"));
		// The first error lights the first error marker.
		Assert.Equal("On", Play.Get<PackedSprite>("Error 1").CurrentAnim);
		Play.Run("wait 1.1");
		Assert.Null(GameObject.Find("Click Error(Clone)"));

		// Two more errors make three and end the game. After 3.9 s the new-best label stands at
		// half scale and the score is saved as the endless best.
		Play.Send("addError", Vector3.zero);
		Play.Send("addError", Vector3.zero);
		Play.Run("wait 3.9");
		Assert.Equal(0.5f, GameObject.Find("New Best Score").transform.localScale.x, 3);
		Assert.Equal(Play.Score, PlayerPrefs.GetInt("Best Score Endless"));
	}
}
