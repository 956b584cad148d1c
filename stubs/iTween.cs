// Replacement for the iTween tweening plug-in, written from the game's calls: each tween is an
// iTween component added to its target and advanced by Time.deltaTime in its Update. Hash keys are
// read without regard to case.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType {
		linear,
		easeOutQuad,
		easeOutSine,
		easeInOutQuad,
		easeOutBack
	}

	public enum LoopType {
		none,
		loop,
		pingPong
	}

	enum eKIND {
		MOVE_TO,
		MOVE_BY,
		SCALE_TO,
		FADE_TO,
		PUNCH_SCALE,
		PUNCH_ROTATION
	}

	// There is no renderer, so a fade keeps its alpha here.
	public float alpha = 1f;

	eKIND m_eKind;
	Hashtable m_hArgs;
	EaseType m_eEase;
	LoopType m_eLoop;
	float m_fDelay;
	float m_fTime;
	float m_fElapsed;
	bool m_bRunning;
	bool m_bPaused;
	bool m_bStopped;
	// A move runs along these points; the other tweens go from the first to the second.
	Vector3[] m_aPoints;
	float m_fAlphaFrom;
	float m_fAlphaTo;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, eKIND.MOVE_TO, args);
	}

	public static void MoveBy(GameObject target, Hashtable args) {
		Launch(target, eKIND.MOVE_BY, args);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, eKIND.SCALE_TO, args);
	}

	public static void FadeTo(GameObject target, Hashtable args) {
		Launch(target, eKIND.FADE_TO, args);
	}

	public static void PunchScale(GameObject target, Hashtable args) {
		Launch(target, eKIND.PUNCH_SCALE, args);
	}

	public static void PunchRotation(GameObject target, Hashtable args) {
		Launch(target, eKIND.PUNCH_ROTATION, args);
	}

	public static void Pause(GameObject target) {
		foreach (iTween t in target.GetComponents<iTween>()) {
			t.m_bPaused = true;
		}
	}

	public static void Resume(GameObject target) {
		foreach (iTween t in target.GetComponents<iTween>()) {
			t.m_bPaused = false;
		}
	}

	/// <summary>
	/// Removes the tweens without their oncomplete.
	/// </summary>
	public static void Stop(GameObject target, bool includeChildren) {
		foreach (GameObject go in includeChildren ? Engine.Hierarchy(target) : new[] { target }) {
			foreach (iTween t in go.GetComponents<iTween>()) {
				t.m_bStopped = true;
				Destroy(t);
			}
		}
	}

	// Editor gizmo: no effect here.
	public static void DrawPath(Transform[] path) {
	}

	static void Launch(GameObject target, eKIND eKind, Hashtable args) {
		iTween t = target.AddComponent<iTween>();
		t.m_eKind = eKind;
		t.m_hArgs = args;
		t.m_fDelay = Number("delay", args, 0f);
		t.m_eEase = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		t.m_eLoop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
	}

	static float Number(string sKey, Hashtable args, float fDefault) {
		return args.ContainsKey(sKey) ? Convert.ToSingle(args[sKey]) : fDefault;
	}

	// Where the tween goes is read when it starts, after its delay.
	void Begin() {
		Vector3 v3From = m_eKind == eKIND.MOVE_TO || m_eKind == eKIND.MOVE_BY ? transform.position : m_eKind == eKIND.PUNCH_ROTATION ? transform.eulerAngles : transform.localScale;
		Vector3 v3To = v3From;
		switch (m_eKind) {
		case eKIND.MOVE_TO:
			if (m_hArgs.ContainsKey("path")) {
				m_aPoints = new[] { v3From }.Concat(((Transform[])m_hArgs["path"]).Select(tr => tr.position)).ToArray();
				break;
			}
			object oPosition = m_hArgs["position"];
			v3To = oPosition is Transform ? ((Transform)oPosition).position : oPosition is Vector3 ? (Vector3)oPosition : v3From;
			v3To.x = Number("x", m_hArgs, v3To.x);
			break;
		case eKIND.MOVE_BY:
			v3To = v3From + new Vector3(Number("x", m_hArgs, 0), Number("y", m_hArgs, 0), Number("z", m_hArgs, 0));
			break;
		case eKIND.SCALE_TO:
			v3To = (Vector3)m_hArgs["scale"];
			break;
		case eKIND.FADE_TO:
			m_fAlphaFrom = alpha;
			m_fAlphaTo = Number("alpha", m_hArgs, 0);
			break;
		}
		if (m_aPoints == null) {
			m_aPoints = new[] { v3From, v3To };
		}

		float fDistance = m_eKind == eKIND.FADE_TO ? Math.Abs(m_fAlphaTo - m_fAlphaFrom) : Length(m_aPoints.Length);
		m_fTime = m_hArgs.ContainsKey("time") ? Number("time", m_hArgs, 1) : m_hArgs.ContainsKey("speed") ? fDistance / Number("speed", m_hArgs, 1) : 1f;
	}

	float Length(int iPoints) {
		float f = 0;
		for (int i = 1; i < iPoints; i++) {
			f += (m_aPoints[i] - m_aPoints[i - 1]).magnitude;
		}
		return f;
	}

	public void Update() {
		if (m_bPaused || m_bStopped) {
			return;
		}
		if (!m_bRunning) {
			m_fDelay -= Time.deltaTime;
			if (m_fDelay > 0) {
				return;
			}
			m_bRunning = true;
			Begin();
		}

		m_fElapsed += Time.deltaTime;
		float t = m_fTime <= 0 ? 1 : m_fElapsed / m_fTime;
		if (m_eLoop == LoopType.loop) {
			Apply(t % 1);
		}
		else if (m_eLoop == LoopType.pingPong) {
			Apply(t % 2 <= 1 ? t % 2 : 2 - t % 2);
		}
		else if (t < 1) {
			Apply(t);
		}
		else {
			// A tween with no loop ends: it goes, then tells its oncomplete.
			Apply(1);
			m_bStopped = true;
			Destroy(this);
			if (m_hArgs.ContainsKey("oncomplete")) {
				GameObject goTarget = m_hArgs.ContainsKey("oncompletetarget") ? (GameObject)m_hArgs["oncompletetarget"] : gameObject;
				goTarget.SendMessage((string)m_hArgs["oncomplete"]);
			}
		}
	}

	void Apply(float t) {
		float e = Ease(t);
		Vector3 v3From = m_aPoints[0];
		Vector3 v3To = m_aPoints[1];
		switch (m_eKind) {
		case eKIND.MOVE_TO:
		case eKIND.MOVE_BY:
			transform.position = Along(e);
			break;
		case eKIND.SCALE_TO:
			transform.localScale = v3From + (v3To - v3From) * e;
			break;
		case eKIND.FADE_TO:
			alpha = m_fAlphaFrom + (m_fAlphaTo - m_fAlphaFrom) * e;
			break;
		default:
			// A punch shakes by the amount and dies away, ending back where it began.
			Vector3 v3Punch = (Vector3)m_hArgs["amount"] * (float)(Math.Sin(t * Math.PI * 6) * (1 - t));
			if (m_eKind == eKIND.PUNCH_SCALE) {
				transform.localScale = v3From + v3Punch;
			}
			else {
				transform.eulerAngles = v3From + v3Punch;
			}
			break;
		}
	}

	// The point at a fraction of the way along the path; beyond the ends for an overshooting curve.
	Vector3 Along(float e) {
		float fTarget = e * Length(m_aPoints.Length);
		int i = 1;
		while (i < m_aPoints.Length - 1 && Length(i + 1) < fTarget) {
			i++;
		}
		float fSegment = (m_aPoints[i] - m_aPoints[i - 1]).magnitude;
		float f = fSegment <= 0 ? 1 : (fTarget - Length(i)) / fSegment;
		return m_aPoints[i - 1] + (m_aPoints[i] - m_aPoints[i - 1]) * f;
	}

	float Ease(float t) {
		switch (m_eEase) {
		case EaseType.easeOutQuad:
			return -t * (t - 2);
		case EaseType.easeOutSine:
			return (float)Math.Sin(t * Math.PI / 2);
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
		case EaseType.easeOutBack:
			t -= 1;
			return t * t * (2.70158f * t + 1.70158f) + 1;
		default:
			return t;
		}
	}
}
