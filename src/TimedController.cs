using UnityEngine;
using System.Collections.Generic;

public class TimedController : MonoBehaviour
{
	private enum eSTATE
	{
		PAUSED,
		GAME_OVER,
		IN_GAME,
		SCORE
	}
	
	public Transform ListSpawns;	// Parent transform for the Grave objects
	public int OsamaZombies = 200;	// Number of Zombies to generate
	public int EasyZombies = 20;	// Number of V. I. Zombies to generate
	public int SpecialZombies = 5;	// Number of I. C. Zombie to generate
	public int BonusZombies = 5;	// Number of Bonus Zombies to generate
	
	public AudioClip NewMusic;			// New music for the level
	
	private List<Grave> m_listGraves;	// List of the Grave objects
	
	private eSTATE m_eCurrentState;		// The game state
	
	private float m_fGameStartTime;		// Time when we started the level
	private float m_fBaseWaitTime;		// Time a Zombie wait to submerge
	private float m_fMinSpawnSpan;		// Time we wait between spawning Zombies
	
	private int m_iLevel;				// Current level number
	private float m_fLevelStartTime;	// Time when we started the current level
	
	public UIPanelManager MessageManager;	// Panel Manager to show messages
	public SpriteText MessageText;			// Text to show the message in
	public AudioClip GetBonusSound;			// Sound when an achievement is given
	
	private bool m_bNoMistakes;			// Said if we killed any normal Zombie or not 
	
	private int m_iOsamasKilled;		// Number of Terrorist Leaders killed
	private int m_iBonusKilled;			// Number of Bonus Zombies killed
	private int m_iOthersKilled;		// Number of V. I. and I. C. Zombies killed
			
	private int m_iOsamasScore;			// Score from the Terrorist Leaders
	private int m_iBonusScore;			// Score from the Bonus Zombies
	private int m_iOthersScore;			// Score from the other Zombies killed 
	
	private bool m_bKilledAll;			// If we killed all Zombies or not
	
	public AudioClip ErroSound;			// The wrong zombie sound
	// Private lists with the spawning time for each Zombie available
	private List<float> m_listTimeZombies;
	private List<float> m_listTimeEasy;
	private List<float> m_listTimeSpecial;
	private List<float> m_listTimeBonus;
	// Variables to know where did we stop
	private int m_iOsamaCount;
	private int m_iEasyCount;
	private int m_iSpecialCount;
	private int m_iBonusCount;
	
	private float m_fOsamaSpawnTime;		// The last time a Terrorist Leaders spawned
	private float m_fEasySpawnTime;			// The last time a V. I. Zombie spawned
	private float m_fSpecialSpawnTime;		// The last time a I. C. Zombie spawned
	private float m_fBonusSpawnTime;		// The last time a Bonus Zombie spawned
	
	public SpriteText OsamasCount; 	// Text to show the survivals and totals
	public SpriteText BonusCount;	// Text to show the survivals and totals
	public SpriteText OthersCount;	// Text to show the survivals and totals
	public SpriteText OsamasScore;	// Text to show the score for the survivals
	public SpriteText BonusScore;	// Text to show the score for the survivals
	public SpriteText OthersScore;	// Text to show the score for the survivals
	public SpriteText TotalScore;		// Text to show the score mixed up
	
	
	////////////////////////////
	///// TUTORIAL SECTION /////
	
	private bool m_bDoneTimedTutorial;		// If this tutorial has been done
	private int m_iTutorialIndex;			// Current tutorial index
	public UIPanelManager TutorialManager;	// Manager for the Tutorial panel
	public SpriteText TutorialText;			// The text for the tutorial
	private float m_fTutorialLock;			// Action difference
	public float TutorialLockTime = 1.0f;	// Time we wait after an action to let another action to happen
	private bool m_bWrongZombieTutorialDone;// If the wrorng zombie tutorial has been done
	private bool m_bBonusZombieTutorialDone;// If the bonus zombie tutorial has been done
	private bool m_bPointsTutorialDone;		// If the points bonus zombie tutorial has been done
	
