/*
 * Covers the splash and main menu: when the splash hands over, the saved mutes and best scores the
 * menu reads, the sound and music toggles, the reset of the tutorials, the store and leaderboard
 * commands, and the ad banner. Each test boots the game afresh, either from the splash or from a
 * menu whose Start Button already takes taps. Output printed by the game is caught and matched as
 * text.
 */
using UnityEngine;
using Xunit;

public class MenuTests {

	[Fact]
	public void SplashLoadsTheMenuOnceItsDurationHasPassed() {
		Play.Fresh();
		// The splash lasts 2 s: at 1.9 s it is still shown, and at 2.1 s the menu has loaded.
		Play.Run("wait 1.9");
		Assert.Equal("Splash", Application.loadedLevelName);
		Play.Run("wait 0.2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheMenuPlaysItsMusicRestoresTheMutesShowsTheBestScoresAndMoves() {
		Play.Fresh();
		// Set while the splash still shows, so the menu reads them when it loads.
		PlayerPrefs.SetInt("Music Mute", 1);
		PlayerPrefs.SetInt("Sound Mute", 1);
		PlayerPrefs.SetInt("Best Score Wanted", 420);
		Play.Run("wait 2.1");
		AudioSource asMusic = GameObject.Find("Music Player").audio;
		Assert.Equal("Menu Music", asMusic.clip.name);
		Assert.True(asMusic.isPlaying && asMusic.mute);
		Assert.Equal(1, Play.Get<UIStateToggleBtn>("Music Button").StateNum);
		Assert.Equal(1, Play.Get<UIStateToggleBtn>("Sound Button").StateNum);
		Assert.Equal("Best: 420", Play.Text("Best Wanted"));
		Assert.Equal("Best: 0", Play.Text("Best Endless"));
		Assert.Equal(1.5f, Play.Get<Camera>("Main Camera").aspect);
		// At 2.1 s the Start Button still refuses taps; it is enabled by 5.1 s.
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, Play.Get<UIBtnChangePanel>("Start Button").controlState);

		// Taken before the 8 s wait below, which must see all three objects moved.
		Vector3[] aBefore = { GameObject.Find("Title").transform.position, GameObject.Find("Crow").transform.position, GameObject.Find("Fog").transform.position };
		Play.Run("wait 3");
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, Play.Get<UIBtnChangePanel>("Start Button").controlState);
		Assert.Equal("Touch to Start", Play.Text("Touch to Start"));
		Play.Run("wait 8");
		Assert.NotEqual(aBefore[0], GameObject.Find("Title").transform.position);
		Assert.NotEqual(aBefore[1], GameObject.Find("Crow").transform.position);
		Assert.NotEqual(aBefore[2], GameObject.Find("Fog").transform.position);
	}

	[Fact]
	public void TheSoundToggleMutesAndUnmutesTheSoundEffects() {
		Play.Menu();
		// Checked a tenth of a second after the tap, unlike the music toggle, which takes effect
		// at once.
		Play.Run("sound", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound Mute"));
		Assert.True(GameObject.Find("Sound Effects").audio.mute);
		Play.Run("sound", "wait 0.1");
		Assert.False(GameObject.Find("Sound Effects").audio.mute);
	}

	[Fact]
	public void TheMusicToggleMutesAndUnmutesTheMusicAtOnce() {
		Play.Menu();
		Play.Run("music");
		Assert.Equal(1, PlayerPrefs.GetInt("Music Mute"));
		Assert.True(GameObject.Find("Music Player").audio.mute);
		Play.Run("music");
		Assert.Equal(0, PlayerPrefs.GetInt("Music Mute"));
		Assert.False(GameObject.Find("Music Player").audio.mute);
	}

	[Fact]
	public void ResetShowsTheTutorialsAgain() {
		Play.Menu();
		Play.Run("play endless");
		// Menu marks every tutorial as seen, so the first play shows none.
		Assert.Null(Play.Panel("TutorialManager"));
		// Reset clears that mark. The 3.1 s wait lets the Start Button take taps again before the
		// next play.
		Play.Run("menu", "reset", "wait 3.1", "play endless");
		Assert.Equal("Tutorial Panel", Play.Panel("TutorialManager"));
		Assert.Equal("Hello and welcome to the Endless Mode!", Play.Text("TutorialText"));
	}

	[Fact]
	public void RateOpensTheStorePage() {
		Play.Menu();
		Assert.Contains("open market://details?id=com.example.graves", Play.Run("rate"));
	}

	[Fact]
	public void TheLeaderboardsSignInOpenTheDashboardAndTakeAnAchievementOnce() {
		Play.Fresh();
		// The menu signs in on load, and the sign-in message names whichever player signed in.
		Assert.Matches(@"\[OpenFeint\] \S+ signed in", Play.Run("wait 2.1"));
		Assert.Contains("[OpenFeint] dashboard", Play.Run("scores"));

		// Two lives won back unlock an achievement; winning two back again sends nothing.
		Play.Run("wait 3", "play endless");
		// Two errors followed by two removals win two lives back; the loop does this twice.
		string sOut = Play.Printed(() => {
			for (int i = 0; i < 2; i++) {
				Play.Send("addError", Vector3.zero);
				Play.Send("addError", Vector3.zero);
				Play.Send("removeError", null);
				Play.Send("removeError", null);
			}
		});
		// The achievement line must appear exactly once across both rounds.
		Assert.Single(sOut.Split('\n'), s => s.Contains("achievement 1227942 unlocked"));
	}

	[Fact]
	public void TheBannerShowsAndGoesAndIsRebuiltTenSecondsAfterTheAppLeaves() {
		Play.Menu();
		Assert.Contains("[ads] BANNER shown at (80, 0)", Play.Run("banner on"));
		Play.Run("banner off");
		// Hiding the banner clears the flag that showing it set.
		Assert.False(AdMobAndroid.bannerShown);

		Play.Run("play endless", "start", "away", "wait 9.9");
		// After leaving the app mid-round, the banner is still gone at 9.9 s and rebuilt by 10.1
		// s.
		Assert.False(AdMobAndroid.bannerShown);
		Play.Run("wait 0.2");
		Assert.True(AdMobAndroid.bannerShown);
		Assert.Equal(80, AdMobAndroid.bannerX);
	}
}
