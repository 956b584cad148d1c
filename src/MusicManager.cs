/*
 * Awake swaps the persistent MusicPlayer's clip to NewMusic and starts it. Start sets the toggle
 * buttons from the saved mute preferences and shows the four best scores. The toggle handlers
 * write each button's state back to preferences; only music muting is applied here.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    public AudioClip NewMusic;
    public UIStateToggleBtn ToggleSoundBtn;
    public UIStateToggleBtn ToggleMusicBtn;

    public SpriteText BestEndless;
    public SpriteText BestTimed;
    public SpriteText BestWanted;
    public SpriteText BestMemory;

    public void Awake()
    {
        MusicPlayer.Instance.audio.clip = NewMusic;
        MusicPlayer.Instance.Play();
    }
    
	// Use this for initialization
    public void Start()
    {
        // GetInt returns 0 for a missing key, so a first run starts unmuted.
        if (PlayerPrefs.GetInt("Music Mute") == 1)
        {
            ToggleMusicBtn.SetToggleState(1);
            MusicPlayer.Instance.audio.mute = true;
        }
        // Sound muting is only reflected on the button here; MuteController reads the same key
        // every frame.
        if (PlayerPrefs.GetInt("Sound Mute") == 1)
        {
            ToggleSoundBtn.SetToggleState(1);
        }

        BestEndless.Text = "Best: " + PlayerPrefs.GetInt("Best Score Endless", 0);
        BestTimed.Text = "Best: " + PlayerPrefs.GetInt("Best Score Timed", 0);
        BestWanted.Text = "Best: " + PlayerPrefs.GetInt("Best Score Wanted", 0);
        BestMemory.Text = "Best: " + PlayerPrefs.GetInt("Best Score Memory", 0);
        
    }

    public void ToggleSound()
    {
        // StateNum 1 means muted, matching the state that Start sets.
        if (ToggleSoundBtn.StateNum == 1)
        {
            PlayerPrefs.SetInt("Sound Mute", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Sound Mute", 0);
        }
    }

    public void ToggleMusic()
    {
        if (ToggleMusicBtn.StateNum == 1)
        {
            PlayerPrefs.SetInt("Music Mute", 1);
            MusicPlayer.Instance.audio.mute = true;
        }
        else
        {
            PlayerPrefs.SetInt("Music Mute", 0);
            MusicPlayer.Instance.audio.mute = false;
        }
    }
}