	public void Start()
	{
		// The flag is written as 1 as soon as the tutorial starts, so leaving partway through
		// still stops it from showing again. This session keeps the flag false and runs the
		// tutorial.
		m_bDoneTimedTutorial = (PlayerPrefs.GetInt("Timed Tutorial", 0) == 1);	// Check if tutorial has been done
		
		// Initialize the Grave list
		m_listGraves = new List<Grave>();
		// Grave order follows the child order under ListSpawns, and every child must carry a Grave
		// component.
		foreach (Transform tChild in ListSpawns.transform)
			m_listGraves.Add((Grave)tChild.GetComponent("Grave"));
		
		m_eCurrentState = eSTATE.IN_GAME;				// We're running the game
		
		m_fGameStartTime = Time.time;					// The game started at this exact moment
		m_iLevel = 1;									// The first level
		m_bNoMistakes = true;							// until now he has done everything right
		
		// Initialize the level controller variables
		m_fBaseWaitTime = 1.2f;
		m_fMinSpawnSpan = 1.5f;
		
		// Initialize the variables for the count
		m_iOsamasKilled = 0;
		m_iBonusKilled = 0;
		m_iOthersKilled = 0;
		
		// Initialize the variables for the score
		m_iOsamasScore = 0;
		m_iBonusScore = 0;
		m_iOthersScore = 0;
		
		m_bKilledAll = true;							// At start it's true
		// The game starts paused; StartRound resumes it, or step 5 of the tutorial does.
		Pause();										// Stop everything
		
		// Initialize the lists of spawning events
		m_listTimeZombies = new List<float>();
		m_listTimeEasy = new List<float>();
		m_listTimeSpecial = new List<float>();
		m_listTimeBonus = new List<float>();
		
		// Generate the spawning events times
		GenerateSpawnList();
		
		// If we haven't done the tutorial, start it
		if (!m_bDoneTimedTutorial && m_iTutorialIndex == 0)
		{
			// Label as done, show the message and lock
			PlayerPrefs.SetInt("Timed Tutorial", 1);
			m_iTutorialIndex++;
			TutorialText.Text = "Hello and welcome to the Timed Mode!";
			TutorialManager.BringInImmediate("Tutorial Panel");
			m_fTutorialLock = Time.time;
		}
	}
	
