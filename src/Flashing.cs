/*
 * Keeps the start button disabled for LoadTime seconds. Then it enables the button, sets this
 * object's SpriteText to TextAfterLoading, and starts an endless ping-pong fade to alpha 0 over 1
 * second.
 */
using UnityEngine;

public class Flashing : MonoBehaviour {
	public UIBtnChangePanel StartGameButton;
	
	public float LoadTime = 3.0f;
	
	public string TextAfterLoading = "Touch to Start";
	
	public void Start () {
		StartGameButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		Invoke("FinishLoading", LoadTime);
	}
	
	public void FinishLoading () {
		StartGameButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		((SpriteText)GetComponent("SpriteText")).Text = TextAfterLoading;
		
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.0f, "time", 1.0f, "looptype", iTween.LoopType.pingPong));
	}
}
