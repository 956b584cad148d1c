/*
 * Sets the attached camera to a fixed 3:2 aspect ratio on Awake.
 */
using UnityEngine;

public class AspectUtility : MonoBehaviour {
	
	private void Awake () {
		camera.aspect = 1.5f;
	}
	
}
