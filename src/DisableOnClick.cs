/*
 * Button handlers that disable the UIBtnChangePanel on this object for 0.4 seconds to block
 * repeated taps, until enableButton restores the NORMAL state. Four of the five also send Pause,
 * Restart or Resume to the GraveController object.
 */
using UnityEngine;

public class DisableOnClick : MonoBehaviour {
	public void disableButton () {
		((UIBtnChangePanel)GetComponent("UIBtnChangePanel")).SetControlState(UIButton.CONTROL_STATE.DISABLED);
		Invoke("enableButton", 0.4f);
	}
	
	public void disablePauseButton () {
		((UIBtnChangePanel)GetComponent("UIBtnChangePanel")).SetControlState(UIButton.CONTROL_STATE.DISABLED);
		// SendMessage calls the named method on the components of the found object;
		// GameObject.Find returns null when no object has that name.
		GameObject.Find("GraveController").SendMessage("Pause");
		Invoke("enableButton", 0.4f);
	}
	
	public void disableRestartButton () {
		((UIBtnChangePanel)GetComponent("UIBtnChangePanel")).SetControlState(UIButton.CONTROL_STATE.DISABLED);
		GameObject.Find("GraveController").SendMessage("Restart");
		Invoke("enableButton", 0.4f);
	}
	
	public void disableResumeButton () {
		((UIBtnChangePanel)GetComponent("UIBtnChangePanel")).SetControlState(UIButton.CONTROL_STATE.DISABLED);
		GameObject.Find("GraveController").SendMessage("Resume");
		Invoke("enableButton", 0.4f);
	}
	
	public void disablePlayAgainButton () {
		((UIBtnChangePanel)GetComponent("UIBtnChangePanel")).SetControlState(UIButton.CONTROL_STATE.DISABLED);
		GameObject.Find("GraveController").SendMessage("Restart");
		Invoke("enableButton", 0.4f);
	}
	
	public void enableButton () {
		((UIBtnChangePanel)GetComponent("UIBtnChangePanel")).SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
}
