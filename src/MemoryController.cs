/*
 * Runs the memory mode as a state machine that Update advances using elapsed-time checks. In
 * WAITING the graves start, and in SHOWING they replay the grave sequence one step per
 * m_fShowZombieSpan seconds. READY then starts every zombie as hittable, and in PLAYING each kill
 * goes to ZombieKilled, which checks it against the next step of the sequence. RESULT then loops
 * back to WAITING with either a longer sequence or the same one. Start leaves the mode PAUSED
 * until StartGame resumes it. Scores and errors go by SendMessage to the "ScoreController" object,
 * which calls GameOver and ShowScore through the object named "GraveController".
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryController : MonoBehaviour {

	enum eSTATE {PAUSED, GAME_OVER, WAITING, SHOWING, READY, PLAYING, RESULT, SCORE};		//State of the Memory Mode

	/// <summary>
	/// One grave per child of ListSpawns, in child order; index i pairs with m_listZombieIDs[i].
	/// </summary>
	private List<Grave> m_listGraves;
	private List<int> m_listZombieIDs;
	
	private eSTATE m_eCurrentState;
	/// <summary>
	/// The state that Pause saved and Resume restores.
	/// </summary>
	private eSTATE m_eLastState;

	private int m_iLevel;

	/// <summary>
	/// Graves to hit, in order; a grave can appear more than once because AddZombies picks with
	/// replacement.
	/// </summary>
	private List<Grave> m_listGraveSequence;

	/// <summary>
	/// Time the current state began; PAUSED shifts it forward so paused time is not counted.
	/// </summary>
	private float m_fStateChangeTime;
	private float m_fShowZombieTimer;
	/// <summary>
	/// Index into the sequence: the next step to show while SHOWING, the next grave to hit while
	/// PLAYING.
	/// </summary>
	private int m_iCurrentSequence;
	/// <summary>
	/// Base points per correct hit, before the level multiplier; it rises by one per hit up to 100
	/// and returns to 1 on a miss.
	/// </summary>
	private int m_iHitScoreValue;

	/// <summary>
	/// Seconds between shown steps; starts at 1.5 and ChangeLevel lowers it.
	/// </summary>
	private float m_fShowZombieSpan;
	private float m_fTimeBetweenHit;

	private int m_iMaxSequenceDone;
	private int m_iCurrentStreak;
	private int m_iMaxStreak;

	//Tutorial
	public Transform ListSpawns;
	public AudioClip NewMusic;
	
	public UIPanelManager MessageManager;
	public SpriteText MessageText;
	
	public UIPanelManager TutorialManager;
	public SpriteText TutorialText;
	
	private bool m_bDoneMemoryTutorial;
	private int m_iTutorialIndex;
	private float m_fTutorialLock;
	public float TutorialLockTime = 1.0f;

	public SpriteText LongestStreak;
	public SpriteText LongestSequence;

	// Use this for initialization
	public void Start () {

		// The tutorial runs only while the stored flag is not 1.
		m_bDoneMemoryTutorial = PlayerPrefs.GetInt("Memory Tutorial", 0) == 1;

		m_listGraves = new List<Grave>();

		foreach(Transform t in ListSpawns.transform){
			Grave gGrave = (Grave)t.GetComponent("Grave");
			gGrave.FastKill = true;
			m_listGraves.Add(gGrave);
		}

		m_eCurrentState = eSTATE.WAITING;

		m_iLevel = 1;
		m_iHitScoreValue = 1;
		m_iMaxSequenceDone = 0;
		m_iMaxStreak = 0;
		m_iCurrentStreak = 0;
		m_fShowZombieSpan = 1.5f;

		m_listZombieIDs = new List<int>();
		m_listGraveSequence = new List<Grave>();

		m_fStateChangeTime = Time.time;

		// RestartRound needs m_listGraves and both lists to be filled or created first.
		RestartRound();

		m_fTimeBetweenHit = 0;

		// Pause saves WAITING as the last state, so the mode stays frozen until StartGame calls
		// Resume.
		Pause();

		// m_iTutorialIndex starts at 0, so this runs once; the flag is saved at once, so the
		// tutorial is not offered again on a later launch.
		if(!m_bDoneMemoryTutorial && m_iTutorialIndex == 0){
			PlayerPrefs.SetInt("Memory Tutorial", 1);

			m_iTutorialIndex ++;
			TutorialText.Text = "Hello and welcome to the Memory Mode!";

			TutorialManager.BringInImmediate("Tutorial Panel");
			m_fTutorialLock = Time.time;
		}
	}
	
	// Update is called once per frame
	public void Update () {

		switch(m_eCurrentState){
		//Don't do anything, the game is paused
		case eSTATE.PAUSED:

			//Count time for pause
			m_fStateChangeTime += Time.deltaTime;
			// Shifting both timestamps by the frame time keeps the elapsed-time checks in the
			// other states from counting the pause.
			m_fShowZombieTimer += Time.deltaTime;

			break;
		//Game over, show the game over message
		case eSTATE.GAME_OVER:
			// After 1.7 s the message is dismissed; after 2 s the zombies go back, GAME OVER shows
			// and the state moves to SCORE, which does nothing.
			if(Time.time - m_fStateChangeTime > 1.7){
				MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
			}

			if(Time.time - m_fStateChangeTime > 2f){
				for(int i = 0; i < m_listGraves.Count; i++){
					m_listGraves[i].SendZombieBackToGrave();
				}

				MessageText.Text = "GAME OVER";
				MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);

				m_eCurrentState = eSTATE.SCORE;
			}
			break;

		case eSTATE.WAITING:
			// Gives the message panel 1.2 s, then starts the show at 1.7 s.
			if(Time.time - m_fStateChangeTime > 1.2){
				MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
			}

			if(Time.time - m_fStateChangeTime > 1.7){
				StartShowSequence();
			}

		break;

		case eSTATE.SHOWING:
			// Example: a 3-step sequence with a 1.5 s span shows steps at 1.5, 3.0 and 4.5 s, and
			// Ready runs at 6.0 s.
			if(Time.time - m_fShowZombieTimer > m_fShowZombieSpan){
				if(m_iCurrentSequence >= m_listGraveSequence.Count){
					Ready();
				}else{

					// The timer resets only when a step is shown, so the last step also gets a
					// full span before Ready.
					m_fShowZombieTimer = Time.time;
					m_listGraveSequence[m_iCurrentSequence].SendZombieBackToGrave();
					m_iCurrentSequence++;
				}
			}
		break;

		case eSTATE.READY:
			if(Time.time - m_fStateChangeTime > 1.2){
				MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
			}

			// PLAYING has no timer; it changes only through ZombieKilled or GameOver.
			if(Time.time - m_fStateChangeTime > 1.5f){
				ShowAllZombies();
				m_eCurrentState = eSTATE.PLAYING;
			}
			break;

		case eSTATE.PLAYING:

			break;

		case eSTATE.RESULT:

			if(Time.time - m_fStateChangeTime > 1.4){
				MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
			}

			if(Time.time - m_fStateChangeTime > 1.7f){


				for(int i = 0; i < m_listGraves.Count; i++){
					m_listGraves[i].SendZombieBackToGrave();
				}

				// The index reaches Count only after every step was hit; a miss leaves it lower,
				// so the same sequence is shown again.
				if(m_iCurrentSequence == m_listGraveSequence.Count){
					MessageText.Text = "NEXT MOVE";

					ChangeLevel();
				}else{
					MessageText.Text = "WATCH IT AGAIN";
				}

				m_fStateChangeTime = Time.time;

				// WAITING then starts the show again after its delays.
				m_eCurrentState = eSTATE.WAITING;

				MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
			}

		break;

		case eSTATE.SCORE:

		break;
		}

	}

	//Prepare a random list of zombies on the first level
	public void RestartRound(){
		// Picks one distinct zombie ID per grave by retrying while bRepeated marks a clash. This
		// loops forever if there are fewer zombie types than graves.
		m_listZombieIDs.Clear();
		for(int i = 0; i < m_listGraves.Count; i++){
			bool bRepeated;

			do{
				bRepeated = false;

				// The type range comes from the first grave and is used for all graves.
				int iId = Random.Range(0, m_listGraves[0].NumberOfZombies);

				for(int j = 0; j < i; j++){
					if(iId == m_listZombieIDs[j])
						bRepeated = true;
				}

				if(!bRepeated){
					m_listZombieIDs.Add(iId);
				}

			}while(bRepeated);
		}

		// A new round always starts with a one-step sequence.
		m_listGraveSequence.Clear();
		AddZombies(1);
	}

	//Start the graves, randomly popping up the selected zombie
	private void StartShowSequence(){
		for(int i = 0; i < m_listGraves.Count; i++){
			// The last argument makes the zombie immortal: true while the sequence shows, false in
			// play, as below and in GraveFree.
			m_listGraves[i].StartGrave(m_listZombieIDs[i], -1, true);
		}

		// The show always starts from the first step.
		m_iCurrentSequence = 0;
		m_fShowZombieTimer = Time.time;
		m_eCurrentState = eSTATE.SHOWING;

		// The tutorial popups are tied to the tutorial index TutorialNext has reached at this
		// level.
		if(!m_bDoneMemoryTutorial && m_iLevel == 1 && m_iTutorialIndex == 5){
			Invoke("FirstSequence", 0.3f);
		}

		if(!m_bDoneMemoryTutorial && m_iLevel == 2 && m_iTutorialIndex == 31){
			Invoke("SecondSequence", 0.3f);
		}
	}

	//Show a message "ready"
	public void Ready(){
		m_eCurrentState = eSTATE.READY;
		m_fStateChangeTime = Time.time;
		// The player's hits are checked from the first step again.
		m_iCurrentSequence = 0;

		for(int i = 0; i < m_listGraves.Count; i++){
			m_listGraves[i].SendZombieBackToGrave();
		}

		MessageText.Text = "YOUR TURN";

		MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
	}

	//Show all zombies, no worries where it goes
	public void ShowAllZombies(){
		for(int i = 0; i < m_listGraves.Count; i++){
			m_listGraves[i].StartGrave(m_listZombieIDs[i], -1, false);
		}

		if(!m_bDoneMemoryTutorial && m_iLevel == 1 && m_iTutorialIndex == 7){
			Invoke("FirstRepeat", 0.3f);
		}
	}

	//Change to a more difficult level, add zombies and decrease the timespan
	private void ChangeLevel(){
		// Lowers the span by 0.1 per level until it is no longer above 0.7.
		if(m_fShowZombieSpan > 0.7f){
			m_fShowZombieSpan -= 0.1f;
		}

		// Integer division makes the growth step up: completing levels 1–4 adds one grave, levels
		// 5–9 add two, and so on.
		AddZombies(1 + (m_iLevel / 5));
		
		m_iLevel++;
	}

	//Add the given number of randomly chosen graves to the sequence
	private void AddZombies(int iZombies){
		for(int i = 0; i < iZombies; i++){
			// Picks with replacement, so the same grave can repeat, even twice in a row.
			m_listGraveSequence.Add(m_listGraves[Random.Range(0, m_listGraves.Count)]);
		}
	}

	public void StartGame(){
		// Swaps the music clip, then Resume returns to the WAITING state saved by Start.
		MusicPlayer.Instance.audio.clip = NewMusic;
		MusicPlayer.Instance.Play();

		MessageText.Text = "WATCH THE SEQUENCE";					
		MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);

		Resume();
	}

	//Free grave, takes current state into consideration
	public void GraveFree(Grave gGrave){

		// When a grave frees, it restarts with its fixed zombie type; it is immortal outside
		// PLAYING, and in other states it stays empty.
		for(int i = 0; i < m_listGraves.Count; i++){
			if(gGrave == m_listGraves[i]){
				switch(m_eCurrentState){
				case eSTATE.GAME_OVER:
				case eSTATE.SHOWING:
				case eSTATE.RESULT:

					gGrave.StartGrave(m_listZombieIDs[i], -1, true);
					break;

				case eSTATE.PLAYING:

					gGrave.StartGrave(m_listZombieIDs[i], -1, false);
					break;
				}
			}
		}

	}
	
	//Somebody got killed by us
	public void ZombieKilled(KilledZombie kzArgs){
		// Compares the hit grave with the step at m_iCurrentSequence.
		if(kzArgs.Grave == m_listGraveSequence[m_iCurrentSequence]){
			
			// Score = base × (1 + (level−1)/5) with integer division; e.g. level 6, base 4 gives 4
			// × 2 = 8.
			ScoreArgs saScore = new ScoreArgs((m_iHitScoreValue * (1 + (m_iLevel - 1) / 5)), kzArgs.Grave.PointsPosition.position);
			GameObject.Find("ScoreController").SendMessage("addScore", saScore);
			
			m_iCurrentSequence++;
			m_iCurrentStreak++;

			if(m_iCurrentStreak > m_iMaxStreak){
				m_iMaxStreak = m_iCurrentStreak;
			}
			
			if(m_iHitScoreValue < 100)
				m_iHitScoreValue++;
			
			// The longest sequence is the furthest index ever reached.
			if(m_iCurrentSequence > m_iMaxSequenceDone){
				m_iMaxSequenceDone = m_iCurrentSequence;
			}
			
			// On the final step every grave is marked Immortal and the state moves to RESULT,
			// where ChangeLevel runs after the delay.
			if(m_iCurrentSequence == m_listGraveSequence.Count){
				for(int i = 0; i < m_listGraves.Count; i++){
					m_listGraves[i].Immortal = true;
				}
				
				MessageText.Text = "RIGHT";

				MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);

				m_eCurrentState = eSTATE.RESULT;
				m_fStateChangeTime = Time.time;

				if(!m_bDoneMemoryTutorial && m_iLevel == 1 && m_iTutorialIndex == 9){
					Invoke("RightZombie1", 0.1f);
				}

				if(!m_bDoneMemoryTutorial && m_iLevel == 3 && m_iTutorialIndex == 34){
					Invoke("StreakTutorial", 0.1f);
				}
			}
			
			m_fTimeBetweenHit = Time.time;
		}else{

			for(int i = 0; i < m_listGraves.Count; i++){
				m_listGraves[i].Immortal = true;
			}
			
			// SendMessage runs addError at once, and that may call endGame, which sends GameOver
			// back here before the check below.
			GameObject.Find("ScoreController").SendMessage("addError", kzArgs.Grave.ErrorPosition.position);

			m_iHitScoreValue = 1;
			m_iCurrentStreak = 0;

			// Keeps GAME_OVER if the error just ended the game; otherwise RESULT replays the
			// sequence, since the index was not advanced.
			if(m_eCurrentState != eSTATE.GAME_OVER)
				m_eCurrentState = eSTATE.RESULT;

			m_fStateChangeTime = Time.time;
			
			MessageText.Text = "WRONG";

			MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
			
			if(!m_bDoneMemoryTutorial && m_iLevel == 1 && m_iTutorialIndex == 9){
				Invoke("WrongZombie", 0.1f);
			}
		}
	}
	
	public void TutorialNext(){
		
		// Taps within TutorialLockTime of a panel appearing are ignored.
		if(Time.time - m_fTutorialLock < TutorialLockTime){
			return;
		}
		
		// The index increases after every accepted tap; indexes with no case just advance. Case 21
		// jumps back to 8, so the index becomes 9 and the first attempt is checked again in
		// ZombieKilled.
		switch(m_iTutorialIndex){
		case 1:
			TutorialText.Text = "In this game mode all you have to do is copy the sequence you see.";
			break;
		case 2:
			TutorialText.Text = "First the Zombies will move in sequence on their graves and then you have to repeat it.";
			break;
		case 3:
			TutorialText.Text = "Let's give it a try.";
			break;
		case 4:
			TutorialManager.DismissImmediate();
			break;
		case 5:
			TutorialText.Text = "Just pay attention and memorize which Zombie moves.";
			break;
		case 6:
			TutorialManager.DismissImmediate();
			Resume();
			break;
		case 7:
			TutorialText.Text = "No need to hurry you have no time limit here, you can think as much as you like.";
			break;
		case 8:
			TutorialManager.DismissImmediate();
			Resume();
			break;
		case 20:
			TutorialText.Text = "No worries though, you can make up to 3 mistakes. Watch the sequence again.";
			break;
		case 21:
			TutorialManager.DismissImmediate();
			// Becomes 9 after the increment below, the index that ZombieKilled checks for the
			// first attempt.
			m_iTutorialIndex = 8;
			Resume();
			break;
		case 30:
			TutorialManager.DismissImmediate();
			Resume();
			break;
		case 31:
			TutorialText.Text = "Everytime you get it right more Zombies will be added to the end of the sequence.";
			break;
		case 32:
			TutorialText.Text = "Later on more than one Zombie will be added at time. Pay attention!";
			break;
		case 33:
			TutorialManager.DismissImmediate();
			Resume();
			break;
		case 34:
			TutorialText.Text = "If you get anything wrong the last sequence will repeat and your score streak will reset.";
			break;
		case 35:
			TutorialText.Text = "In addition, every 5 rounds your score will get a multiplier boost. Have fun!";
			break;
		case 36:
			TutorialManager.DismissImmediate();
			Resume();
			break;
		}
		
		m_iTutorialIndex++;
	}
	
	/// <summary>
	/// Each popup below shows its text, sets the tap lock and pauses the mode; they run through
	/// Invoke by name after a short delay.
	/// </summary>
	public void FirstSequence(){
		TutorialText.Text = "A lot of Zombies! But wait, all you have to do now is watch.";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_fTutorialLock = Time.time;
		
		Pause();
	}
	
	public void FirstRepeat(){
		TutorialText.Text = "Okay, now remember the Zombie that moved? Go ahead and hit it!";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_fTutorialLock = Time.time;
		
		Pause();
	}
	
	public void WrongZombie(){
		TutorialText.Text = "Ops! That's was not the right Zombie.";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_fTutorialLock = Time.time;
		
		// Index 20 leads to the retry text in TutorialNext.
		m_iTutorialIndex = 20;
		Pause();
	}
	
	public void RightZombie1(){
		TutorialText.Text = "Allright! You got the right Zombie!";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_fTutorialLock = Time.time;
		
		// TutorialNext moves the index from 30 to 31, which StartShowSequence waits for at level
		// 2.
		m_iTutorialIndex = 30;
		Pause();
	}
	
	public void SecondSequence(){
		TutorialText.Text = "Now the sequence will be shown again but this time with one more zombie at the end.";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_fTutorialLock = Time.time;
		
		Pause();
	}

	public void StreakTutorial(){
		TutorialText.Text = "Keep up streaks without mistakes to raise your score for each Zombie.";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_fTutorialLock = Time.time;
		
		Pause();
	}

	public void Pause(){
		// Resume restores this saved state, so a second Pause before Resume keeps it.
		if(m_eCurrentState != eSTATE.PAUSED)
			m_eLastState = m_eCurrentState;
		// The graves are paused too, so their zombies stop while the state is frozen.
		m_eCurrentState = eSTATE.PAUSED;

		foreach(Grave g in m_listGraves){
			g.Pause();
		}
	}

	void OnApplicationPause(){
		// Only acts in active play states; it shows the "Pause Panel" and schedules the banner
		// rebuild after 10 s.
		if(m_eCurrentState == eSTATE.WAITING || m_eCurrentState == eSTATE.SHOWING || m_eCurrentState == eSTATE.READY || m_eCurrentState == eSTATE.PLAYING || m_eCurrentState == eSTATE.RESULT){
			GameObject.Find("Panel Manager").GetComponent<UIPanelManager>().BringInImmediate("Pause Panel", UIPanelManager.MENU_DIRECTION.Forwards);
			
			Invoke("RecreateBanner",10.0f);
			
			Pause();
		}
	}
	
	public void RecreateBanner(){
		AdMobAndroid.destroyBanner();
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		// Centres a banner that is 160 density-scaled units wide from the left: a width of 800 and
		// a density of 1.5 give 400 − 240 = 160.
		AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, Screen.width / 2 - 160 * AdMobAndroid.getScreenDensity(), 0);
	}

	public void Resume(){
		// Only leaves PAUSED; any other state is kept as it is.
		if(m_eCurrentState == eSTATE.PAUSED)
			m_eCurrentState = m_eLastState;

		foreach(Grave g in m_listGraves){
			g.Resume();
		}
	}

	public void GameOver(){
		m_eCurrentState = eSTATE.GAME_OVER;

		// Writes the longest streak and sequence to their labels.
		LongestStreak.Text = string.Empty + m_iMaxStreak;
		LongestSequence.Text = string.Empty + m_iMaxSequenceDone;

		foreach(Grave g in m_listGraves){
			g.GameOver();
		}
	}

	//Restart game
	public void Restart(){
		// Resets the same fields as Start and goes straight to WAITING without pausing; the
		// tutorial index is not reset.
		m_eCurrentState = eSTATE.WAITING;

		m_iLevel = 1;
		m_iHitScoreValue = 1;
		m_iMaxSequenceDone = 0;
		m_iMaxStreak = 0;
		m_iCurrentStreak = 0;
		m_fShowZombieSpan = 1.5f;

		m_fStateChangeTime = Time.time;

		RestartRound();

		GameObject.Find("ScoreController").SendMessage("Restart");

		foreach(Grave g in m_listGraves){
			g.Restart();
		}

		MusicPlayer.Instance.Stop();
		MusicPlayer.Instance.Play();

		MessageText.Text = "WATCH THE SEQUENCE";					
		MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
	}

	public void ShowScore(){
		// Pauses the graves without saving a last state, so a later Resume does not leave SCORE.
		m_eCurrentState = eSTATE.SCORE;

		foreach(Grave g in m_listGraves){
			g.Pause();
		}
	}
}