	public void Update()
	{
		// Do main state logic
		switch (m_eCurrentState)
		{
		// Shifting each start time by the frame's delta keeps Time.time minus that start
		// unchanged, so paused frames don't count toward levels, schedules or spawn spacing.
		case eSTATE.PAUSED:
			// Push the timers forward while paused
			m_fGameStartTime += Time.deltaTime;
			m_fLevelStartTime += Time.deltaTime;
			m_fOsamaSpawnTime += Time.deltaTime;
			m_fEasySpawnTime += Time.deltaTime;
			m_fSpecialSpawnTime += Time.deltaTime;
			m_fBonusSpawnTime += Time.deltaTime;
			
			break;
		case eSTATE.GAME_OVER:
			break;
		case eSTATE.IN_GAME:
			// Change levels according to time
			if (Time.time - m_fLevelStartTime >= 20)
			{
				// Advancing by exactly 20 rather than resetting to now keeps the levels on a fixed
				// 20 s grid: level 2 at 20 s, level 5 at 80 s.
				m_fLevelStartTime += 20;
				ChangeLevel();
			}
			
			// A grave is free, spawn
			if (AnyGraveFree())
			{
				int iIndex;
				
				// If there's a Terrorist Leaders to spawn, spawn it
				if ((m_iOsamaCount < m_listTimeZombies.Count) && 
					(Time.time - m_fOsamaSpawnTime > m_fMinSpawnSpan) && 
					(Time.time - m_fGameStartTime >= m_listTimeZombies[m_iOsamaCount]))
				{
					// The wait is drawn between half and one and a half times m_fBaseWaitTime. At
					// level 1 (1.2) that is 0.6 to 1.8 s.
					m_iOsamaCount++;
					// Set a wait time
					float fWaitTime = Random.Range(m_fBaseWaitTime / 2, m_fBaseWaitTime * 1.5f);
					
					// True only for the first Osama of a first play, once the intro steps have
					// moved the tutorial index to 5. The 3 s wait leaves time for the panel that
					// FirstTarget shows.
					if (!m_bDoneTimedTutorial && m_iTutorialIndex == 5 && m_iOsamaCount == 1)
					{
						fWaitTime = 3;
						Invoke("FirstTarget", 0.3f);
					}
										
					// Find a valid Grave to spawn it to
					do
					{
						// Random.Range with ints excludes the upper bound, so this picks indices 0
						// to 8. ListSpawns needs at least nine Grave children, and the loop ends
						// only while one of those nine is free.
						iIndex = Random.Range(0, 9);
					}while(!m_listGraves[iIndex].isFree());
					
					// Make that Grave start spawning
					m_listGraves[iIndex].StartOsama(fWaitTime);
					// Register when we spawned it
					m_fOsamaSpawnTime = Time.time;
				}
				// At this point, only one Zombie spawn per frame
				// to ensure no two zombies will spawn in the same Grave
				if (!AnyGraveFree())
					break;
				// If there's a V. I. Zombie to spawn, spawn it
				if ((m_iEasyCount < m_listTimeEasy.Count) && 
					(Time.time - m_fEasySpawnTime > m_fMinSpawnSpan) && 
					(Time.time - m_fGameStartTime >= m_listTimeEasy[m_iEasyCount]))
				{
					m_iEasyCount++;
					// Set a wait time
					float fWaitTime = Random.Range(m_fBaseWaitTime / 2, m_fBaseWaitTime * 1.5f);
					
					// Find a valid Grave to spawn it to
					do
					{
						iIndex = Random.Range(0, 9);
					}while(!m_listGraves[iIndex].isFree());
					
					// Make that Grave start spawning
					m_listGraves[iIndex].StartGrave(Utils.eZOMBIE_TYPE.EASY, fWaitTime);
					// Register when we spawned it
					m_fEasySpawnTime = Time.time;
				}
				// At this point, only one Zombie spawn per frame
				// to ensure no two zombies will spawn in the same Grave
				if (!AnyGraveFree())
					break;
				// If there's a I. C. Zombie to spawn, spawn it
				if ((m_iSpecialCount < m_listTimeSpecial.Count) && 
					(Time.time - m_fSpecialSpawnTime > m_fMinSpawnSpan) && 
					(Time.time - m_fGameStartTime >= m_listTimeSpecial[m_iSpecialCount]))
				{
					m_iSpecialCount++;
					// Set a wait time
					float fWaitTime = Random.Range(m_fBaseWaitTime / 2, m_fBaseWaitTime * 1.5f);
					
					// Find a valid Grave to spawn it to
					do
					{
						iIndex = Random.Range(0, 9);
					}while(!m_listGraves[iIndex].isFree());
					
					// Make that Grave start spawning
					m_listGraves[iIndex].StartGrave(Utils.eZOMBIE_TYPE.SPECIAL, fWaitTime);
					// Register when we spawned it
					m_fSpecialSpawnTime = Time.time;
				}
				// At this point, only one Zombie spawn per frame
				// to ensure no two zombies will spawn in the same Grave
				if (!AnyGraveFree())
					break;
				// If there's a Bonus Zombie to spawn, spawn it
				if ((m_iBonusCount < m_listTimeBonus.Count) &&
					(Time.time - m_fBonusSpawnTime > m_fMinSpawnSpan) && 
					(Time.time - m_fGameStartTime >= m_listTimeBonus[m_iBonusCount]))
				{
					m_iBonusCount++;
					// Set a wait time
					float fWaitTime = Random.Range(m_fBaseWaitTime / 2, m_fBaseWaitTime * 1.5f);
					
					// Find a valid Grave to spawn it to
					do
					{
						iIndex = Random.Range(0, 9);
					}while(!m_listGraves[iIndex].isFree());
					
					// Make that Grave start spawning
					m_listGraves[iIndex].StartGrave(Utils.eZOMBIE_TYPE.BONUS, fWaitTime);
					// Register when we spawned it
					m_fBonusSpawnTime = Time.time;
					
					if (!m_bDoneTimedTutorial && m_iBonusCount == 1 && !m_bBonusZombieTutorialDone)
						Invoke("FirstBonus", 0.3f);
				}
			}
			break;
		case eSTATE.SCORE:
			break;
		}
	}
	
