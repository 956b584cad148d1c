// Stand-ins for the EZ GUI classes that the game's scripts use: nothing is drawn; each keeps its
// state (text, panel shown, control state, toggle state, animation, hidden) for the host to print.
using UnityEngine;

public class UIPanelManager : MonoBehaviour {

	public enum MENU_DIRECTION {
		Auto,
		Forwards,
		Backwards
	}

	string m_sPanel;

	// The name of the panel shown, or null after a dismiss.
	public string CurrentPanel {
		get { return m_sPanel; }
	}

	public void BringIn(string sPanel, MENU_DIRECTION eDirection) {
		m_sPanel = sPanel;
	}

	public void BringInImmediate(string sPanel) {
		m_sPanel = sPanel;
	}

	public void BringInImmediate(string sPanel, MENU_DIRECTION eDirection) {
		m_sPanel = sPanel;
	}

	public void Dismiss(MENU_DIRECTION eDirection) {
		m_sPanel = null;
	}

	public void DismissImmediate() {
		m_sPanel = null;
	}
}

public class UIButton : MonoBehaviour {

	public enum CONTROL_STATE {
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	CONTROL_STATE m_eState;

	public CONTROL_STATE controlState {
		get { return m_eState; }
	}

	public void SetControlState(CONTROL_STATE eState) {
		m_eState = eState;
	}
}

public class UIBtnChangePanel : UIButton {
}

public class UIStateToggleBtn : MonoBehaviour {
	int m_iState;

	public int StateNum {
		get { return m_iState; }
	}

	public void SetToggleState(int iState) {
		m_iState = iState;
	}
}

public class SpriteText : MonoBehaviour {
	public string text = string.Empty;

	public string Text {
		get { return text; }
		set { text = value; }
	}
}

public class PackedSprite : MonoBehaviour {
	string m_sAnim = string.Empty;
	float m_fAnimTime = -1;
	bool m_bHidden;

	// The animation played last, by name or index.
	public string CurrentAnim {
		get { return m_sAnim; }
	}

	public void PlayAnim(int iAnim) {
		PlayAnim(iAnim.ToString());
	}

	public void PlayAnim(string sAnim) {
		m_sAnim = sAnim;
		m_fAnimTime = Time.time;
	}

	public void Hide(bool bHide) {
		m_bHidden = bHide;
	}

	public bool IsHidden() {
		return m_bHidden;
	}

	// No frames are drawn, so an animation is over by the next frame.
	public bool IsAnimating() {
		return m_fAnimTime == Time.time;
	}
}
