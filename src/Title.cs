/*
 * Moves the object along Path at Speed in a linear loop while a looping 30 s punch rotation runs
 * alongside. Update pauses and resumes these tweens around x = -20, and the path is drawn as an
 * editor gizmo.
 */
using UnityEngine;

public class Title : MonoBehaviour {

	public Transform[] Path;
	public float Speed = 1;
	
	public bool m_bPaused = false;
	
	public void Start(){
		iTween.MoveTo(gameObject,iTween.Hash("name","title1","path",Path,"speed",Speed,"looptype",iTween.LoopType.loop,"easetype",iTween.EaseType.linear));
		iTween.PunchRotation(gameObject,iTween.Hash("name","title2","amount",new Vector3(1f,1f,3f),"time",30f,"looptype",iTween.LoopType.loop));
	}
	
	public void Update(){
		if(transform.position.x < -20 && !m_bPaused){
			m_bPaused = true;
			iTween.Pause(gameObject);
		}
		else if(m_bPaused){
			m_bPaused = false;
			iTween.Resume(gameObject);
		}
	}
	
	public void OnDrawGizmos(){
		iTween.DrawPath(Path);
	}
}