	/// <summary>
	/// Returns true as soon as any one grave is free. The do-while grave searches below depend on
	/// this, because they can only end if at least one grave is free.
	/// </summary>
	private bool AnyGraveFree()
	{
		// This one is obvious
		bool bFree = false;
		foreach(Grave gGrave in m_listGraves)
		{
			if (gGrave.isFree())
				bFree = true;
		}
		return(bFree);
	}
	
	public void DismissMessage()
	{
		MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
	}
	
	public void ShowMessage(string sMessage)
	{
		// Show a message at the level start
		MessageText.Text = sMessage;
		MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
	}
		
	private void ChangeLevel()
	{
		
		m_iLevel++;
		// Level 6 and above match no case, so they keep the level 5 timings.
		switch(m_iLevel)
		{
		case 2:
			m_fBaseWaitTime = 1.1f;
			m_fMinSpawnSpan = 1.0f;
			break;
		case 3:
			m_fBaseWaitTime = 1f;
			m_fMinSpawnSpan = 0.7f;
			break;
		case 4:
			m_fBaseWaitTime = 0.9f;
			m_fMinSpawnSpan = 0.3f;
			break;
		case 5:
			m_fBaseWaitTime = 0.8f;
			m_fMinSpawnSpan = 0.0f;
			break;
		}
	}
	
	private void VillainKilled()
	{
		int iKilled = PlayerPrefs.GetInt("Zombies Killed", 0);
		iKilled++;
		
		// Achievement logic
		PlayerPrefs.SetInt("Zombies Killed", iKilled);
		// Progress is sent at 2500, 5000, 7500 and 10000 kills, as 25, 50, 75 and 100.
		if (iKilled < 10001 && iKilled % 2500 == 0)
			OpenFeintController.UpdateAchievement(1227822, iKilled / 100, true);
	}
	
	public void StartGame()
	{
		// Start the music
		MusicPlayer.Instance.audio.clip = NewMusic;
		MusicPlayer.Instance.Play();
		
		ShowMessage("HERE THEY COME!");
		// The message closes at 1.7 s and play resumes at 2 s, so spawning doesn't start under the
		// banner.
		Invoke("DismissMessage", 1.7f);
		Invoke("StartRound", 2);
	}
		
	public void StartRound()
	{
		// Set the controller time to now
		GameObject.Find("ScoreController").SendMessage("StartGame");
		m_fLevelStartTime = Time.time;
		Resume();
	}
	
	/// <summary>
	/// Only an Osama or bonus zombie that left alive clears m_bKilledAll. Wrong zombies that escape
	/// don't count against it.
	/// </summary>
	public void GraveFree(Grave gGrave)
	{
		// If there was a normal zombie free, we hadn't killed them all
		if (gGrave.ZombieType != Utils.eZOMBIE_TYPE.SPECIAL && 
			gGrave.ZombieType != Utils.eZOMBIE_TYPE.EASY &&
			gGrave.wasAlive())
			m_bKilledAll = false;
	}
	
