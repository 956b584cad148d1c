/*
 * Keeps the score, the stored best score per GameMode, error marks and an optional countdown.
 * Other objects call addScore, subScore, addError and removeError by SendMessage. When the errors
 * run out or the timer reaches zero, endGame stores the best score, submits results and sends
 * GameOver to the "GraveController" object. After GameOverTime seconds, Update sends that object
 * ShowScore and brings in the results panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreController : MonoBehaviour {

	private int m_iScore;
	private int m_iBestScore;
	private int m_iError;				//Number of errors on this game
	/// <summary>
	/// Error count as of the last addError; removeError compares the current count against it.
	/// </summary>
	private int m_iQtdError;			//Total number of errors for this game
	private bool m_bLose;
	private bool m_bResultsScreen;
	private float m_fGameOverTimer;		//Time to wait till show results screen
	/// <summary>
	/// Seconds left on the countdown.
	/// </summary>
	private int m_iGameTimer;
	/// <summary>
	/// Time base for countdown ticks; it moves one second per tick and by the frame time while
	/// paused.
	/// </summary>
	private float m_fStartGameTime;
	private bool m_bTimerStarted;
	private bool m_bPaused;
	/// <summary>
	/// Set when the score first passes the best; cleared if subScore drops it below the best again.
	/// </summary>
	private bool m_bNewHighScore;

	public float GameOverTime = 3.0f;
	public UIPanelManager UIManager;

	public GameObject PointsPrefab;		//Prefab the points to be spawned

	public SpriteText ScoreSprite;		//The score on the game

	public string GameMode;
	public SpriteText BestScoreText;
	public SpriteText FinalScoreText;
	public SpriteText FinalBestScoreText;

	public Transform  NewBestScore;

	public List<PackedSprite> ListErrorSprite;
	public PackedSprite ClickErrorPrefab;

	//Sounds
	public AudioClip ErrorSound;
	public AudioClip GameOverSound;
	public AudioClip GetLifeSound;
	public AudioClip BestScoreSound;
	public AudioClip HitSound;

	public int Errors{
		get{return m_iError;}
	}

	public int Score{
		get{return m_iScore;}
	}

	public bool Timed = false;
	public int TimeInSeconds;
	public SpriteText TimeText;

	// Use this for initialization
	public void Start () {
		m_bResultsScreen = false;
		//Clear out number of errors and score
		m_iError = 0;
		m_iQtdError = 0;
		m_iScore = 0;
		m_bLose = false;

		// The key "Best Score " + GameMode is also written in endGame and summed there across four
		// modes.
		m_iBestScore = PlayerPrefs.GetInt("Best Score " + GameMode, 0);
		BestScoreText.Text = "Best:" + m_iBestScore;

		if(Timed){
			TimeText.Text = string.Empty + parseTime(TimeInSeconds);
		} 

		m_bPaused = false;
		m_bTimerStarted = false;
		m_bNewHighScore = false;
	}
	
	// Update is called once per frame
	public void Update () {
		//If it's not the results screen, the game is lost and the game over time passed, show results
		if(m_bResultsScreen == false && m_bLose == true && Time.time - m_fGameOverTimer >= GameOverTime) {

			GameObject.Find("GraveController").SendMessage("ShowScore");

			UIManager.BringInImmediate("Game Over Panel", UIPanelManager.MENU_DIRECTION.Forwards);
			
			if(m_bNewHighScore){
				// Grows the badge from zero scale (set in Restart) to 0.5 after 0.5 s, with the
				// sound played at the same moment.
				iTween.ScaleTo(NewBestScore.gameObject, iTween.Hash("scale", new Vector3(0.5f,0.5f,0.5f), "time", 0.3f, "delay", 0.5f, "easetype", iTween.EaseType.easeOutBack));
				Invoke("NewBestScoreSound", 0.5f);
			}
			
			m_bResultsScreen = true;
		}

		if(m_bPaused){
			m_fStartGameTime += Time.deltaTime;
		}

		// At most one tick per frame: when more than a second of unpaused time has passed, the
		// base moves 1 s and the timer drops by 1, so a long stall is caught up over later frames.
		if(Timed && m_bTimerStarted && !m_bLose && Time.time - m_fStartGameTime > 1){
			m_fStartGameTime++;
			m_iGameTimer--;
			TimeText.Text = string.Empty + parseTime(m_iGameTimer);

			// m_bLose, set in endGame, stops further ticks, so this runs once.
			if(m_iGameTimer <= 0){
				m_iGameTimer = 0;
				endGame();
			}
		}
	}

	public void NewBestScoreSound(){
		GameObject.Find("Sound Effects").audio.PlayOneShot(HitSound);
	}

	//Add received score to current score and add a floating point on screen
	public void addScore(ScoreArgs saScore){
		m_iScore += saScore.Score;

		// Clamps at 99999 and shrinks the floating number by the overflow: 99990 + 20 shows +9 and
		// stores 99999.
		if(m_iScore >= 99999){
			saScore.Score -= m_iScore - 99999;
			m_iScore = 99999;
		}

		ScoreSprite.Text = string.Empty + m_iScore;
		GameObject goFloatPoint = (GameObject) Instantiate(PointsPrefab, saScore.Position, Quaternion.identity);
		goFloatPoint.SendMessage("setScore", saScore.Score);

		// The best-score sound plays once per game.
		if(m_iScore > m_iBestScore && m_bNewHighScore == false){
			GameObject.Find("Sound Effects").audio.PlayOneShot(BestScoreSound);
			m_bNewHighScore = true;
		}
	}

	//Add received penalty to current score and add a floating point on screen
	public void subScore(ScoreArgs saScore){
		m_iScore -= saScore.Score;

		// Floors at zero: a score of 5 minus 8 gives −3, so the popup shows −5 and the score
		// stores 0.
		if(m_iScore <= 0){
			saScore.Score += m_iScore;
			m_iScore = 0;
		}

		ScoreSprite.Text = string.Empty + m_iScore;
		GameObject goFloatPoint = (GameObject) Instantiate(PointsPrefab, saScore.Position, Quaternion.identity);
		goFloatPoint.SendMessage("setScore", -saScore.Score);

		if(m_iScore < m_iBestScore){
			m_bNewHighScore = false;
		}
	}

	public void addError(Vector3 errorPosition){

		//If we aren't dead, add one error
		if(m_iError < ListErrorSprite.Count){
			ListErrorSprite[m_iError].PlayAnim("On");

			iTween.PunchScale(ListErrorSprite[m_iError].gameObject, iTween.Hash("amount", new Vector3(1.5f, 1.5f, 1.5f), "time", 1.0f));

			m_iError++;
			m_iQtdError = m_iError;
		}

		//If all errors are used up, end game
		if(!m_bLose && m_iError >= ListErrorSprite.Count){
			endGame();
		}

		//Play error sound
		GameObject.Find("Sound Effects").audio.PlayOneShot(ErrorSound);

		showError(errorPosition);
	}

	public void showError(Vector3 errorPosition){
		//Instantiate "error image"
		Instantiate(ClickErrorPrefab, errorPosition, Quaternion.identity);

	}

	public void removeError(){
		if(m_iError > 0){
			m_iError--;

			ListErrorSprite[m_iError].PlayAnim("Off");

			GameObject.Find("Sound Effects").audio.PlayOneShot(GetLifeSound);

			//Unlock achievement
			if(m_iQtdError - m_iError == 2){
				OpenFeintController.UnlockAchievement(1227942);
			}
		}
	}

	//Reload level in restart condition
	public void Restart(){
		m_bResultsScreen = false;
		//Clear out score and graves
		m_iError = 0;
		m_iQtdError = 0;
		m_iScore = 0;
		m_bLose = false;
		m_bNewHighScore = false;

		foreach(PackedSprite ps in ListErrorSprite){
			ps.PlayAnim("Off");
		}

		ScoreSprite.Text = string.Empty + m_iScore;

		// Rereads the best, which endGame may have just raised.
		m_iBestScore = PlayerPrefs.GetInt("Best Score " + GameMode);
		BestScoreText.Text = "Best:" + m_iBestScore;

		if(Timed){
			TimeText.Text = string.Empty + parseTime(TimeInSeconds);
			StartGame();
			m_bPaused = false;
		}

		// Hides the new-best badge until Update grows it again.
		NewBestScore.localScale = Vector3.zero;
	}

	//Start timer
	public void StartGame(){
		m_fStartGameTime = Time.time;
		m_iGameTimer = TimeInSeconds;
		m_bTimerStarted = true;
	}

	public void RestartText(){
		TimeText.Text = string.Empty + parseTime(TimeInSeconds);
		ScoreSprite.Text = "0";
	}

	//Returns number of seconds in "min:sec" format
	private string parseTime(int iTimeInSeconds){
		// Example: 125 seconds gives "2:05".
		int iMin = iTimeInSeconds / 60;
		int iSec = iTimeInSeconds % 60;


		return iMin + ":" + string.Format("{0:00}",iSec);
	}

	private void endGame(){
		UIManager.DismissImmediate();
		GameObject.Find("Sound Effects").audio.PlayOneShot(GameOverSound);

		m_bLose = true;
		m_fGameOverTimer = Time.time;

		FinalScoreText.Text = string.Empty + m_iScore;

		// The best is stored only when beaten; the final panel shows whichever is higher.
		if(m_iScore > m_iBestScore){
			FinalBestScoreText.Text = string.Empty + m_iScore;

			PlayerPrefs.SetInt("Best Score " + GameMode, m_iScore);
		}else{
			FinalBestScoreText.Text = string.Empty + m_iBestScore;
		}

		// Each mode submits a positive score to its own board id and unlocks its achievement at
		// its own threshold.
		switch(GameMode){
			case "Endless":
					if(m_iScore > 0)
						OpenFeintController.SubmitHighScore(m_iScore, "905707");
	
					if(m_iScore >= 20000)
						OpenFeintController.UnlockAchievement(1227892);
				break;

			case "Timed":
					if(m_iScore > 0)
						OpenFeintController.SubmitHighScore(m_iScore, "905717");

					if(m_iScore >= 11000)
						OpenFeintController.UnlockAchievement(1227902);

				break;
			
			case "Wanted":
					if(m_iScore > 0)
						OpenFeintController.SubmitHighScore(m_iScore, "905727");

					if(m_iScore >= 3000)
						OpenFeintController.UnlockAchievement(1227912);

				break;

			case "Memory":
					if(m_iScore > 0)
						OpenFeintController.SubmitHighScore(m_iScore, "905737");
					
					if(m_iScore >= 27000)
						OpenFeintController.UnlockAchievement(1227922);

				break;
		}

		// Sums the stored bests of the four modes for one combined achievement.
		if(PlayerPrefs.GetInt("Best Score Endless", 0)
			+ PlayerPrefs.GetInt("Best Score Timed", 0)
			+ PlayerPrefs.GetInt("Best Score Wanted", 0)
			+ PlayerPrefs.GetInt("Best Score Memory", 0)
			>= 70000){
			OpenFeintController.UnlockAchievement(1227832);
		}

		GameObject.Find("GraveController").SendMessage("GameOver");
	}
	public void Pause(){
		// Only stops the countdown; score calls still work while paused.
		m_bPaused = true;
	}

	public void Resume(){
		m_bPaused = false;
	}

}
