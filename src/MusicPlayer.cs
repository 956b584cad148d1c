/*
 * Gives a single looping music player that survives scene loads. Instance creates one on demand,
 * and AddComponent runs Awake immediately, so a created player is registered and persistent before
 * the getter names it.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
class MusicPlayer : MonoBehaviour {
    static MusicPlayer instance;
    public static MusicPlayer Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject();
                instance = go.AddComponent<MusicPlayer>();
                go.audio.playOnAwake = false;
                go.name = "Music Player";
            }
            return instance;
        }
    }
       

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        audio.loop = true;
        audio.Play();
    }

    public void Play(){
        audio.Play();
    }

    public void Stop()
    {
        audio.Stop();
    }

}