	/// <summary>
	/// WaitTime is used here as a moment, measured against Time.time. An Osama scores 100 minus 90
	/// per second, floored at 10: a hit 0.25 s after gives 100 - 22 = 78, and a hit at 1 s or later
	/// gives 10. A bonus scores 300 minus 270 per second, floored at 30: a hit at 0.5 s gives 165.
	/// </summary>
	public void ZombieKilled(KilledZombie kzArgs)
	{
		// When a zombie was killed, compute the score
		switch(kzArgs.ZombieType)
		{
		// By Osama
		case Utils.eZOMBIE_TYPE.OSAMA:
			// Formulate the score
			int iScore = 100 - Mathf.Min((int)((Time.time - kzArgs.WaitTime) * 90), 90);
			ScoreArgs sArgs = new ScoreArgs(iScore, kzArgs.Grave.PointsPosition.position);
			// If he was entering, unlock achievement
			if (kzArgs.Grave.isEntering())
				OpenFeintController.UnlockAchievement(1227842);
			
			// Set Zombies killed counter
			VillainKilled();
			
			// Add to the count and score of this zombie
			m_iOsamasKilled++;
			m_iOsamasScore += iScore;
			
			// Handle the tutorial logic
			if (!m_bDoneTimedTutorial && !m_bPointsTutorialDone && m_iOsamasKilled == 3)
			{
				// Setting the index to 10 makes the next TutorialNext dismiss the panel and
				// resume. Pause runs 0.1 s later, not at once.
				m_iTutorialIndex = 10;
				m_bPointsTutorialDone = true;
				TutorialText.Text = "The faster you hit Bin Laden more points you get!";
				TutorialManager.BringInImmediate("Tutorial Panel");
				m_fTutorialLock = Time.time;
				Invoke("Pause", 0.1f);
			}

			// Add the score
			GameObject.Find("ScoreController").SendMessage("addScore", sArgs);
			
			break;
		// By Bonus
		case Utils.eZOMBIE_TYPE.BONUS:
			// Formulate the score
			int iBonus = 300 - (int)(Mathf.Min((Time.time - kzArgs.WaitTime) * 270, 270));
			GameObject.Find("Sound Effects").audio.PlayOneShot(GetBonusSound);
			sArgs = new ScoreArgs(iBonus, kzArgs.Grave.PointsPosition.position);
			// If he was entering, unlock achievement
			if (kzArgs.Grave.isEntering())
				OpenFeintController.UnlockAchievement(1227842);
			
			// Set Zombies killed counter
			VillainKilled();
			
			// Add to the count and score of this zombie
			m_iBonusKilled++;
			m_iBonusScore += iBonus;
			
			// Add the score
			GameObject.Find("ScoreController").SendMessage("addScore", sArgs);
			
			break;
		// By others types
		case Utils.eZOMBIE_TYPE.EASY:
		case Utils.eZOMBIE_TYPE.SPECIAL:
			// Tutorial logic
			if (!m_bDoneTimedTutorial && !m_bWrongZombieTutorialDone && m_iOthersKilled == 0)
			{
				m_iTutorialIndex = 20;
				// This also marks the points tip as done, so after a wrong hit it never shows.
				m_bPointsTutorialDone = true;
				TutorialText.Text = "OOPS! That was not Bin Laden Zombie!";
				TutorialManager.BringInImmediate("Tutorial Panel");
				m_fTutorialLock = Time.time;
				m_bWrongZombieTutorialDone = true;
				Invoke("Pause", 0.1f);
			}
			
			// Mistakes logic
			GameObject.Find("Sound Effects").audio.PlayOneShot(ErroSound);
			// Every wrong hit costs 200, and m_iOthersScore keeps the same 200 for the final
			// tally.
			sArgs = new ScoreArgs(200, kzArgs.Grave.PointsPosition.position);
			GameObject.Find("ScoreController").SendMessage("subScore", sArgs);
			m_bNoMistakes = false;
			
			// Add them to the count and score
			m_iOthersKilled++;
			m_iOthersScore += 200;
			
			// Achievement
			if (m_iOthersKilled == 15)
				OpenFeintController.UnlockAchievement(1228002);
			break;
		}
	}
	
