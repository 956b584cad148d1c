// Stand-in for the OpenFeint leaderboard and achievement service, which can't be reached here:
// Init signs the player in; the scores and achievements sent are kept and printed.
using System;
using System.Collections.Generic;

public class OpenFeintFacade {
	bool m_bInitialized;
	HashSet<string> m_setUnlocked = new HashSet<string>();

	public void Init(string sAppName, string sKey, string sSecret, string sId, int iSettings) {
		m_bInitialized = true;
		Console.WriteLine("[OpenFeint] " + sAppName + " signed in");
	}

	public bool isInitialized() {
		return m_bInitialized;
	}

	public bool isUserLoggedIn() {
		return m_bInitialized;
	}

	public void SubmitScore(string sLeaderboard, int iScore) {
		Console.WriteLine("[OpenFeint] score " + iScore + " to leaderboard " + sLeaderboard);
	}

	public void UnlockAchievement(int iId) {
		m_setUnlocked.Add(string.Empty + iId);
		Console.WriteLine("[OpenFeint] achievement " + iId + " unlocked");
	}

	// A percentage of 100 unlocks the achievement.
	public void UpdateAchievement(int iId, float fPercentage, bool bShowNotification) {
		if (fPercentage >= 100) {
			m_setUnlocked.Add(string.Empty + iId);
		}
		Console.WriteLine("[OpenFeint] achievement " + iId + " at " + fPercentage + "%");
	}

	public bool IsAchievementUnlocked(string sId) {
		return m_setUnlocked.Contains(sId);
	}

	public void LaunchDashboard() {
		Console.WriteLine("[OpenFeint] dashboard");
	}

	public void InGameNotification(string sText, string sIcon) {
		Console.WriteLine("[OpenFeint] " + sText);
	}
}
