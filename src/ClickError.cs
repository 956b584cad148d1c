/*
 * Punch-scales its object for one second, then iTween's completion callback destroys the object.
 */
using UnityEngine;

public class ClickError:MonoBehaviour{
	
	public void Start(){
		iTween.PunchScale(this.gameObject,iTween.Hash("amount",new Vector3(1.5f,1.5f,1.5f),"time",1f,"onComplete","FinishError","onCompleteTarget",gameObject));
	}
	
	public void FinishError(){
		Destroy(this.gameObject);
	}
}