	// Method to increase tutorial step, fixed to a period to prevent stack explosion
	public void TutorialNext()
	{
		// m_fTutorialLock is stamped whenever a tutorial panel appears, so taps within
		// TutorialLockTime of that are ignored. The index does not advance on them.
		if (Time.time - m_fTutorialLock < TutorialLockTime)
			return;

		// Set the labels for each step
		switch(m_iTutorialIndex)
		{
		case 1:
			TutorialText.Text = "In this game mode you have to hit all Bin Laden and Villain Zombies you see within the time limit.";
			break;
		case 2:
			TutorialText.Text = "And there will be a lot of them! Be prepared!";
			break;
		case 3:
			TutorialText.Text = "Memorize them in the pictures here and then start the game.";
			break;
		case 4:
			// Step 4 closes the intro without resuming; play starts through StartGame. The index
			// then rests at 5 until the first Osama appears.
			TutorialManager.DismissImmediate();
			break;
		case 5:
			// Reached after FirstTarget has paused on the first Osama.
			TutorialManager.DismissImmediate();
			Resume();
			break;
		case 10:
			TutorialManager.DismissImmediate();
			Resume();
			break;
		case 20:
			TutorialText.Text = "Don't bother with Zombies other than the Villain Zombies.";
			break;
		case 21:
			TutorialText.Text = "They're all shown on the Loading Screen, pay attention.";
			break;
		case 22:
			TutorialManager.DismissImmediate();
			Resume();
			break;
		case 30:
			TutorialText.Text = "The same score rule applies for those, hit them as soon as possible for higher scores!";
			break;
		case 31:
			TutorialText.Text = "The Villain Zombies are all shown on the Loading Screen.";
			break;
		case 32:
			TutorialManager.DismissImmediate();
			Resume();
			break;
		}
		m_iTutorialIndex++;
	}
	
	// Prepare to show the first Bin Laden
	public void FirstTarget()
	{
		TutorialText.Text = "Here it is! Bin Laden Zombie! Hit him before he escapes!";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_fTutorialLock = Time.time;
		Pause();
	}
	
	// Prepare to show the first bonus
	public void FirstBonus()
	{
		m_bBonusZombieTutorialDone = true;
		TutorialText.Text = "Oh look!! Another Villain Zombie!! Get him for extra score!";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_iTutorialIndex = 30;
		m_fTutorialLock = Time.time;
		Pause();
	}
	
	public void Pause()
	{
		m_eCurrentState = eSTATE.PAUSED;
		GameObject.Find("ScoreController").SendMessage("Pause");
		// Stop every Grave
		foreach(Grave gGrave in m_listGraves)
		{
			gGrave.Pause();
		}
	}
	
	private void OnApplicationPause()
	{
		// Stop the game and ads
		if (m_eCurrentState == eSTATE.IN_GAME)
		{
			// This only happens mid-game, so a pause from a menu, tutorial or score screen leaves
			// the state as it is.
			GameObject.Find("Panel Manager").GetComponent<UIPanelManager>().BringInImmediate("Pause Panel", UIPanelManager.MENU_DIRECTION.Forwards);
			Invoke("RecreateBanner", 10);
			Pause();
		}
	}
	
