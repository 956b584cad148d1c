/*
 * Runs the endless game mode as a small state machine. While IN_GAME, each frame it spawns
 * ordinary zombies of random type on free graves and runs one to three villain slots, each
 * respawning a villain after its cooldown; the level rises with the number of villains spawned.
 * Graves report back through GraveFree and ZombieKilled, which score hits, add or remove errors by
 * messages to ScoreController, and unlock achievements. A one-time tutorial, gated by a
 * PlayerPrefs flag, shows panels and pauses play, and TutorialNext steps through it. Start leaves
 * the game paused, so Resume must be called before anything spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessController : MonoBehaviour {
	
	/// <summary>
	/// Graves filled in Start from the children of ListSpawns, in child order; the spawn code only
	/// picks indices 0 to 8.
	/// </summary>
	private List<Grave> m_listGraves;
	
	private eSTATE m_eCurrentState;
	
	/// <summary>
	/// Timestamp of the last ordinary spawn; a new spawn happens once more than m_fZombieCooldown
	/// seconds have passed.
	/// </summary>
	private float m_fGraveTimer;
	private float m_fZombieCooldown;
	
	private List<OsamaZombie> m_listOsama;
	/// <summary>
	/// Per-level base values; each real cooldown or wait is drawn between half and one and a half
	/// times its base.
	/// </summary>
	private float m_fBaseOsamaCooldown;
	private float m_fBaseZombieCooldown;
	private float m_fBaseWaitTime;
	
	/// <summary>
	/// Villains spawned this run, not villains killed; Update uses it to raise the level.
	/// </summary>
	private int m_iNumberOsamas;
	private int m_iLevel;
	private int m_iOsamaKillCount;
	private int m_iBonusKillCount;
	
	/// <summary>
	/// Holds the run's start timestamp until GameOver turns it into the elapsed duration.
	/// </summary>
	private float m_fTimePlayed;
	
	/// <summary>
	/// Time of the first error in a streak, read by CheckErrorTime.
	/// </summary>
	private float m_fKilledSeconds;
	
	public Transform ListSpawns;
	
	public AudioClip NewMusic;
	
	public UIPanelManager MessageManager;
	public SpriteText MessageText;
	
	/// <summary>
	/// Stays true until a bonus zombie is hit; GameOver needs it for an achievement.
	/// </summary>
	private bool m_bHero;
	
	public UIPanelManager TutorialManager;
	public SpriteText TutorialText;
	
	private bool m_bDoneEndlessTutorial;
	/// <summary>
	/// Step of the tutorial script; TutorialNext acts on it and then adds one, and each trigger
	/// jumps to the start of its series (1, 10, 20, 30, 40).
	/// </summary>
	private int m_iTutorialIndex;
	/// <summary>
	/// Time a tutorial panel appeared; taps within TutorialLockTime seconds of it are ignored so a
	/// panel is not skipped by accident.
	/// </summary>
	private float m_fTutorialLock;
	public float TutorialLockTime = 1f;
	
	private bool m_bWrongZombieTutorialDone;
	private bool m_bBonusZombieTutorialDone;
	private bool m_bPointsTutorialDone;
	private bool m_bLookAlikeTutorialDone;
	
	public SpriteText OsamasValueText;
	public SpriteText BonusZombiesValueText;
	public SpriteText TimePlayedValueText;
	
	public void Start () {
		m_bDoneEndlessTutorial = PlayerPrefs.GetInt("Endless Tutorial", 0) == 1;
		
		m_listGraves = new List<Grave>();
		
		m_bHero = true;
		
		// Each child of ListSpawns is expected to carry a Grave component.
		foreach (Transform child in ListSpawns.transform) {
			m_listGraves.Add((Grave)child.GetComponent("Grave"));
		}
		
		m_eCurrentState = eSTATE.IN_GAME;
		
		m_listOsama = new List<OsamaZombie>();
		m_listOsama.Add(new OsamaZombie());
		m_listOsama[0].Timer = Time.time;
		m_listOsama[0].isAlive = false;
		m_listOsama[0].Cooldown = 3.0f;
		
		m_fGraveTimer = Time.time;
		m_fTimePlayed = Time.time;
		m_fZombieCooldown = 15.0f;
		
		m_iLevel = 1;
		m_iOsamaKillCount = 0;
		m_iNumberOsamas = 0;
		
		m_fBaseOsamaCooldown = 2.0f;
		m_fBaseZombieCooldown = 2.0f;
		m_fBaseWaitTime = 1.0f;
		
		// The mode starts paused; nothing spawns until Resume runs.
		Pause();
		
		if (!m_bDoneEndlessTutorial && m_iTutorialIndex == 0) {
			// The flag is saved as soon as the first panel appears, so a later session skips the
			// tutorial even if this one ends early.
			PlayerPrefs.SetInt("Endless Tutorial", 1);
			m_iTutorialIndex++;
			TutorialText.Text = "Hello and welcome to the Endless Mode!";
			TutorialManager.BringInImmediate("Tutorial Panel");
			m_fTutorialLock = Time.time;
		}
	}
	
	public void Update () {
		switch (m_eCurrentState) {
			case eSTATE.PAUSED:
				// Pushing every timestamp forward by the frame time keeps paused time out of the
				// spawn cooldowns and the played time.
				m_fGraveTimer += Time.deltaTime;
				m_fTimePlayed += Time.deltaTime;
				
				foreach (OsamaZombie villain in m_listOsama) {
					villain.Timer += Time.deltaTime;
				}
			break;
			
			case eSTATE.GAME_OVER:
			break;
			
			case eSTATE.IN_GAME:
				// Levels rise by villains spawned: above 10 to level 2, above 20 to 3, above 40 to
				// 4, above 100 to 5 and above 200 to 6. Level 6 has no case here, so it is the
				// last.
				switch (m_iLevel) {
					case 1:
						if (m_iNumberOsamas > 10) {
							ChangeLevel();
						}
					break;
					
					case 2:
						if (m_iNumberOsamas > 20) {
							ChangeLevel();
						}
					break;
					
					case 3:
						if (m_iNumberOsamas > 40) {
							ChangeLevel();
						}
					break;
					
					case 4:
						if (m_iNumberOsamas > 100) {
							ChangeLevel();
						}
					break;
					
					case 5:
						if (m_iNumberOsamas > 200) {
							ChangeLevel();
						}
					break;
				}
				
				if (Time.time - m_fGraveTimer > m_fZombieCooldown) {
					int index;
					
					// The int overload of Random.Range excludes 9, so indices 0 to 8 are tried
					// until a free grave is hit.
					do {
						index = Random.Range(0, 9);
					} while (!m_listGraves[index].isFree());
					
					// difficulty runs 0 to 99. From level 3, 0 gives SPECIAL, 1 to 4 BONUS, 5 to
					// 14 HARD, 15 to 39 MEDIUM and the rest EASY (1%, 4%, 10%, 25%, 60%). At level
					// 2, 0 to 39 is MEDIUM; level 1 spawns only EASY apart from the tutorial
					// bonus.
					int difficulty = Random.Range(0, 100);
					// Example: with base wait 1.0 the wait is drawn from 0.5 to 1.5 seconds.
					float waitTime = Random.Range(m_fBaseWaitTime/2, m_fBaseWaitTime*1.5f);

					// In the tutorial, the first spawn after the tenth villain kill is forced to
					// be a bonus zombie, and its panel follows 0.3 seconds later.
					if (!m_bDoneEndlessTutorial && m_iOsamaKillCount >= 10 && !m_bBonusZombieTutorialDone) {
						Invoke("FirstBonus", 0.3f);
						m_bBonusZombieTutorialDone = true;
						m_listGraves[index].StartGrave(Utils.eZOMBIE_TYPE.BONUS, waitTime);
					}
					else if (difficulty < 1 && m_iLevel > 2) {
						m_listGraves[index].StartGrave(Utils.eZOMBIE_TYPE.SPECIAL, waitTime);
					}
					else if (difficulty < 5 && m_iLevel > 2) {
						m_listGraves[index].StartGrave(Utils.eZOMBIE_TYPE.BONUS, waitTime);
					}
					else if (difficulty < 15 && m_iLevel > 2) {
						m_listGraves[index].StartGrave(Utils.eZOMBIE_TYPE.HARD, waitTime);
					}
					else if (difficulty < 40 && m_iLevel > 1) {
						m_listGraves[index].StartGrave(Utils.eZOMBIE_TYPE.MEDIUM, waitTime);
						
						// The look-alike tutorial fires on the first MEDIUM spawn only.
						if (!m_bDoneEndlessTutorial && !m_bLookAlikeTutorialDone) {
							Invoke("FirstMedium", 0.3f);
							m_bLookAlikeTutorialDone = true;
						}
					}
					else {
						m_listGraves[index].StartGrave(Utils.eZOMBIE_TYPE.EASY, waitTime);
					}
					
					// Base 2.0 gives the next gap between 1.0 and 3.0 seconds; the first gap after
					// Start or Restart is a fixed 15 seconds.
					m_fZombieCooldown = Random.Range(m_fBaseZombieCooldown/2, m_fBaseZombieCooldown*1.5f);
					m_fGraveTimer = Time.time;				
				}

				foreach (OsamaZombie villain in m_listOsama) {
					// A slot respawns only when its villain is dead and its cooldown, counted from
					// Timer, has passed, so each slot has at most one villain on the board.
					if (!villain.isAlive && Time.time - villain.Timer > villain.Cooldown) {
						int ogIndex;
						
						do {
							ogIndex = Random.Range(0, 9);
						} while (!m_listGraves[ogIndex].isFree());

						float ogWait = Random.Range(m_fBaseWaitTime/2, m_fBaseWaitTime*1.5f);
						// The first tutorial villain waits 3 seconds so the FirstTarget panel,
						// shown 0.3 seconds later, can point it out.
						if (!m_bDoneEndlessTutorial && m_iTutorialIndex == 4 && m_iNumberOsamas == 0) {
							ogWait = 3.0f;
							Invoke("FirstTarget", 0.3f);
						}
						m_listGraves[ogIndex].StartOsama(ogWait);
						
						// Remembering the grave lets GraveFree and ZombieKilled match it back to
						// this slot.
						villain.CurrentGrave = m_listGraves[ogIndex];
						villain.isAlive = true;
						
						m_iNumberOsamas++;
					}
				}
			break;
			
			case eSTATE.SCORE:

			break;
		}
	}
	
	public void DismissMessage () {
		MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
	}
	
	public void ShowMessage (string sMessage) {
		MessageText.Text = sMessage;
		MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
	}
	
	/// <summary>
	/// Applies the new level's base values. Level 4 keeps level 3's values but adds a second
	/// villain slot and level 6 adds a third, each first spawning about 2 seconds after the change.
	/// </summary>
	private void ChangeLevel () {
		m_iLevel++;
		
		switch (m_iLevel) {
			case 2:
				m_fBaseOsamaCooldown = 1.0f;
				m_fBaseZombieCooldown = 1.0f;
				m_fBaseWaitTime = 1.0f;
			break;
			
			case 3:
				m_fBaseOsamaCooldown = 0.8f;
				m_fBaseZombieCooldown = 0.8f;
				m_fBaseWaitTime = 1.0f;
			break;

			case 4:
				OsamaZombie secondOsama = new OsamaZombie();
				secondOsama.Timer = Time.time;
				secondOsama.isAlive = false;
				secondOsama.Cooldown = 2.0f;
				m_listOsama.Add(secondOsama);
			break;
			
			case 5:
				m_fBaseOsamaCooldown = 0.8f;
				m_fBaseZombieCooldown = 0.8f;
				m_fBaseWaitTime = 0.8f;
			break;
			
			case 6:
				OsamaZombie thirdOsama = new OsamaZombie();
				thirdOsama.Timer = Time.time;
				thirdOsama.isAlive = false;
				thirdOsama.Cooldown = 2.0f;
				m_listOsama.Add(thirdOsama);
			break;
		}
	}
	
	/*
	 * Achievements
	 */
	
	private void VillainKilled () {
		// The lifetime kill total lives in PlayerPrefs, so it grows across runs and sessions; both
		// villain and bonus kills count.
		int killCount = PlayerPrefs.GetInt("Zombies Killed", 0);
		killCount++;
		PlayerPrefs.SetInt("Zombies Killed", killCount);
		
		// Progress is reported at 2500, 5000, 7500 and 10000 kills as 25, 50, 75 and 100 percent;
		// nothing is sent past 10000.
		if (killCount < 10001) {
			switch (killCount) {
				case 2500:
					OpenFeintController.UpdateAchievement(1227822, 25, true);
				break;
				
				case 5000:
					OpenFeintController.UpdateAchievement(1227822, 50, true);
				break;
				
				case 7500:
					OpenFeintController.UpdateAchievement(1227822, 75, true);
				break;
				
				case 10000:
					OpenFeintController.UpdateAchievement(1227822, 100, true);
				break;
			}
		}
	}
	
	/*
	 * Start Game Methods
	 */
	
	public void StartGame () {
		// Swaps in this mode's music, resumes the graves and shows the start message for 1.7
		// seconds.
		MusicPlayer.Instance.audio.clip = NewMusic;
		MusicPlayer.Instance.Play();
		Resume();
		ShowMessage("GET BIN LADEN!");
		Invoke("DismissMessage", 1.7f);
	}
	
	/*
	 * Grave Free Method
	 */
	
	public void GraveFree (Grave gGrave) {
		// Called when a grave becomes free. The slot tied to that grave gets a fresh cooldown; if
		// its villain was still alive, it escaped and costs an error shown at the grave's
		// ErrorPosition.
		foreach (OsamaZombie villain in m_listOsama) {
			if (villain.CurrentGrave == gGrave) {
				villain.Timer = Time.time;
				villain.Cooldown = Random.Range(m_fBaseOsamaCooldown/2, m_fBaseOsamaCooldown*1.5f);
				
				if (villain.isAlive) {
					CheckErrorTime();
						
					GameObject.Find("ScoreController").SendMessage("addError", gGrave.ErrorPosition.position);
				}
				
				villain.isAlive = false;
			}
		}
	}
	
	/*
	 * Handle Zombie Killed
	 */
	
	public void ZombieKilled (KilledZombie kzArgs) {		
		switch (kzArgs.ZombieType) {
			case Utils.eZOMBIE_TYPE.OSAMA:
				// Points fall with the time since kzArgs.WaitTime: 100 minus 90 per second, never
				// below 10. Example: a hit 0.5 seconds later gives (int)45, so 55 points; after 1
				// second or more it gives 10.
				ScoreArgs inScoreArgs = new ScoreArgs(100 - Mathf.Min((int)((Time.time - kzArgs.WaitTime) * 90.0f), 90), kzArgs.Grave.PointsPosition.position);
				
				// Hitting a villain while its grave is entering unlocks one achievement; hitting
				// it while leaving with exactly two errors unlocks another.
				if (kzArgs.Grave.isEntering()) {
					OpenFeintController.UnlockAchievement(1227862);
				}
				
				if (kzArgs.Grave.isLeaving() && ((ScoreController)(GameObject.Find("ScoreController").GetComponent("ScoreController"))).Errors == 2) {
					OpenFeintController.UnlockAchievement(1227882);
				}
				
				m_iOsamaKillCount++;
				
				VillainKilled();
				
				// This is the per-run count, so 300 villains must be hit in one run.
				if (m_iOsamaKillCount == 300) {
					OpenFeintController.UnlockAchievement(1227932);
				}
				
				GameObject.Find("ScoreController").SendMessage("addScore", inScoreArgs);
				
				// Marking the villain dead here means a GraveFree for this grave no longer counts
				// it as an escape.
				foreach (OsamaZombie villain in m_listOsama) {
					if (villain.CurrentGrave == kzArgs.Grave) {
						villain.Timer = Time.time;
						villain.Cooldown = Random.Range(m_fBaseOsamaCooldown/2, m_fBaseOsamaCooldown*1.5f);
						villain.isAlive = false;
					}
				}
				
				// After the third villain kill in the tutorial the points panel appears; the pause
				// is delayed 0.1 seconds, and the next tap (step 10) dismisses it and resumes.
				if (!m_bDoneEndlessTutorial && !m_bPointsTutorialDone && m_iOsamaKillCount == 3) {
					m_iTutorialIndex = 10;
					m_bPointsTutorialDone = true;
					TutorialText.Text = "The faster you hit Bin Laden more points you get!";
					TutorialManager.BringInImmediate("Tutorial Panel");
					m_fTutorialLock = Time.time;
					Invoke("Pause", 0.1f);
				}
			break;
			
			case Utils.eZOMBIE_TYPE.BONUS:
                if (kzArgs.Grave.isEntering()) {
					OpenFeintController.UnlockAchievement(1227862);
				}
			
				// Hitting any bonus zombie clears the hero condition checked in GameOver.
				m_bHero = false;
			
				GameObject.Find("ScoreController").SendMessage("removeError");
				
				m_iBonusKillCount++;
				
				VillainKilled();
			break;
			
			default:
				// Any other zombie type is a wrong hit; its error marker is placed one unit below
				// the points position.
				Vector3 v3ErrorPosition = kzArgs.Grave.PointsPosition.position;
				v3ErrorPosition.y -= 1;
				
				CheckErrorTime();
				
				GameObject.Find("ScoreController").SendMessage("addError", v3ErrorPosition);
				
				// The wrong-zombie panel appears at most once, and only while seven or fewer
				// villains have been hit.
				if (!m_bDoneEndlessTutorial && m_iOsamaKillCount <= 7 && !m_bWrongZombieTutorialDone) {
					m_iTutorialIndex = 20;
					TutorialText.Text = "OOPS! That was not Bin Laden Zombie!";
					TutorialManager.BringInImmediate("Tutorial Panel");
					m_fTutorialLock = Time.time;
					m_bWrongZombieTutorialDone = true;
					Invoke("Pause", 0.1f);
				}
			break;
		}
	}
	
	/*
	 * Tutorial Methods
	 */
	
	public void TutorialNext () {
		// Taps within TutorialLockTime seconds of a panel appearing do nothing, and the step index
		// does not advance.
		if (Time.time - m_fTutorialLock < TutorialLockTime) {
			return;
		}
		
		// Text-only steps keep the panel open. Dismissing steps end a series and resume play,
		// except step 3, which leaves the game paused as Start left it.
		switch (m_iTutorialIndex) {
			case 1:
				TutorialText.Text = "In this game mode you have to hunt down Bin Laden Zombie and other Villains.";
				
				break;
				
			case 2:
				TutorialText.Text = "Memorize them in the pictures here and then start the game.";
				
				break;
				
			case 3:
				TutorialManager.DismissImmediate();
				break;
				
			case 4:
				TutorialManager.DismissImmediate();
				Resume();
				break;
			
			case 10:
				TutorialManager.DismissImmediate();
				Resume();
			break;
			
			case 20:
				TutorialText.Text = "You should only hit Villain Zombies.";
				
				break;
				
			case 21:
				TutorialText.Text = "They're all shown on the Loading Screen, pay attention.";
				
				break;
				
			case 22:
				TutorialManager.DismissImmediate();
				Resume();
				break;

			case 30:
				TutorialText.Text = "But if you see any don't hesitate hitting it as it could restore one life.";
				
				break;
				
			case 31:
				TutorialText.Text = "The Villain Zombies are all shown on the Loading Screen.";
				
				break;
				
			case 32:
				TutorialManager.DismissImmediate();
				Resume();
				break;
				
			case 40:
				TutorialText.Text = "They're just there to distract you and protect Bin Laden. Don't hit them!";
				
				break;
				
			case 41:
				TutorialManager.DismissImmediate();
				Resume();
				break;
		}
		
		// Step 3 is followed by step 4, which Update checks to trigger FirstTarget; the next tap
		// on that panel dismisses it and resumes.
		m_iTutorialIndex++;
	}
	
	public void FirstTarget () {
		TutorialText.Text = "Here it is! Bin Laden Zombie! Hit him before he escapes!";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_fTutorialLock = Time.time;
		Pause();
	}
	
	public void FirstBonus () {
		TutorialText.Text = "Oh look!! Another Villain Zombie!! You really don't see many those Zombies around.";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_iTutorialIndex = 30;
		m_fTutorialLock = Time.time;
		Pause();
	}
	
	public void FirstMedium () {
		TutorialText.Text = "Beware with Bin Laden's Look-alikes!!";
		TutorialManager.BringInImmediate("Tutorial Panel");
		m_iTutorialIndex = 40;
		m_fTutorialLock = Time.time;
		Pause();
	}
	
	/*
	 * Pause Methods
	 */
	
	private enum eSTATE {PAUSED, GAME_OVER, IN_GAME, SCORE}
	
	/// <summary>
	/// Pause and Resume also relay to every grave; while PAUSED, Update only shifts the timers
	/// forward.
	/// </summary>
	public void Pause () {
		m_eCurrentState = eSTATE.PAUSED;
		
		foreach (Grave grave in m_listGraves) {
			grave.Pause();
		}
	}
	
	/// <summary>
	/// Only an active game reacts: it brings in the Pause Panel, pauses, and rebuilds the ad banner
	/// 10 seconds later.
	/// </summary>
	private void OnApplicationPause () {
		if (m_eCurrentState == eSTATE.IN_GAME) {
			GameObject.Find("Panel Manager").GetComponent<UIPanelManager>().BringInImmediate("Pause Panel", UIPanelManager.MENU_DIRECTION.Forwards);
			Invoke("RecreateBanner", 10.0f);
			
			Pause();
		}
	}
	
	public void RecreateBanner () {
		AdMobAndroid.destroyBanner();
		AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
		AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, Screen.width / 2 - 160 * AdMobAndroid.getScreenDensity(), 0);
	}
	
	public void Resume () {
		m_eCurrentState = eSTATE.IN_GAME;
		
		foreach (Grave grave in m_listGraves) {
			grave.Resume();
		}
	}
	
	public void GameOver () {
		m_eCurrentState = eSTATE.GAME_OVER;
		ShowMessage("GAME OVER");
		
		// m_fTimePlayed held the start timestamp and now becomes the duration. Example: 125.7
		// seconds casts to 125, shown as 2'5".
		m_fTimePlayed = Time.time - m_fTimePlayed;
		int iMinutes = (int)m_fTimePlayed/60;
		int iSeconds = (int)m_fTimePlayed%60;
		
		TimePlayedValueText.Text = iMinutes + "'" + iSeconds + "\"";
		BonusZombiesValueText.Text = m_iBonusKillCount + System.String.Empty;
		OsamasValueText.Text = m_iOsamaKillCount + System.String.Empty;
		
		foreach (Grave grave in m_listGraves) {
			grave.GameOver();
		}
		
		// The achievement needs no bonus zombie hit this run and a final score of at least 10000.
		if (m_bHero && ((ScoreController)(GameObject.Find("ScoreController").GetComponent("ScoreController"))).Score >= 10000) {
			OpenFeintController.UnlockAchievement(1227952);
		}
	}
	
	public void Restart () {
		m_eCurrentState = eSTATE.IN_GAME;
		
		m_bHero = true;
		
		// Rebuilds the same starting values as Start, with one villain slot and level 1, and also
		// clears the bonus count. Tutorial flags are left as they are, and the game starts IN_GAME
		// rather than paused.
		m_listOsama.Clear();
		m_listOsama.Add(new OsamaZombie());
		m_listOsama[0].Timer = Time.time;
		m_listOsama[0].isAlive = false;
		m_listOsama[0].Cooldown = 3.0f;
		
		m_fGraveTimer = Time.time;
		m_fTimePlayed = Time.time;
		m_fZombieCooldown = 15.0f;
		
		m_iLevel = 1;
		m_iOsamaKillCount = 0;
		m_iBonusKillCount = 0;
		m_iNumberOsamas = 0;
		
		m_fBaseOsamaCooldown = 2.0f;
		m_fBaseZombieCooldown = 2.0f;
		m_fBaseWaitTime = 1.0f;
		
		GameObject.Find("ScoreController").SendMessage("Restart");
		
		foreach (Grave grave in m_listGraves) {
			grave.Restart();
		}
		
		MusicPlayer.Instance.Stop();
		MusicPlayer.Instance.Play();
		
		ShowMessage("GET BIN LADEN!");
		Invoke("DismissMessage", 1.7f);
	}
	
	public void ShowScore () {
		// SCORE freezes the graves, but unlike PAUSED it does not shift the timers, so the
		// cooldowns keep counting.
		m_eCurrentState = eSTATE.SCORE;
		
		foreach (Grave grave in m_listGraves) {
			grave.Pause();
		}
	}
	
	/// <summary>
	/// Called before each addError, so Errors holds the count before this error. At zero it records
	/// the time; once two errors already exist, a third within one second of that time unlocks an
	/// achievement.
	/// </summary>
	public void CheckErrorTime () {
		if (((ScoreController)(GameObject.Find("ScoreController").GetComponent("ScoreController"))).Errors <= 0) {
			m_fKilledSeconds = Time.time;
		}
		
		if (((ScoreController)(GameObject.Find("ScoreController").GetComponent("ScoreController"))).Errors >= 2 && Time.time - m_fKilledSeconds <= 1) {
			OpenFeintController.UnlockAchievement(1227962);
		}
	}
}

/// <summary>
/// Spawn state for one villain slot: it respawns once not alive and Time.time - Timer exceeds
/// Cooldown, and CurrentGrave links it to the grave it occupies.
/// </summary>
public class OsamaZombie {
	private float m_fTimer;
	private float m_fCooldown;
	private Grave m_gGrave;
	private bool m_bAlive;

	public float Timer {
		get {return m_fTimer;}
		set {m_fTimer = value;}
	}
	
	public float Cooldown {
		get {return m_fCooldown;}
		set {m_fCooldown = value;}
	}
	
	public bool isAlive {
		get {return m_bAlive;}
		set {m_bAlive = value;}
	}
	
	public Grave CurrentGrave {
		get {return m_gGrave;}
		set {m_gGrave = value;}
	}
}
