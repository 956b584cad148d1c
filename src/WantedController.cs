/*
 * Runs the Wanted game mode as a timed state machine. Each round gives every grave a distinct
 * zombie, briefly shows the wanted ones, then shows the whole crowd so the player can hit them.
 * Update handles the timed transitions. GraveFree and ZombieKilled handle the transitions and
 * scoring that depend on the player, and report scores to the object named "ScoreController" by
 * SendMessage. Pause and Resume save and restore the state and forward to every grave. Tutorial
 * popups hook into fixed points of the first round through m_iTutorialIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class WantedController : MonoBehaviour
{
    private List<Grave> m_listGraves;
    public Transform ListSpawns;

    /// <summary>
    /// Zombie ID shown by each grave this round, indexed like m_listGraves; the values are distinct
    /// within a round.
    /// </summary>
    private List<int> m_listZombieIDs;

    /// <summary>
    /// m_eLastState is the state Pause saved, which Resume restores.
    /// </summary>
    private eSTATE m_eCurrentState;
    private eSTATE m_eLastState;
    private int m_iLevel;
    private List<WantedZombie> m_listWantedZombies;
    /// <summary>
    /// Reference time for the timed transitions in Update; it is reset whenever a timed state
    /// begins.
    /// </summary>
    private float m_fStateChangeTime;
    /// <summary>
    /// Starts at 1 and is tested before it is incremented, so it runs one ahead of the number of
    /// rounds won.
    /// </summary>
    private int m_iRoundWon;

    private float m_fTimeShowWanted;
    private float m_fTimeShowZombies;

    private int m_iNumberOfWantedZombies;

    /// <summary>
    /// Set by the first error of a round, so later escapes in the same round show only a light
    /// error marker.
    /// </summary>
    private bool m_bRoundError;
    /// <summary>
    /// Set when an innocent zombie is hit; escapes after that are not added to m_iWantedEscaped.
    /// </summary>
    private bool m_bInnocentError;

    private int m_iZombieScoreSum;
    private int m_iWantedZombieRoundCount;

    private int m_iRoundCount;
    private int m_iWantedKilled;
    private int m_iWantedEscaped;
    private int m_iInnocentKilled;

    public AudioClip NewMusic;

    public UIPanelManager MessageManager;
    public SpriteText MessageText;

    public UIPanelManager TutorialManager;
    public SpriteText TutorialText;

    public SpriteText RoundReached;
    public SpriteText WantedCaught;
    public SpriteText WantedEscaped;
    public SpriteText InnocentZombies;

    private bool m_bDoneWantedTutorial = false;
    private int m_iTutorialIndex = 0;
    /// <summary>
    /// Time the current tutorial panel opened; TutorialNext ignores presses for TutorialLockTime
    /// seconds after it.
    /// </summary>
    private float m_fTutorialLock;
    public float TutorialLockTime = 1.0f;

    // Use this for initialization
    public void Start()
    {
        // The pref is read once; it is 1 after the tutorial has started on any earlier run.
        m_bDoneWantedTutorial = (PlayerPrefs.GetInt("Wanted Tutorial", 0) == 1);

        m_listGraves = new List<Grave>();
        foreach (Transform tChild in ListSpawns.transform)
        {
            // Graves are looked up by component name from the direct children of ListSpawns; child
            // order becomes the grave index used everywhere else.
            m_listGraves.Add((Grave)tChild.GetComponent("Grave"));
        }

        m_eCurrentState = eSTATE.WAITING;
        m_iLevel = 1;
        m_iRoundWon = 1;

        m_iRoundCount = 0;
        m_iWantedKilled = 0;
        m_iWantedEscaped = 0;
        m_iInnocentKilled = 0;

        m_fTimeShowWanted = 3;
        m_fTimeShowZombies = 3;
        m_iNumberOfWantedZombies = 1;
        m_listZombieIDs = new List<int>();
        m_listWantedZombies = new List<WantedZombie>();
        m_fStateChangeTime = Time.time;
        
        // The game starts paused and the first round waits until Resume is called, for example by
        // InitRound after StartGame.
        Pause();

        if (!m_bDoneWantedTutorial && m_iTutorialIndex == 0)
        {
            // The pref is written as soon as the tutorial opens, so it will not show on a later
            // run even if left midway. m_bDoneWantedTutorial stays false for this session, so the
            // later tutorial hooks still fire.
            PlayerPrefs.SetInt("Wanted Tutorial", 1);
            m_iTutorialIndex++;
            TutorialText.Text = "Hello and welcome to the Wanted Mode!";
            TutorialManager.BringInImmediate("Tutorial Panel");
            m_fTutorialLock = Time.time;
        }
    }

    /// <summary>
    /// SCORE and PLAYING do nothing in Update; the states that follow them come from outside calls
    /// such as GraveFree, Restart or GameOver.
    /// </summary>
    enum eSTATE
    {
        PAUSED,
        GAME_OVER,
        WAITING,
        SHOWING,
        READY,
        PLAYING,
        RESULT,
        SCORE
    }

    // Update is called once per frame
    public void Update()
    {
        switch (m_eCurrentState)
        {
            case eSTATE.PAUSED:
                // Moving the timestamp forward by each paused frame keeps Time.time -
                // m_fStateChangeTime frozen, so timed steps continue where they stopped once
                // resumed.
                m_fStateChangeTime += Time.deltaTime;
                break;

            case eSTATE.GAME_OVER:
                // At 0.7 s the last message is dismissed; at 2 s GAME OVER is shown and the mode
                // goes to SCORE.
                if (Time.time - m_fStateChangeTime > 0.7)
                {
                    MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
                }

                if (Time.time - m_fStateChangeTime > 2)
                {
                    MessageText.Text = "GAME OVER";
                    MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
                    m_eCurrentState = eSTATE.SCORE;
                    m_fStateChangeTime = Time.time;
                }

                break;

            case eSTATE.WAITING:
                // WAITING lasts one frame: the preview starts at once and SHOWING takes over.
                ShowWantedZombie();
                m_eCurrentState = eSTATE.SHOWING;
                break;

            case eSTATE.SHOWING:
                // SHOWING has no timed exit; GraveFree ends it when the first grave frees. The
                // message hides 0.3 s before the show time, which is 2.7 s for a 3 s show.
                if (Time.time - m_fStateChangeTime > (m_fTimeShowWanted - 0.3f))
                {
                    MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
                }
                break;

            case eSTATE.READY:
                // "GET THEM!" hides at 1.2 s and the crowd appears at 1.5 s.
                if (Time.time - m_fStateChangeTime > 1.2)
                {
                    MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
                }
                if (Time.time - m_fStateChangeTime > 1.5)
                {
                    ShowAllZombies();
                    m_eCurrentState = eSTATE.PLAYING;
                }
                break;

            case eSTATE.PLAYING:
                break;

            case eSTATE.RESULT:
                // After a round the result message hides at 0.7 s, and at 1 s the next round is
                // announced.
                if (Time.time - m_fStateChangeTime > 0.7)
                {
                    MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
                }
                if (Time.time - m_fStateChangeTime > 1)
                {
                    MessageText.Text = "WANTED ZOMBIES";
                    MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
                    m_eCurrentState = eSTATE.WAITING;
                    m_fStateChangeTime = Time.time;
                }
                break;
            
        }
    }

    /// <summary>
    /// Builds the round: a distinct zombie ID per grave, the wanted ones chosen among those graves,
    /// and a preview of each wanted zombie.
    /// </summary>
    private void ShowWantedZombie()
    {
        m_listZombieIDs.Clear();
        for (int i = 0; i < m_listGraves.Count; i++)
        {
            bool bRepeated = false;
            // The upper bound is exclusive. When a value repeats, i-- retries the same grave, so
            // with 3 graves and NumberOfZombies 5 the result is three different IDs from 0 to 4.
            int iZombieForThisGrave = Random.Range(0, m_listGraves[0].NumberOfZombies);
            for (int j = 0; j < i; j++)
            {
                if (iZombieForThisGrave == m_listZombieIDs[j])
                {
                    bRepeated = true;
                }
            }
            if (bRepeated) { i--; }
            else { m_listZombieIDs.Add(iZombieForThisGrave); }
        }
        m_listWantedZombies.Clear();
        // Draws distinct grave indices until there are m_iNumberOfWantedZombies of them. GraveID
        // indexes both m_listZombieIDs and m_listGraves, so CurrentGrave is where that zombie will
        // appear in the crowd.
        while (m_listWantedZombies.Count < m_iNumberOfWantedZombies)
        {
            int iWantedGraveID = Random.Range(0, m_listZombieIDs.Count);
            bool bIsWantedDifferent = true;
            foreach (WantedZombie wzZombie in m_listWantedZombies)
            {
                if (iWantedGraveID == wzZombie.GraveID)
                {
                    bIsWantedDifferent = false;
                }
            }
            if (bIsWantedDifferent)
            {
                WantedZombie wzZombie = new WantedZombie();
                wzZombie.GraveID = iWantedGraveID;
                wzZombie.isAlive = true;
                wzZombie.CurrentGrave = m_listGraves[wzZombie.GraveID];
                m_listWantedZombies.Add(wzZombie);
            }
        }

        // The preview grave is drawn at random among indices 0 to 2 until a free one is found; the
        // wanted zombie's ID is shown there for m_fTimeShowWanted with the flag true.
        foreach (WantedZombie wzZombie in m_listWantedZombies)
        {
            int iGraveID;
            do
            {
                iGraveID = Random.Range(0, 3);
            } while (!m_listGraves[iGraveID].isFree());
            m_listGraves[iGraveID].StartGrave(m_listZombieIDs[wzZombie.GraveID], m_fTimeShowWanted, true);
        }

        // Per-round kill count and score sum, filled by ZombieKilled.
        m_iZombieScoreSum = 0;
        m_iWantedZombieRoundCount = 0;
        m_iRoundCount++;

        // Index 5 is reached after the opening tutorial pages, so the popup appears just after the
        // first preview starts.
        if (!m_bDoneWantedTutorial && m_iRoundCount == 1 && m_iTutorialIndex == 5)
        {
            Invoke("FirstWanted", 0.3f);
        }
    }

    private void ShowAllZombies()
    {
        for (int i = 0; i < m_listGraves.Count; i++)
        {
            // Grave i shows ID i, so a wanted zombie with GraveID g appears in grave g, matching
            // its CurrentGrave.
            m_listGraves[i].StartGrave(m_listZombieIDs[i], m_fTimeShowZombies, false);
        }

        // The error flags are reset here, at the start of the crowd phase.
        m_bRoundError = false;
        m_bInnocentError = false;
    }

    private void ChangeLevel()
    {
        // Levels 2 to 14 use fixed values, and level 7 raises the wanted count to 3 with longer
        // times. Each later level lowers both times by 0.1 s; level 15 gives 1.9 s and 1.7 s.
        m_iLevel++;
        switch (m_iLevel)
        {
            case 2:
                m_fTimeShowWanted = 3.0f;
                m_fTimeShowZombies = 2.5f;
                m_iNumberOfWantedZombies = 1;
                break;
            case 3:
                m_fTimeShowWanted = 3.0f;
                m_fTimeShowZombies = 2.2f;
                m_iNumberOfWantedZombies = 1;
                break;
            case 4:
                m_fTimeShowWanted = 3.0f;
                m_fTimeShowZombies = 2.2f;
                m_iNumberOfWantedZombies = 2;
                break;
            case 5:
                m_fTimeShowWanted = 3.0f;
                m_fTimeShowZombies = 2.0f;
                m_iNumberOfWantedZombies = 2;
                break;
            case 6:
                m_fTimeShowWanted = 3.0f;
                m_fTimeShowZombies = 1.8f;
                m_iNumberOfWantedZombies = 2;
                break;
            case 7:
                m_fTimeShowWanted = 3.5f;
                m_fTimeShowZombies = 3.0f;
                m_iNumberOfWantedZombies = 3;
                break;
            case 8:
                m_fTimeShowWanted = 3.2f;
                m_fTimeShowZombies = 3.0f;
                m_iNumberOfWantedZombies = 3;
                break;
            case 9:
                m_fTimeShowWanted = 3.2f;
                m_fTimeShowZombies = 2.8f;
                m_iNumberOfWantedZombies = 3;
                break;
            case 10:
                m_fTimeShowWanted = 3.2f;
                m_fTimeShowZombies = 2.6f;
                m_iNumberOfWantedZombies = 3;
                break;
            case 11:
                m_fTimeShowWanted = 3.0f;
                m_fTimeShowZombies = 2.4f;
                m_iNumberOfWantedZombies = 3;
                break;
            case 12:
                m_fTimeShowWanted = 2.7f;
                m_fTimeShowZombies = 2.2f;
                m_iNumberOfWantedZombies = 3;
                break;
            case 13:
                m_fTimeShowWanted = 2.3f;
                m_fTimeShowZombies = 2.0f;
                m_iNumberOfWantedZombies = 3;
                break;
            case 14:
                m_fTimeShowWanted = 2.0f;
                m_fTimeShowZombies = 1.8f;
                m_iNumberOfWantedZombies = 3;
                break;
            default:
                m_fTimeShowWanted -= 0.1f;
                m_fTimeShowZombies -= 0.1f;
                m_iNumberOfWantedZombies = 3;
                break;
        }
    }

    public void StartGame()
    {
        MusicPlayer.Instance.audio.clip = NewMusic;
        MusicPlayer.Instance.Play();
        // The first round is announced one second after the music starts.
        Invoke("InitRound", 1.0f);
    }

    public void InitRound()
    {
        MessageText.Text = "WANTED ZOMBIES";
        MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
        // Resume restores the state saved by Pause in Start (WAITING), so the first round begins
        // on the next Update.
        Resume();
    }

    /// <summary>
    /// Called with a grave that has become free; states other than SHOWING, PLAYING and GAME_OVER
    /// ignore it.
    /// </summary>
    public void GraveFree(Grave gGrave)
    {
        switch (m_eCurrentState)
        {
            case eSTATE.SHOWING:
                // In SHOWING, the first grave to free ends the preview and starts the READY
                // countdown.
                MessageText.Text = "GET THEM!";
                MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
                m_eCurrentState = eSTATE.READY;
                m_fStateChangeTime = Time.time;

                if (!m_bDoneWantedTutorial && m_iTutorialIndex == 7)
                {
                    Invoke("FirstWave", 1);
                }
                break;

            case eSTATE.PLAYING:
            case eSTATE.GAME_OVER:
                for (int i = 0; i < m_listWantedZombies.Count; i++)
			    {
                    // Each wanted entry bound to the freed grave is removed, escaped or not; i--
                    // keeps the index right after RemoveAt.
                    if (gGrave == m_listWantedZombies[i].CurrentGrave)
                    {

                        if (m_listWantedZombies[i].isAlive)
                        {
                            // An escape counts toward the statistics only if no innocent zombie
                            // was hit this round.
                            if (!m_bInnocentError)
                            {
                                m_iWantedEscaped++;
                            }

                            // Only the first error of a round adds a full error and shows ESCAPED;
                            // later escapes call showError instead.
                            if (m_bRoundError == false)
                            {
                                if (!m_bDoneWantedTutorial && m_iTutorialIndex == 9)
                                {
                                    Invoke("ZombieEscaped", 0.1f);
                                }
                                GameObject.Find("ScoreController").SendMessage("addError", gGrave.ErrorPosition.position);
                                MessageText.Text = "ESCAPED";
                                MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
                                m_bRoundError = true;
                            }
                            else
                            {
                                GameObject.Find("ScoreController").SendMessage("showError", gGrave.ErrorPosition.position);
                            }

                        }
                        m_listWantedZombies.RemoveAt(i);
                        i--;
                    }
			    }

                // The round ends only when every grave is free.
                bool bEndRound = true;
                foreach (Grave gCurGrave in m_listGraves)
                {
                    if (!gCurGrave.isFree())
                    {
                        bEndRound = false;
                    }
                }

                if (bEndRound)
                {
                    // A round ending during GAME_OVER keeps that state, but the timestamp reset
                    // restarts its 0.7 s and 2 s timers.
                    if (m_eCurrentState != eSTATE.GAME_OVER)
                    {
                        m_eCurrentState = eSTATE.RESULT;
                    }
                    m_fStateChangeTime = Time.time;
                }
                break;
        }
    }

    /// <summary>
    /// Compares the grave where a kill happened with the graves of the wanted zombies; a kill on
    /// any other grave counts as innocent.
    /// </summary>
    public void ZombieKilled(KilledZombie kzArgs)
    {
        bool bIsCorrect = false;
        foreach (WantedZombie wzZombie in m_listWantedZombies)
        {
            if (wzZombie.CurrentGrave == kzArgs.Grave)
            {
                // Points fall by 45 per second since kzArgs.WaitTime and never go below 10. For
                // example, after 1 s the score is 100 - 45 = 55, and from 2 s on it is 10.
                ScoreArgs sArgs = new ScoreArgs(100 - Mathf.Min((int)((Time.time - kzArgs.WaitTime) * 45.0f), 90), kzArgs.Grave.PointsPosition.position);
                GameObject.Find("ScoreController").SendMessage("addScore", sArgs);

                m_iWantedZombieRoundCount++;
                m_iZombieScoreSum += sArgs.Score;
                m_iWantedKilled++;

                wzZombie.isAlive = false;
                bIsCorrect = true;
            }
        }
        if (!bIsCorrect)
        {
            m_iInnocentKilled++;
            GameObject.Find("ScoreController").SendMessage("addError", kzArgs.Grave.ErrorPosition.position);
            if (!m_bDoneWantedTutorial && m_iTutorialIndex == 9)
            {
                Invoke("WrongZombie", 0.1f);
            }
            MessageText.Text = "WRONG ZOMBIE";
            // During game over the timestamp is pushed back so "WRONG ZOMBIE" can show before the
            // GAME OVER message.
            if (m_eCurrentState == eSTATE.GAME_OVER)
            {
                m_fStateChangeTime = Time.time;
            }
            MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
            Invoke("DismissMessage", 1.7f);
            m_bRoundError = true;
            m_bInnocentError = true;
            // After an innocent hit every grave is marked Immortal, as after a completed round.
            foreach (Grave gCurGrave in m_listGraves)
            {
                gCurGrave.Immortal = true;
            }
        }
        // Stays true only if this kill hit a wanted zombie and none remain alive. With three
        // wanted zombies, the first two correct kills leave it false.
        bool bCorrect = bIsCorrect;
        foreach (WantedZombie wzZombie in m_listWantedZombies)
        {
            if (wzZombie.isAlive)
            {
                bCorrect = false;
            }
        }
        if (bCorrect)
        {
            MessageText.Text = "GOTCHA!";
            MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
            Invoke("DismissMessage", 1.7f);
            if (!m_bDoneWantedTutorial && m_iTutorialIndex == 9)
            {
                Invoke("RightZombie", 0.1f);
            }
            foreach (Grave gCurGrave in m_listGraves)
            {
                gCurGrave.Immortal = true;
            }
            // Because m_iRoundWon starts at 1 and is tested before it is incremented, ChangeLevel
            // runs on the 3rd, 6th, 9th and later wins.
            if (m_iRoundWon % 3 == 0)
            {
                ChangeLevel();
            }
            m_iRoundWon++;
        }
    }

    /// <summary>
    /// Advances the tutorial one page per press and increments the index after each case. Pages 4,
    /// 6 and 8 close the panel, and 6 and 8 resume play. Indexes 5, 7 and 9 wait for hooks in
    /// ShowWantedZombie, GraveFree and ZombieKilled. A result popup moves to 20 or 30.
    /// </summary>
    public void TutorialNext()
    {
        if (Time.time - m_fTutorialLock < TutorialLockTime) return;

        switch (m_iTutorialIndex)
        {
            case 1:
                TutorialText.Text = "In this game mode your Target will change every round.";
                break;
            case 2:
                TutorialText.Text = "As you play through it'll get harder with up to 3 Wanted Zombies.";
                break;
            case 3:
                TutorialText.Text = "Let's see how it works.";
                break;
            case 4:
                // The panel closes but play stays paused until InitRound calls Resume.
                TutorialManager.DismissImmediate();
                break;
            case 5:
                TutorialText.Text = "Just memorize it fast and prepare for what comes next.";
                break;
            case 6:
                TutorialManager.DismissImmediate();
                Resume();
                break;
            case 7:
                TutorialText.Text = "Can you catch the Wanted Zombie in the middle of the crowd?";
                break;
            case 8:
                TutorialManager.DismissImmediate();
                Resume();
                break;
            case 20:
                TutorialText.Text = "No worries though, you can make up to 3 mistakes. Let's try again!";
                break;
            case 21:
                TutorialManager.DismissImmediate();
                // Setting 8 before the increment below leaves 9, so the next round's outcome
                // triggers the result popups again.
                m_iTutorialIndex = 8;
                Resume();
                break;
            case 30:
                TutorialText.Text = "The faster you hit the Wanted Zombies more points you get! Good luck!";
                break;
            case 31:
                TutorialManager.DismissImmediate();
                // The index becomes 32, which no hook checks, so the tutorial ends here.
                Resume();
                break;
        }
        m_iTutorialIndex++;
    }

    /// <summary>
    /// Each popup opens the panel at once, starts the input lock and pauses play until a later
    /// TutorialNext resumes it.
    /// </summary>
    public void FirstWanted()
    {
        TutorialText.Text = "There is your Wanted Zombie! But calm down.. you don't have to hit it now.";
        TutorialManager.BringInImmediate("Tutorial Panel");
        m_fTutorialLock = Time.time;
        Pause();
    }

    public void FirstWave()
    {
        TutorialText.Text = "Now yes! Various zobies will show up for a while.";
        TutorialManager.BringInImmediate("Tutorial Panel");
        m_fTutorialLock = Time.time;
        Pause();
    }

    public void ZombieEscaped()
    {
        TutorialText.Text = "Oh no, seems like you just let the Wanted Zombie escape...";
        TutorialManager.BringInImmediate("Tutorial Panel");
        m_fTutorialLock = Time.time;
        // Moves to the retry pages at 20; WrongZombie does the same.
        m_iTutorialIndex = 20;
        Pause();
    }

    public void WrongZombie()
    {
        TutorialText.Text = "Whoa! Calm down, that Zombie was innocent!";
        TutorialManager.BringInImmediate("Tutorial Panel");
        m_fTutorialLock = Time.time;
        m_iTutorialIndex = 20;
        Pause();
    }

    public void RightZombie()
    {
        TutorialText.Text = "Excelent! You got the Wanted Zombie!";
        TutorialManager.BringInImmediate("Tutorial Panel");
        m_fTutorialLock = Time.time;
        // Moves to the closing pages at 30.
        m_iTutorialIndex = 30;
        Pause();
    }

    public void DismissMessage()
    {
        MessageManager.Dismiss(UIPanelManager.MENU_DIRECTION.Auto);
    }

    public void Pause()
    {
        // The saved state is kept when Pause is called while already paused, so Resume still
        // returns to the real state.
        if (m_eCurrentState != eSTATE.PAUSED)
            m_eLastState = m_eCurrentState;
        m_eCurrentState = eSTATE.PAUSED;
        foreach (Grave gGrave in m_listGraves)
        {
            // Graves are paused every time, even when already paused.
            gGrave.Pause();
        }
    }

    void OnApplicationPause()
    {
        // Only active round states react; PAUSED, GAME_OVER and SCORE are left as they are.
        if (m_eCurrentState == eSTATE.WAITING ||
           m_eCurrentState == eSTATE.SHOWING ||
           m_eCurrentState == eSTATE.READY ||
           m_eCurrentState == eSTATE.PLAYING ||
           m_eCurrentState == eSTATE.RESULT)
        {
            GameObject.Find("Panel Manager").GetComponent<UIPanelManager>().BringInImmediate("Pause Panel", UIPanelManager.MENU_DIRECTION.Forwards);
            // The ad banner is recreated 10 seconds later.
            Invoke("RecreateBanner", 10.0f);
            Pause();
        }
    }

    public void RecreateBanner()
    {
        AdMobAndroid.destroyBanner();
        AdMobAndroid.init("ADMOB_PUBLISHER_ID");
        // The x position is half the screen width minus 160 scaled by screen density.
        AdMobAndroid.createBanner(AdMobAndroidAd.BANNER, Screen.width / 2 - 160 * AdMobAndroid.getScreenDensity(), 0);
    }

    public void Resume()
    {
        // Resume always resumes the graves, even if the controller was not paused.
        if (m_eCurrentState == eSTATE.PAUSED)
            m_eCurrentState = m_eLastState;
        foreach (Grave gGrave in m_listGraves)
        {
            gGrave.Resume();
        }
    }

    /// <summary>
    /// The saved state is not changed, so the end-of-game statistics are written once and Update
    /// then runs the GAME_OVER timers.
    /// </summary>
    public void GameOver()
    {
        m_eCurrentState = eSTATE.GAME_OVER;
        RoundReached.Text = "" + m_iRoundCount;
        WantedCaught.Text = "" + m_iWantedKilled;
        WantedEscaped.Text = "" + m_iWantedEscaped;
        InnocentZombies.Text = "" + m_iInnocentKilled;
        foreach (Grave gGrave in m_listGraves)
        {
            gGrave.GameOver();
        }
    }

    public void Restart()
    {
        // Resets the same values as Start, leaving tutorial progress unchanged. WAITING makes the
        // next Update start a new round; the lists are cleared by ShowWantedZombie.
        m_eCurrentState = eSTATE.WAITING;
        m_iLevel = 1;
        m_iRoundWon = 1;

        m_iRoundCount = 0;
        m_iWantedKilled = 0;
        m_iWantedEscaped = 0;
        m_iInnocentKilled = 0;

        m_fTimeShowWanted = 3;
        m_fTimeShowZombies = 3;
        m_iNumberOfWantedZombies = 1;
        m_fStateChangeTime = Time.time;

        GameObject.Find("ScoreController").SendMessage("Restart");
        foreach (Grave gGrave in m_listGraves)
        {
            gGrave.Restart();
        }

        MusicPlayer.Instance.Stop();
        MusicPlayer.Instance.Play();

        MessageText.Text = "WANTED ZOMBIES";
        MessageManager.BringIn("Message Panel", UIPanelManager.MENU_DIRECTION.Forwards);
    }

    public void ShowScore()
    {
        // SCORE has no case in Update, so the mode stays idle with every grave paused.
        m_eCurrentState = eSTATE.SCORE;
        foreach (Grave gGrave in m_listGraves)
        {
            gGrave.Pause();
        }
    }
}

/// <summary>
/// Holds one wanted zombie for the current round: its grave index (into m_listGraves and
/// m_listZombieIDs), that grave, and whether it has been killed. The properties read and write
/// their fields with no checks.
/// </summary>
public class WantedZombie
{
    private int m_iGraveID;
    private Grave m_gGrave;
    private bool m_bAlive;

    public bool isAlive
    {
        get { return m_bAlive; }
        set { m_bAlive = value; }
    }

    public Grave CurrentGrave
    {
        get { return m_gGrave; }
        set { m_gGrave = value; }
    }

    public int GraveID
    {
        get { return m_iGraveID; }
        set { m_iGraveID = value; }
    }
}
