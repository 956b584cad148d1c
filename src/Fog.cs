/*
 * Scrolls the fog linearly toward EndingX at Speed; when each move ends, RestartMove snaps it back
 * to StartingX and starts the same tween, so the loop never ends.
 */
using UnityEngine;

public class Fog : MonoBehaviour {
	public float Speed = 1.0f;
	
	public float StartingX = -30.0f;
	public float EndingX = 30.0f;
	
	public bool m_bPaused;
	
	public void Start () {
		iTween.MoveTo(gameObject, iTween.Hash("x", EndingX, "speed", Speed, "oncomplete", "RestartMove", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
	}
	
	public void RestartMove () {
		// Only x is reset; y and z keep their current values.
		transform.position = new Vector3(StartingX, transform.position.y, transform.position.z);
		iTween.MoveTo(gameObject, iTween.Hash("x", EndingX, "speed", Speed, "oncomplete", "RestartMove", "oncompletetarget", gameObject, "easetype", iTween.EaseType.linear));
	}
	
	public void Update () {
		if (transform.position.x < -20 && !m_bPaused) {
			m_bPaused = true;
			iTween.Pause(gameObject);
		}
		else if (m_bPaused) {
			m_bPaused = false;
			iTween.Resume(gameObject);
		}
	}
}
