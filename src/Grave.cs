/*
 * Runs a small state machine for the one zombie that a grave shows. StartGrave picks a sprite,
 * shows it, raises Zombie 5 units and plays a voice clip; FinishEnter then switches the grave to
 * STAY with a looping bob. Update sinks the zombie back once its stay outlasts m_fZombieWait.
 * KillZombie reports the kill to the "GraveController" object, plays the hit and POW effects and
 * sinks the zombie. Both the timeout and the kill end in FinishBack, which frees the grave and
 * sends GraveFree to the same controller. Pause and Resume store and restore the state around a
 * pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grave : MonoBehaviour {
	
	public enum eGRAVE_STATE{
		FREE = 0,
		ENTER,
		STAY,
		BACK,
		DEAD,
		PAUSED
	}
    /// <summary>
    /// Selects which voice list StartGrave plays from; it is set from sprite indices, not from the
    /// zombie type.
    /// </summary>
    public enum eZOMBIE_SPRITE
    {
        DEFAULT=0,
        COWBOY,
        COP,
        PIRATE,
        NINJA,
        BEETHOVEN,
        EISNTEN,
        MARILYN,
        HITLER
    }

	eGRAVE_STATE m_eCurrentState;
	eGRAVE_STATE m_eLastState;
	/// <summary>
	/// Holds the Time.time at which the stay began, pushed forward on each paused frame so that
	/// pauses don't count toward the timeout.
	/// </summary>
	float m_fWaitTime;
	/// <summary>
	/// Seconds a zombie stays up before sinking back; zero or less means it stays until killed.
	/// </summary>
	float m_fZombieWait;
	
	Utils.eZOMBIE_TYPE m_eZombieType;
	PackedSprite m_psCurrentSprite;
	
	
	
	bool m_bIsGameOver = false;
	bool m_bImmortal = false;
	bool m_bFastKill = false;
	bool m_bWasAlive = true;
	
	public Transform ErrorPosition;
	public Transform PointsPosition;
	public Transform POWPosition;
	
	public GameObject POWPrefab;

    eZOMBIE_SPRITE m_eZombie_Sprite;

	int iRand;

	#region Properties
	public bool isFree(){
		return (m_eCurrentState == eGRAVE_STATE.FREE);
	}
	
	public bool isEntering(){
		return (m_eCurrentState == eGRAVE_STATE.ENTER);
	}
	
	public bool isLeaving(){
		return (m_eCurrentState == eGRAVE_STATE.BACK);
	}
	
	public bool wasAlive(){
		return m_bWasAlive;
	}
	
	public int NumberOfZombies{
		// The +1 counts OsamaSprite, which StartGrave(int, ...) puts at index 0 ahead of the five
		// lists, so valid indices run from 0 to NumberOfZombies - 1.
		get { return (ListEasyZombies.Count + ListMediumZombies.Count + ListHardZombies.Count + ListBonusZombies.Count + ListSpecialZombies.Count + 1); }
	}	
	
	public bool Immortal{
		get { return m_bImmortal; }
		set { m_bImmortal = value; }
	}
	
	public bool FastKill{
		get { return m_bFastKill; }
		set { m_bFastKill = value; }
	}
	
	public Utils.eZOMBIE_TYPE ZombieType{
		get { return m_eZombieType; }
	}
	
	#endregion
	
	void Awake(){
		m_bFastKill = false;
	}
	
	// Use this for initialization
	void Start () {
		m_eCurrentState = eGRAVE_STATE.FREE;
		m_bIsGameOver = false;
		m_bImmortal = false;
		m_bWasAlive = true;
		RestartZombieSprites();

        Instantiate(POWPrefab, new Vector3(0, 0, -100), Quaternion.identity);

        m_eZombie_Sprite = eZOMBIE_SPRITE.DEFAULT;
    }
	
	
	// Update is called once per frame
	void Update () {
		
		switch(m_eCurrentState){
		case eGRAVE_STATE.FREE:
			break;
			
		case eGRAVE_STATE.ENTER:
			// Restarting the clock on every entering frame makes the timeout count from the end of
			// the rise; FinishEnter also sets it.
			m_fWaitTime = Time.time;
			break;
			
		case eGRAVE_STATE.STAY:
			// Example: m_fWaitTime 10 and m_fZombieWait 3 send the zombie back on the first frame
			// after Time.time 13; a 2 s pause in between moves this to 15.
			if(m_fZombieWait > 0 && (Time.time - m_fWaitTime > m_fZombieWait)){
				SendZombieBackToGrave();
			}
			break;
			
		case eGRAVE_STATE.BACK:
			break;
			
		case eGRAVE_STATE.DEAD:
			
			break;
			
		case eGRAVE_STATE.PAUSED:
			// Shifts the start time by the frame's length, which freezes the elapsed stay.
			m_fWaitTime += Time.deltaTime;
			break;
		}
	}
	#region Public Methods
	
	public void StartOsama(float fWaitTime){
		StartGrave(Utils.eZOMBIE_TYPE.OSAMA,fWaitTime);
	}
	
	/// <summary>
	/// Immortality is set before the shared path runs, and FinishBack clears it once the zombie is
	/// back down.
	/// </summary>
	public void StartGrave(int iZombie, float fWaitTime, bool bImmortal){
		
		m_bImmortal = bImmortal;
		
		StartGrave(iZombie,fWaitTime);
	}
	
	/// <summary>
	/// Indexes a combined list: 0 is OsamaSprite, followed by the easy, medium, hard, bonus and
	/// special sprites in order, and an index past the end throws. This overload does not assign
	/// m_eZombieType, so ZombieType and any kill report keep the value from the last typed start.
	/// </summary>
	public void StartGrave(int iZombie, float fWaitTime){
		
		m_bWasAlive = true;
        m_eZombie_Sprite = eZOMBIE_SPRITE.DEFAULT;

		m_eCurrentState = eGRAVE_STATE.ENTER;
		m_fZombieWait = fWaitTime;
		RestartZombieSprites();
		
		List<PackedSprite> ListSprites = new List<PackedSprite>();
		
		ListSprites.Add(OsamaSprite);
		ListSprites.AddRange(ListEasyZombies);
		ListSprites.AddRange(ListMediumZombies);
		ListSprites.AddRange(ListHardZombies);
		ListSprites.AddRange(ListBonusZombies);
		ListSprites.AddRange(ListSpecialZombies);
		
		m_psCurrentSprite = ListSprites[iZombie];
		m_psCurrentSprite.Hide(false);
		
		// Raises Zombie 5 units over 0.3 s; iTween then calls FinishEnter on this grave.
		iTween.MoveBy(Zombie.gameObject,iTween.Hash("y",5,"time",0.3f,"easeType",iTween.EaseType.easeOutSine,"onComplete","FinishEnter","onCompleteTarget",gameObject));

        // These indices are offset by one from the typed overload's list indices because slot 0 is
        // OsamaSprite; for example, easy sprite 1 is index 2 here.
        if (iZombie == 2) { m_eZombie_Sprite = eZOMBIE_SPRITE.COWBOY; }
        if (iZombie == 3) { m_eZombie_Sprite = eZOMBIE_SPRITE.COP; }
        if (iZombie == 6) { m_eZombie_Sprite = eZOMBIE_SPRITE.PIRATE; }
        if (iZombie == 7) { m_eZombie_Sprite = eZOMBIE_SPRITE.NINJA; }
        if (iZombie == 15) { m_eZombie_Sprite = eZOMBIE_SPRITE.HITLER; }

        if (iZombie == 18) { m_eZombie_Sprite = eZOMBIE_SPRITE.EISNTEN; }

        switch (m_eZombie_Sprite)
        {
            case eZOMBIE_SPRITE.DEFAULT:
                // Integer Random.Range excludes the upper bound, so any clip in the list can play;
                // an empty list makes index 0 throw.
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListGeneralSound[Random.Range(0, ListGeneralSound.Count)]);
                break;

            case eZOMBIE_SPRITE.COP:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListCopSound[Random.Range(0, ListCopSound.Count)]);
                break;

            case eZOMBIE_SPRITE.PIRATE:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListPirateSound[Random.Range(0, ListPirateSound.Count)]);
                break;

            case eZOMBIE_SPRITE.NINJA:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListNinjaSound[Random.Range(0, ListNinjaSound.Count)]);
                break;

            case eZOMBIE_SPRITE.HITLER:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListHitlerSound[Random.Range(0, ListHitlerSound.Count)]);
                break;

            case eZOMBIE_SPRITE.COWBOY:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListCowboySound[Random.Range(0, ListCowboySound.Count)]);
                break;

            case eZOMBIE_SPRITE.EISNTEN:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListEinsteinSound[Random.Range(0, ListEinsteinSound.Count)]);
                break;

            case eZOMBIE_SPRITE.MARILYN:
                // Melody clips are picked by fixed index, so this list needs at least two entries.
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListMelodySound[1]);
                break;

            case eZOMBIE_SPRITE.BEETHOVEN:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListMelodySound[0]);
                break;
        }
        
	}
	
	/// <summary>
	/// Picks a random sprite from the list for the type. Only easy, bonus and special indices get
	/// their own voice; every other choice plays the general clips.
	/// </summary>
	public void StartGrave(Utils.eZOMBIE_TYPE eZombieType,float fWaitTime){
		
		m_bWasAlive = true;
        m_eZombie_Sprite = eZOMBIE_SPRITE.DEFAULT;

		m_eZombieType = eZombieType;
		m_eCurrentState = eGRAVE_STATE.ENTER;
		m_fZombieWait = fWaitTime;
		RestartZombieSprites();
		
		switch(m_eZombieType){
			case Utils.eZOMBIE_TYPE.OSAMA:
				m_psCurrentSprite = OsamaSprite;
				break;
			// Types not listed fall through to the easy list.
			default:
			case Utils.eZOMBIE_TYPE.EASY:
				iRand = Random.Range(0,ListEasyZombies.Count);
				m_psCurrentSprite = ListEasyZombies[iRand];
                if (iRand == 1) { m_eZombie_Sprite = eZOMBIE_SPRITE.COWBOY; }
                if (iRand == 2) { m_eZombie_Sprite = eZOMBIE_SPRITE.COP; }
                if (iRand == 5) { m_eZombie_Sprite = eZOMBIE_SPRITE.PIRATE; }
                if (iRand == 6) { m_eZombie_Sprite = eZOMBIE_SPRITE.NINJA; }

				break;
			case Utils.eZOMBIE_TYPE.MEDIUM:
				iRand = Random.Range(0,ListMediumZombies.Count);
				m_psCurrentSprite = ListMediumZombies[iRand];
				break;
			case Utils.eZOMBIE_TYPE.HARD:
				iRand = Random.Range(0,ListHardZombies.Count);
				m_psCurrentSprite = ListHardZombies[iRand];
				break;
			case Utils.eZOMBIE_TYPE.BONUS:
				iRand = Random.Range(0,ListBonusZombies.Count);
				m_psCurrentSprite = ListBonusZombies[iRand];
                if (iRand == 0) { m_eZombie_Sprite = eZOMBIE_SPRITE.HITLER; }

				break;
			case Utils.eZOMBIE_TYPE.SPECIAL:
				iRand = Random.Range(0,ListSpecialZombies.Count);
				m_psCurrentSprite = ListSpecialZombies[iRand];

                if (iRand == 0) { m_eZombie_Sprite = eZOMBIE_SPRITE.BEETHOVEN; }
                if (iRand == 1) { m_eZombie_Sprite = eZOMBIE_SPRITE.EISNTEN; }
                if (iRand == 2) { m_eZombie_Sprite = eZOMBIE_SPRITE.MARILYN; }
				
                break;
		}
		m_psCurrentSprite.Hide(false);
		
		iTween.MoveBy(Zombie.gameObject,iTween.Hash("y",5,"time",0.3f,"easeType",iTween.EaseType.easeOutSine,"onComplete","FinishEnter","onCompleteTarget",gameObject));

        switch (m_eZombie_Sprite)
        {
            case eZOMBIE_SPRITE.DEFAULT:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListGeneralSound[Random.Range(0, ListGeneralSound.Count)]);
                break;

            case eZOMBIE_SPRITE.COP:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListCopSound[Random.Range(0, ListCopSound.Count)]);
                break;

            case eZOMBIE_SPRITE.PIRATE:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListPirateSound[Random.Range(0, ListPirateSound.Count)]);
                break;

            case eZOMBIE_SPRITE.NINJA:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListNinjaSound[Random.Range(0, ListNinjaSound.Count)]);
                break;

            case eZOMBIE_SPRITE.HITLER:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListHitlerSound[Random.Range(0, ListHitlerSound.Count)]);
                break;

            case eZOMBIE_SPRITE.COWBOY:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListCowboySound[Random.Range(0, ListCowboySound.Count)]);
                break;

            case eZOMBIE_SPRITE.EISNTEN:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListEinsteinSound[Random.Range(0, ListEinsteinSound.Count)]);
                break;

            case eZOMBIE_SPRITE.MARILYN:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListMelodySound[1]);
                break;

            case eZOMBIE_SPRITE.BEETHOVEN:
                GameObject.Find("Sound Effects").audio.PlayOneShot(ListMelodySound[0]);
                break;
        }		
	}
	
	public void SendZombieBackToGrave(){		
		// Stops tweens on the grave and, with true, on its children before the return move starts.
		iTween.Stop(this.gameObject,true);
		
		m_eCurrentState = eGRAVE_STATE.BACK;
		// Moves Zombie back to the grave's position in 0.3 s, ending in FinishBack.
		iTween.MoveTo(Zombie.gameObject,iTween.Hash("position",this.transform,"time",0.3f,"easeType",iTween.EaseType.easeOutSine,"onComplete","FinishBack","onCompleteTarget",gameObject));
	}
	#endregion
	
	#region Private Methods
	
	/// <summary>
	/// Hiding every sprite and resetting each animation to Normal leaves only the newly chosen
	/// sprite visible and clears an earlier Dead animation.
	/// </summary>
	void RestartZombieSprites(){
		OsamaSprite.Hide(true); 
		OsamaSprite.PlayAnim("Normal");
		
		foreach(PackedSprite p in ListEasyZombies){ p.Hide(true); p.PlayAnim("Normal"); }
		foreach(PackedSprite p in ListMediumZombies){ p.Hide(true); p.PlayAnim("Normal"); }
		foreach(PackedSprite p in ListHardZombies){ p.Hide(true); p.PlayAnim("Normal"); }
		foreach(PackedSprite p in ListBonusZombies){ p.Hide(true); p.PlayAnim("Normal"); }
		foreach(PackedSprite p in ListSpecialZombies){ p.Hide(true); p.PlayAnim("Normal"); }

	}
	
	/// <summary>
	/// Called by iTween when the rise ends. The rising tween is stopped first, then a ping-pong bob
	/// starts with a random height of 0.05 to 0.2 and a random speed of 0.1 to 1, and the stay
	/// timer starts.
	/// </summary>
	public void FinishEnter(){
		m_eCurrentState = eGRAVE_STATE.STAY;
		
		iTween.Stop(Zombie.gameObject,true);
		
		iTween.MoveBy(Zombie.gameObject,iTween.Hash("y",Random.Range(0.05f,0.2f),"speed",Random.Range(0.1f,1f),"easeType",iTween.EaseType.easeInOutQuad,"loopType",iTween.LoopType.pingPong));
		m_fWaitTime = Time.time;
	}
	
	/// <summary>
	/// Reached by name from iTween after either a timeout or a kill. It frees the grave, drops
	/// immortality and informs GraveController through SendMessage.
	/// </summary>
	void FinishBack(){		
		m_eCurrentState = eGRAVE_STATE.FREE;
		m_bImmortal = false;
		iTween.Stop(Zombie.gameObject,true);
		
		GameObject.Find("GraveController").SendMessage("GraveFree", this);
	}
	#endregion
	
	/// <summary>
	/// Kills only a zombie that is entering, staying or sinking back, and only while the game runs
	/// and the zombie is not immortal; the DEAD state blocks a second kill.
	/// </summary>
	public void KillZombie(){

		if(!m_bIsGameOver && m_eCurrentState != eGRAVE_STATE.DEAD && m_eCurrentState != eGRAVE_STATE.FREE && m_eCurrentState != eGRAVE_STATE.PAUSED && !m_bImmortal){
			
			// The kill is reported before the state changes, and the report carries the stay start
			// time m_fWaitTime.
			GameObject.Find("GraveController").SendMessage("ZombieKilled", new KilledZombie(this,m_eZombieType,m_fWaitTime));
			m_eCurrentState = eGRAVE_STATE.DEAD;
			m_bWasAlive = false;
			iTween.Stop(Zombie.gameObject,true);
			
			// Without FastKill the zombie sinks at speed 4, so the duration grows with its height;
			// FastKill uses a fixed 0.3 s.
			if(!m_bFastKill){
				iTween.MoveTo(Zombie.gameObject,iTween.Hash("position",this.transform,"speed",4f,"easeType",iTween.EaseType.easeOutSine,"onComplete","FinishBack","onCompleteTarget",gameObject));
			}
			else{
				iTween.MoveTo(Zombie.gameObject,iTween.Hash("position",this.transform,"time",0.3f,"easeType",iTween.EaseType.easeOutSine,"onComplete","FinishBack","onCompleteTarget",gameObject));
			}
			GameObject.Find("Sound Effects").audio.PlayOneShot(HitSound);
			// The POW effect spawns at POWPosition with a random rotation around Z.
			Instantiate(POWPrefab,POWPosition.position,Quaternion.Euler(0,0,Random.Range(0f,360f)));
			m_psCurrentSprite.PlayAnim("Dead");
		}
		
	}
	
	/// <summary>
	/// Storing the last state lets Resume return to it; a second pause keeps the stored state, and
	/// a resume while not paused changes nothing.
	/// </summary>
	public void Pause(){
		// Zombie's tweens freeze as well, and Update's PAUSED branch keeps the stay timer from
		// advancing.
		iTween.Pause(Zombie.gameObject);
		if(m_eCurrentState != eGRAVE_STATE.PAUSED)
			m_eLastState = m_eCurrentState;
		m_eCurrentState = eGRAVE_STATE.PAUSED;
	}
	
	public void Resume(){
		iTween.Resume(Zombie.gameObject);
		if(m_eCurrentState == eGRAVE_STATE.PAUSED)
			m_eCurrentState = m_eLastState;
	}
	
	/// <summary>
	/// Blocks kills only; timeouts still send zombies back.
	/// </summary>
	public void GameOver(){
		m_bIsGameOver = true;
	}
	
	/// <summary>
	/// Snaps Zombie to the grave and stops its tweens without reaching FinishBack, so no GraveFree
	/// message is sent; immortality and sprite visibility are left as they are.
	/// </summary>
	public void Restart(){
		Zombie.transform.position = transform.position;
		m_eCurrentState = eGRAVE_STATE.FREE;
		m_bIsGameOver = false;
		iTween.Stop(Zombie.gameObject,true);

        m_eZombie_Sprite = eZOMBIE_SPRITE.DEFAULT;
	}
	//-----------------------------------
	// 		EDITOR METHODS
	//-----------------------------------
	public void OnDrawGizmos() {
		// Draws the spawn icon at the grave in the scene view.
		Gizmos.DrawIcon(transform.position,"spawn.png");
	}
	
	// OBJECS
	public UIButton Zombie;
	public PackedSprite OsamaSprite;
	public List<PackedSprite> ListEasyZombies;
	public List<PackedSprite> ListMediumZombies;
	public List<PackedSprite> ListHardZombies;
	public List<PackedSprite> ListBonusZombies;
	public List<PackedSprite> ListSpecialZombies;
	
	// SOUNDS
	public AudioClip HitSound;
    public List<AudioClip> ListCopSound;
    public List<AudioClip> ListCowboySound;
    public List<AudioClip> ListEinsteinSound;
    public List<AudioClip> ListGeneralSound;
    public List<AudioClip> ListHitlerSound;
    public List<AudioClip> ListNinjaSound;
    public List<AudioClip> ListPirateSound;
    public List<AudioClip> ListMelodySound;
}