	public void RecreateBanner()
	{
		AdMobAndroid.destroyBanner();
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		// This centres a 320-wide banner at the top. For example, width 480 at density 1.5 gives
		// 240 - 240 = 0.
		AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, Screen.width / 2 - 160f * AdMobAndroid.getScreenDensity(), 0f);
	}
	
	public void Resume()
	{
		// Resume where we left
		m_eCurrentState = eSTATE.IN_GAME;
		GameObject.Find("ScoreController").SendMessage("Resume");
		foreach(Grave gGrave in m_listGraves)
		{
			gGrave.Resume();
		}
	}
	
	public void GameOver()
	{
		ShowMessage("TIME'S UP");
		
		// Show the scores
		OsamasCount.Text = m_iOsamasKilled + "/" + OsamaZombies + " :";
		BonusCount.Text = m_iBonusKilled + "/" + BonusZombies + " :";
		OthersCount.Text = m_iOthersKilled + "/" + (EasyZombies + SpecialZombies) + " :";
		
		OsamasScore.Text = m_iOsamasScore + "";
		string sMinusSign = string.Empty;
		string sPlusSign = string.Empty;
		// The minus and plus signs only appear when some Osama score was made. Otherwise both
		// lines show bare numbers.
		if (m_iOsamasScore != 0)
		{
			sMinusSign = "-";
			sPlusSign = "+";
		}
		BonusScore.Text = sPlusSign + m_iBonusScore;
		OthersScore.Text = sMinusSign + m_iOthersScore;
		// Floored at 0: 100 + 0 - 400 shows 0, while 500 + 300 - 400 shows 400.
		TotalScore.Text = Mathf.Max(0, m_iOsamasScore + m_iBonusScore - m_iOthersScore) + "";
		
		#region Achievement logic
		// The 8000 threshold reads ScoreController's own Score, not the tallies kept here.
		if (m_bNoMistakes && 
			((ScoreController)GameObject.Find("ScoreController").GetComponent("ScoreController")).Score >= 8000)
			OpenFeintController.UnlockAchievement(1227982);
		if (m_bKilledAll)
			OpenFeintController.UnlockAchievement(1227972);
		if (m_bKilledAll && m_bNoMistakes)
			OpenFeintController.UnlockAchievement(1227992);
		#endregion
		
		m_eCurrentState = eSTATE.GAME_OVER;
		
		foreach(Grave gGrave in m_listGraves)
		{
			gGrave.GameOver();
		}
	}
	
	/// <summary>
	/// Tutorial state is left as it is, so a restart never replays the tutorial. The graves are
	/// reset before new schedules are drawn.
	/// </summary>
	public void Restart()
	{
		// Reset the game as we don't have been here
		m_eCurrentState = eSTATE.IN_GAME;
		// Initialize the controller variables
		m_fGameStartTime = Time.time;
		m_fLevelStartTime = Time.time;
		m_iLevel = 1;
		m_bNoMistakes = true;
		m_fBaseWaitTime = 1.2f;
		m_fMinSpawnSpan = 1.5f;
		
		// Initialize the count variables
		m_iOsamasKilled = 0;
		m_iBonusKilled = 0;
		m_iOthersKilled = 0;
		
		// Initialize the score variables
		m_iOsamasScore = 0;
		m_iBonusScore = 0;
		m_iOthersScore = 0;
		
		m_bKilledAll = true;
		foreach(Grave gGrave in m_listGraves)
		{
			gGrave.Restart();
		}
		
		GenerateSpawnList();
		MusicPlayer.Instance.Stop();
		MusicPlayer.Instance.Play();
		
		ShowMessage("HERE THEY COME!");
		Invoke("DismissMessage", 1.7f);
		GameObject.Find("ScoreController").SendMessage("RestartText");
		Invoke("RestartRound", 1.8f);
	}
		
	/// <summary>
	/// Runs 0.1 s after the message closes, so the score restarts once the banner is gone.
	/// </summary>
	public void RestartRound()
	{
		// Restart the score
		GameObject.Find("ScoreController").SendMessage("Restart");
	}
	
	public void ShowScore()
	{
		m_eCurrentState = eSTATE.SCORE;
		// Stop the Graves
		foreach(Grave gGrave in m_listGraves)
		{
			gGrave.Pause();
		}
	}
	
	// Random obtain lists to spawn the zombies
	public void GenerateSpawnList()
	{
		// Builds, for each zombie type, a sorted list of spawn moments in seconds of play time,
		// counted from m_fGameStartTime. Each draw outside the allowed window is thrown away and
		// retried by undoing i. A count of zero or less leaves the list empty, so that type never
		// spawns.
		const float fBASE_OFFSET = 120;
		const float fModeFixOffset = 1;
		float fTimeSpawn;
		int iParts = 2;
		
		// Clear the lists
		m_listTimeZombies.Clear();
		m_listTimeEasy.Clear();
		m_listTimeSpecial.Clear();
		m_listTimeBonus.Clear();
		
		// Obtain some random values, too ugly to comment
		for(int i = 0; i < OsamaZombies; i++)
		{
			// Two uniform draws on 0 to 180, summed and shifted by -60, give -60 to 300 with a
			// peak at 120. Keeping only 1 to 119 leaves spawns that grow denser toward the end of
			// the round.
			fTimeSpawn = -fBASE_OFFSET / 2;
			for (int j = 0; j < iParts; j++)
				fTimeSpawn +=  Random.Range(0, ((fBASE_OFFSET * 3) / iParts));
			
			if (fTimeSpawn >= (fBASE_OFFSET - fModeFixOffset) || fTimeSpawn < 1)
			{
				i--;
				continue;
			}
				
			m_listTimeZombies.Add(fTimeSpawn);
		}
		
		for(int i = 0; i < EasyZombies; i++)
		{
			// Two draws on 0 to 120 plus 1 give 1 to 241, peaking at 121. After cutting at 119,
			// these too are densest late in the round.
			fTimeSpawn = 1;
			for (int j = 0; j < iParts; j++)
				fTimeSpawn += Random.Range(0, ((fBASE_OFFSET * 2) / iParts));
			
			if (fTimeSpawn >= (fBASE_OFFSET - fModeFixOffset))
			{
				i--;
				continue;
			}
			
			m_listTimeEasy.Add(fTimeSpawn);
		}
		
		for(int i = 0; i < SpecialZombies; i++)
		{
			fTimeSpawn = 1;
			for (int j = 0; j < iParts; j++)
				fTimeSpawn += Random.Range(0, ((fBASE_OFFSET * 2) / iParts));
			
			if (fTimeSpawn >= (fBASE_OFFSET - fModeFixOffset))
			{
				i--;
				continue;
			}
			
			m_listTimeSpecial.Add(fTimeSpawn);
		}
		
		for(int i = 0; i < BonusZombies; i++)
		{
			// Two draws on 0 to 90 plus 30 give 30 to 210, so bonus zombies never appear before 30
			// s of play.
			fTimeSpawn = 30;
			for (int j = 0; j < iParts; j++)
				fTimeSpawn += Random.Range(0, ((fBASE_OFFSET * 1.5f) / iParts));
			
			if (fTimeSpawn >= (fBASE_OFFSET - fModeFixOffset))
			{
				i--;
				continue;
			}
			
			m_listTimeBonus.Add(fTimeSpawn);
		}
		
		// Sort them, so we don't need to do any linear search
		m_listTimeZombies.Sort();
		m_listTimeEasy.Sort();
		m_listTimeSpecial.Sort();
		m_listTimeBonus.Sort();
		
		// Start the counters
		m_iOsamaCount = 0;
		// Each counter points at the next unspawned entry. Because the lists are sorted, Update
		// only ever has to check that one entry.
		m_iEasyCount = 0;
		m_iSpecialCount = 0;
		m_iBonusCount = 0;
		
		// Set the spawning time
		m_fOsamaSpawnTime = Time.time;
		// Stamping now makes the first spawn of each type also wait m_fMinSpawnSpan.
		m_fEasySpawnTime = Time.time;
		m_fBonusSpawnTime = Time.time;
		m_fSpecialSpawnTime = Time.time;
	}
}
