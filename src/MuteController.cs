using UnityEngine;

/// <summary>
/// Polls the saved flag every frame so a toggle in the menu takes effect without any message being
/// sent.
/// </summary>
public class MuteController : MonoBehaviour {

    // Update is called once per frame
    public void Update () {

        if (PlayerPrefs.GetInt("Sound Mute") == 1)
        {
            audio.mute = true;
        }
        else
        {
            audio.mute = false;
        }
    }
}
