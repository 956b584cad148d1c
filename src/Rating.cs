/*
 * Opens the store listing for AppID by passing a market URI to Application.OpenURL.
 */
using UnityEngine;

public class Rating : MonoBehaviour {

    public string AppID;

	void OpenRateForm () {

        Application.OpenURL("market://details?id=" + AppID);
	}
}
