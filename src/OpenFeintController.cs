/*
 * Wraps the OpenFeint facade in a singleton that persists across scene loads, with static helpers
 * for scores, the dashboard and achievements. Awake keeps the first instance and destroys the game
 * objects of later duplicates; Start creates the facade and initializes it. The static helpers use
 * that facade, so they depend on Start having run. Every helper does nothing in the editor, and
 * the score and achievement helpers act only for a logged-in user.
 */
using UnityEngine;

public class OpenFeintController : MonoBehaviour {

	private const string appName = "ZomBinLaden";
	private const string key = "YOUR_OPENFEINT_PRODUCT_KEY";
	private const string secret = "YOUR_OPENFEINT_PRODUCT_SECRET";
	
	private const string id = "YOUR_OPENFEINT_APP_ID";
	
	private static OpenFeintFacade openFeint;
	private static OpenFeintController instance;
	
	private void Awake () {
		if (instance == null) {
			instance = this;
	    	DontDestroyOnLoad(this);
	   	} else {
	      Destroy(gameObject);
	   	}
	}
	
	private void Start () {
		openFeint = new OpenFeintFacade();
		Init();
	}
	
	public static void Init() {
		if (!Application.isEditor) {
		if (!openFeint.isUserLoggedIn() && !openFeint.isInitialized()) {
			openFeint.Init(appName, key, secret, id, 1);
		}
		}
	}
	
	public static void SubmitHighScore(int score, string leaderboard) {
		if (!Application.isEditor) {
		if (openFeint.isUserLoggedIn()) {
			openFeint.SubmitScore(leaderboard, score);
		}
		}
	}
	
	public static void LaunchDashboard() {
		if (!Application.isEditor) {
		if (openFeint.isUserLoggedIn()) {
			openFeint.LaunchDashboard();
		}
		else {
			openFeint.InGameNotification("You are not connected.", string.Empty);
		}
		}
	}
	
	public static void UpdateAchievement(int achievementID, float percentage, bool showNotification) {
		if (!Application.isEditor) {
		// The unlocked check takes the ID as a string, so it is converted first; achievements that
		// are already unlocked are not sent again.
		if (openFeint.isUserLoggedIn() && !openFeint.IsAchievementUnlocked(string.Empty + achievementID)) {
			openFeint.UpdateAchievement(achievementID, percentage, showNotification);
		}
		}
	}
	
	public static void UnlockAchievement(int achievementID) {
		if (!Application.isEditor) {
		if (openFeint.isUserLoggedIn() && !openFeint.IsAchievementUnlocked(string.Empty + achievementID)) {
			openFeint.UnlockAchievement(achievementID);
		}
		}
	}
	
}
