/*
 * Writes 0 to each of the four per-mode tutorial preference keys.
 */
using UnityEngine;

public class ResetTutorials : MonoBehaviour {

	void ResetTutorialControllers () {
        PlayerPrefs.SetInt("Endless Tutorial",0);
        PlayerPrefs.SetInt("Timed Tutorial", 0);
        PlayerPrefs.SetInt("Wanted Tutorial", 0);
        PlayerPrefs.SetInt("Memory Tutorial", 0);
	}
}
