// Stand-in for the Unity engine: only the members that the game's scripts, the other stand-ins and
// the host call, each doing the engine's work, and the player loop (Engine) that the host steps.
// Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	public class Object {
		internal bool m_bDestroyed;
		string m_sName;

		public virtual string name {
			get { return m_sName; }
			set { m_sName = value; }
		}

		// A destroyed object reads as null, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool bNullA = (object)a == null || a.m_bDestroyed;
			bool bNullB = (object)b == null || b.m_bDestroyed;
			if (bNullA || bNullB) {
				return bNullA && bNullB;
			}
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return base.Equals(o);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		internal Object Clone() {
			return (Object)MemberwiseClone();
		}

		public static void Destroy(Object o) {
			Engine.s_listDestroy.Add(o);
		}

		// The GameObject itself, or the one the component is on.
		static GameObject Owner(Object o) {
			return o as GameObject ?? ((Component)o).gameObject;
		}

		public static void DontDestroyOnLoad(Object o) {
			Owner(o).m_bKept = true;
		}

		/// <summary>
		/// Copies the original's GameObject with its children and components; fields that point
		/// into the copied hierarchy point at the copies. Returns the copy of what was passed.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject goSource = Owner(original);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject goCopy = Engine.Copy(goSource, null, map);
			goCopy.name = goSource.name + "(Clone)";
			goCopy.transform.position = position;
			goCopy.transform.rotation = rotation;

			foreach (Component c in map.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
						Object oValue = f.GetValue(c) as Object;
						if ((object)oValue != null && map.ContainsKey(oValue)) {
							f.SetValue(c, map[oValue]);
						}
					}
				}
			}
			foreach (MonoBehaviour mb in map.Values.OfType<MonoBehaviour>()) {
				Engine.Awake(mb);
			}
			return map[original];
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> m_listComponents = new List<Component>();
		internal bool m_bPrefab;
		internal bool m_bKept;
		Transform m_tTransform;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string sName) {
			name = sName;
			m_tTransform = new Transform();
			m_tTransform.m_goOwner = this;
			m_listComponents.Add(m_tTransform);
			Engine.s_listObjects.Add(this);
		}

		public Transform transform {
			get { return m_tTransform; }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds what [RequireComponent] names first. Awake runs at once, or once the host has built
		/// the scene.
		/// </summary>
		public Component AddComponent(Type t) {
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.m_Type0) == null) {
					AddComponent(r.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(t, true);
			c.m_goOwner = this;
			m_listComponents.Add(c);
			if (c is MonoBehaviour) {
				Engine.Awake((MonoBehaviour)c);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type t) {
			return m_listComponents.FirstOrDefault(c => t.IsInstanceOfType(c));
		}

		public Component GetComponent(string sType) {
			return m_listComponents.FirstOrDefault(c => c.GetType().Name == sType);
		}

		public T[] GetComponents<T>() where T : Component {
			return m_listComponents.OfType<T>().ToArray();
		}

		public void SendMessage(string sMethod) {
			Send(sMethod, null, false);
		}

		public void SendMessage(string sMethod, object oValue) {
			Send(sMethod, oValue, true);
		}

		void Send(string sMethod, object oValue, bool bHasValue) {
			bool bReceived = false;
			foreach (MonoBehaviour mb in m_listComponents.OfType<MonoBehaviour>().ToArray()) {
				bReceived |= Engine.Call(mb, sMethod, oValue, bHasValue);
			}
			if (!bReceived) {
				Console.WriteLine("SendMessage " + sMethod + " has no receiver!");
			}
		}

		public static GameObject Find(string sName) {
			return Engine.s_listObjects.FirstOrDefault(go => !go.m_bDestroyed && go.name == sName);
		}
	}

	public class Component : Object {
		internal GameObject m_goOwner;

		public GameObject gameObject {
			get { return m_goOwner; }
		}

		public Transform transform {
			get { return m_goOwner.transform; }
		}

		public AudioSource audio {
			get { return m_goOwner.audio; }
		}

		public Camera camera {
			get { return m_goOwner.camera; }
		}

		public override string name {
			get { return m_goOwner.name; }
			set { m_goOwner.name = value; }
		}

		public T GetComponent<T>() where T : Component {
			return m_goOwner.GetComponent<T>();
		}

		public Component GetComponent(string sType) {
			return m_goOwner.GetComponent(sType);
		}
	}

	public class MonoBehaviour : Component {
		internal bool m_bStarted;

		/// <summary>
		/// The method, of any access, runs once Time.time reaches the due time.
		/// </summary>
		public void Invoke(string sMethod, float fTime) {
			Engine.s_listInvokes.Add(new Invocation { m_mbTarget = this, m_sMethod = sMethod, m_dDue = Engine.s_dTime + fTime });
		}
	}

	class Invocation {
		public MonoBehaviour m_mbTarget;
		public string m_sMethod;
		public double m_dDue;
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> m_listChildren = new List<Transform>();
		Transform m_tParent;

		// World position; children don't follow their parent.
		public Vector3 position { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Transform parent {
			get { return m_tParent; }
			set {
				if ((object)m_tParent != null) {
					m_tParent.m_listChildren.Remove(this);
				}
				m_tParent = value;
				if ((object)value != null) {
					value.m_listChildren.Add(this);
				}
			}
		}

		public IEnumerator GetEnumerator() {
			return m_listChildren.ToList().GetEnumerator();
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float fX, float fY, float fZ) {
			x = fX;
			y = fY;
			z = fZ;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3(1, 1, 1); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float f) {
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// Holds the Euler angles alone: nothing is rotated on screen.
	/// </summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion identity {
			get { return new Quaternion(); }
		}

		public static Quaternion Euler(float fX, float fY, float fZ) {
			return new Quaternion { eulerAngles = new Vector3(fX, fY, fZ) };
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float fR, float fG, float fB, float fA) {
			r = fR;
			g = fG;
			b = fB;
			a = fA;
		}

		public static Color yellow {
			get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); }
		}

		public static Color red {
			get { return new Color(1f, 0f, 0f, 1f); }
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf {
		public static int Min(int a, int b) {
			return Math.Min(a, b);
		}

		public static float Min(float a, float b) {
			return Math.Min(a, b);
		}

		public static int Max(int a, int b) {
			return Math.Max(a, b);
		}
	}

	public static class Random {
		static System.Random s_rand = new System.Random();

		public static int seed {
			set { s_rand = new System.Random(value); }
		}

		// The int form never returns max.
		public static int Range(int min, int max) {
			return min >= max ? min : s_rand.Next(min, max);
		}

		// The float form may return either end.
		public static float Range(float min, float max) {
			return min + (max - min) * (s_rand.Next(0, (1 << 24) + 1) / (float)(1 << 24));
		}
	}

	public static class Time {
		public static float time {
			get { return (float)Engine.s_dTime; }
		}

		public static float deltaTime {
			get { return Engine.s_fDeltaTime; }
		}
	}

	/// <summary>
	/// Kept in a file in the working directory, so the next start still has what was saved.
	/// </summary>
	public static class PlayerPrefs {
		const string FILE = "playerprefs.txt";
		static Dictionary<string, int> s_dictValues;

		static Dictionary<string, int> Values {
			get {
				if (s_dictValues == null) {
					s_dictValues = new Dictionary<string, int>();
					if (File.Exists(FILE)) {
						foreach (string sLine in File.ReadAllLines(FILE)) {
							int i = sLine.LastIndexOf('=');
							s_dictValues[sLine.Substring(0, i)] = int.Parse(sLine.Substring(i + 1), CultureInfo.InvariantCulture);
						}
					}
				}
				return s_dictValues;
			}
		}

		public static int GetInt(string sKey) {
			return GetInt(sKey, 0);
		}

		public static int GetInt(string sKey, int iDefault) {
			int i;
			return Values.TryGetValue(sKey, out i) ? i : iDefault;
		}

		public static void SetInt(string sKey, int iValue) {
			Values[sKey] = iValue;
			File.WriteAllLines(FILE, Values.Select(kv => kv.Key + "=" + kv.Value.ToString(CultureInfo.InvariantCulture)));
		}

		public static void DeleteAll() {
			Values.Clear();
			File.Delete(FILE);
		}
	}

	/// <summary>
	/// A named blank placeholder: there is no sound.
	/// </summary>
	public class AudioClip : Object {
		public AudioClip(string sName) {
			name = sName;
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool mute;
		public bool loop;
		public bool playOnAwake = true;
		public bool isPlaying;
		// The clip that PlayOneShot played last.
		public AudioClip lastOneShot;

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip acClip) {
			lastOneShot = acClip;
		}
	}

	public class Camera : Component {
		public float aspect;
	}

	public static class Screen {
		public static int width {
			get { return 480; }
		}

		public static int height {
			get { return 320; }
		}
	}

	public static class Application {
		// The host plays the device, not the editor.
		public static bool isEditor {
			get { return false; }
		}

		public static string loadedLevelName;

		public static void OpenURL(string sUrl) {
			Console.WriteLine("open " + sUrl);
		}

		/// <summary>
		/// At the end of the frame every object not kept by DontDestroyOnLoad is destroyed and the
		/// host builds the named scene.
		/// </summary>
		public static void LoadLevel(string sName) {
			Engine.s_sLevel = sName;
		}
	}

	// Editor and device settings: kept, with no effect here.
	public static class Gizmos {
		public static void DrawIcon(Vector3 v3Center, string sName) {
		}
	}

	public static class iPhoneKeyboard {
		public static bool autorotateToPortrait;
		public static bool autorotateToPortraitUpsideDown;
		public static bool autorotateToLandscapeRight;
		public static bool autorotateToLandscapeLeft;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0;

		public RequireComponent(Type t) {
			m_Type0 = t;
		}
	}

	/// <summary>
	/// The player loop, for the host: it builds each scene through SceneBuilder and steps frames.
	/// </summary>
	public static class Engine {
		public static Action<string> SceneBuilder;

		internal static double s_dTime;
		internal static float s_fDeltaTime;
		internal static string s_sLevel;
		internal static List<GameObject> s_listObjects = new List<GameObject>();
		internal static List<Object> s_listDestroy = new List<Object>();
		internal static List<Invocation> s_listInvokes = new List<Invocation>();
		static List<MonoBehaviour> s_listAwake = new List<MonoBehaviour>();
		static bool s_bBuilding;
		static Dictionary<string, MethodInfo[]> s_dictMethods = new Dictionary<string, MethodInfo[]>();

		/// <summary>
		/// Destroys everything, kept objects too, and sets the clock back to 0: a new start.
		/// </summary>
		public static void Reset() {
			s_listDestroy.AddRange(s_listObjects);
			DestroyNow();
			s_listInvokes.Clear();
			s_listAwake.Clear();
			s_dTime = 0;
			s_fDeltaTime = 0;
			s_sLevel = null;
			Application.loadedLevelName = null;
		}

		/// <summary>
		/// Takes an object the host made out of the scene: it is not found or updated, and its
		/// copies are.
		/// </summary>
		public static void Prefab(GameObject go) {
			foreach (GameObject goPart in Hierarchy(go)) {
				goPart.m_bPrefab = true;
				s_listObjects.Remove(goPart);
			}
		}

		/// <summary>
		/// Live scene components of a type, in the order their objects were made.
		/// </summary>
		public static List<T> All<T>() where T : Component {
			return s_listObjects.Where(go => !go.m_bDestroyed).SelectMany(go => go.GetComponents<T>()).ToList();
		}

		public static void Broadcast(string sMethod, object oValue) {
			foreach (MonoBehaviour mb in All<MonoBehaviour>()) {
				Call(mb, sMethod, oValue, true);
			}
		}

		/// <summary>
		/// One frame: the clock, Start for behaviours not yet started, Update, the due Invokes, then
		/// the destroys and the level load at the end of the frame.
		/// </summary>
		public static void Step(float fDeltaTime) {
			s_dTime += fDeltaTime;
			s_fDeltaTime = fDeltaTime;

			List<MonoBehaviour> listLive = All<MonoBehaviour>();
			foreach (MonoBehaviour mb in listLive) {
				if (!mb.m_bStarted && !mb.m_bDestroyed) {
					mb.m_bStarted = true;
					Call(mb, "Start", null, false);
				}
			}
			foreach (MonoBehaviour mb in listLive) {
				if (!mb.m_bDestroyed) {
					Call(mb, "Update", null, false);
				}
			}

			List<Invocation> listDue = s_listInvokes.Where(i => i.m_dDue <= s_dTime + 1e-6).OrderBy(i => i.m_dDue).ToList();
			foreach (Invocation i in listDue) {
				if (s_listInvokes.Remove(i)) {
					Call(i.m_mbTarget, i.m_sMethod, null, false);
				}
			}

			DestroyNow();
			if (s_sLevel != null) {
				string sLevel = s_sLevel;
				s_sLevel = null;
				s_listDestroy.AddRange(s_listObjects.Where(go => go.transform.parent == null && !go.m_bKept));
				DestroyNow();

				Application.loadedLevelName = sLevel;
				s_bBuilding = true;
				SceneBuilder(sLevel);
				s_bBuilding = false;

				// The host has set the scene's fields: Awake now.
				List<MonoBehaviour> listAwake = s_listAwake.ToList();
				s_listAwake.Clear();
				foreach (MonoBehaviour mb in listAwake) {
					if (!mb.gameObject.m_bPrefab) {
						Call(mb, "Awake", null, false);
					}
				}
				DestroyNow();
			}
		}

		internal static void Awake(MonoBehaviour mb) {
			if (s_bBuilding) {
				s_listAwake.Add(mb);
			}
			else {
				Call(mb, "Awake", null, false);
			}
		}

		/// <summary>
		/// Calls the method of that name, of any access, with the value or none. False if the
		/// behaviour has none.
		/// </summary>
		internal static bool Call(MonoBehaviour mb, string sMethod, object oValue, bool bHasValue) {
			string sKey = mb.GetType().FullName + "." + sMethod;
			MethodInfo[] aMethods;
			if (!s_dictMethods.TryGetValue(sKey, out aMethods)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
					list.AddRange(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == sMethod && m.GetParameters().Length <= 1));
				}
				aMethods = list.ToArray();
				s_dictMethods[sKey] = aMethods;
			}

			foreach (MethodInfo m in aMethods) {
				ParameterInfo[] aParams = m.GetParameters();
				if (aParams.Length == 1 && !(bHasValue && (oValue == null || aParams[0].ParameterType.IsInstanceOfType(oValue)))) {
					continue;
				}
				try {
					m.Invoke(mb, aParams.Length == 0 ? null : new object[] { oValue });
				}
				catch (TargetInvocationException e) {
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return true;
			}
			return false;
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject go) {
			yield return go;
			foreach (Transform t in go.transform.m_listChildren.ToList()) {
				foreach (GameObject goChild in Hierarchy(t.gameObject)) {
					yield return goChild;
				}
			}
		}

		internal static GameObject Copy(GameObject goSource, Transform tParent, Dictionary<Object, Object> map) {
			GameObject goCopy = new GameObject(goSource.name);
			map[goSource] = goCopy;
			map[goSource.transform] = goCopy.transform;
			goCopy.transform.position = goSource.transform.position;
			goCopy.transform.localScale = goSource.transform.localScale;
			goCopy.transform.rotation = goSource.transform.rotation;
			goCopy.transform.parent = tParent;

			foreach (Component c in goSource.m_listComponents.Skip(1)) {
				Component cCopy = (Component)c.Clone();
				cCopy.m_goOwner = goCopy;
				if (cCopy is MonoBehaviour) {
					((MonoBehaviour)cCopy).m_bStarted = false;
				}
				goCopy.m_listComponents.Add(cCopy);
				map[c] = cCopy;
			}
			foreach (Transform t in goSource.transform.m_listChildren) {
				Copy(t.gameObject, goCopy.transform, map);
			}
			return goCopy;
		}

		// A destroyed GameObject takes its components, its children and their Invokes with it.
		static void DestroyNow() {
			List<Object> list = s_listDestroy.ToList();
			s_listDestroy.Clear();
			foreach (Object o in list) {
				List<Component> listGone = new List<Component>();
				if (o is GameObject) {
					GameObject go = (GameObject)o;
					go.transform.parent = null;
					foreach (GameObject goPart in Hierarchy(go)) {
						goPart.m_bDestroyed = true;
						s_listObjects.Remove(goPart);
						listGone.AddRange(goPart.m_listComponents);
					}
				}
				else {
					Component c = (Component)o;
					c.gameObject.m_listComponents.Remove(c);
					listGone.Add(c);
				}
				foreach (Component c in listGone) {
					c.m_bDestroyed = true;
				}
				s_listInvokes.RemoveAll(i => i.m_mbTarget.m_bDestroyed);
			}
		}
	}
}
