/*
 * Animates a crow through chained Invoke calls. It flies from Point1 to Point2, perches for 4 to
 * 10 seconds, then flies to Point3, and repeats every 15 to 45 seconds. Update freezes its tween
 * while it is left of x = -20.
 */
using UnityEngine;

public class Crow : MonoBehaviour {
	
	public bool m_bPaused;
	
	public Transform Point1;
	public Transform Point2;
	public Transform Point3;
	
	public PackedSprite Sprite;
	
	public void Start () {
		Invoke("StartAnim", 10.0f);
	}
	
	public void Update () {
		// The tween stops while the crow is left of x = -20 and resumes once it is outside that
		// zone again.
		if (transform.position.x < -20 && !m_bPaused) {
			m_bPaused = true;
			iTween.Pause(gameObject);
		}
		else if (m_bPaused && transform.position.x >= -20) {
			m_bPaused = false;
			iTween.Resume(gameObject);
		}
	}
	
	public void StartAnim () {
		// A cycle only starts while the crow is right of x = -20; otherwise it retries every 3
		// seconds.
		if (transform.position.x > -20.0f) {
			transform.position = Point1.position;
			
			Sprite.PlayAnim(0);
			Invoke("ChangeAnim1", 0.75f);
			
			iTween.MoveTo(gameObject, iTween.Hash("position", Point2, "time", 1.4f, "easetype", iTween.EaseType.easeOutQuad));
			
			Invoke("EndAnim", Random.Range(4.0f, 10.0f));
		}
		else {
			Invoke("StartAnim", 3.0f);
		}
	}
	
	public void ChangeAnim1 () {
		Sprite.PlayAnim(1);
	}
	
	public void ChangeAnim0 () {
		Sprite.PlayAnim(0);
	}
	
	public void EndAnim () {
		// When the crow is in the paused zone it is put back at Point1 without flying off, and the
		// next cycle is still scheduled.
		if (transform.position.x > -20.0f) {
			Sprite.PlayAnim(2);
			
			iTween.MoveTo(gameObject, iTween.Hash("position", Point3, "time", 1.2f, "easetype", iTween.EaseType.linear));
			Invoke("ChangeAnim0", 0.625f);
			Invoke("StartAnim", Random.Range(15.0f, 45.0f));
		}
		else {
			transform.position = Point1.position;
			
			Invoke("StartAnim", Random.Range(15.0f, 45.0f));
		}
	}
}
