// A plain stand-in for the Unity engine (namespace UnityEngine): no rendering, physics simulation,
// animation or sound output. It holds only the members that src/ calls, each doing what Unity does
// with them, and the host's side in class Host (scene builders, frames, trigger contacts), with which
// example/ and tests/ do Unity's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {

	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Tests only for a null reference; Unity also answers false for a destroyed object.
		/// </summary>
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null); }

		/// <summary>Copies a GameObject with its components and children into the scene.</summary>
		public static T Instantiate<T> (T original) where T : Object {
			// Only a GameObject can be copied; passing a component throws InvalidCastException
			// here, while Unity copies the component's object.
			return (T)(Object)Host.Clone ((GameObject)(Object)original, null);
		}

		public static T FindObjectOfType<T> () where T : Object {
			return Host.Active ().SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name = "GameObject") {
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only sets the flag: no OnEnable or OnDisable is called, unlike Unity.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		/// <summary>
		/// Awake and OnEnable wait for the next Host.Frame; Unity calls Awake at once on an active
		/// object.
		/// </summary>
		public T AddComponent<T> () where T : Component, new () {
			var c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		/// <summary>This object's component first, then the active children's, depth first.</summary>
		public T GetComponentInChildren<T> () {
			var own = GetComponent<T> ();
			if (own != null) return own;
			return transform.children.Where (t => t.gameObject.activeSelf).Select (t => t.gameObject.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		/// <summary>Calls the named method on every MonoBehaviour of this object.</summary>
		public void SendMessage (string methodName, object value = null) {
			// A method missing on every behaviour is skipped silently; Unity's default options log
			// an error when nothing receives the message.
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ()) Host.Call (b, methodName, value);
		}

		/// <summary>
		/// Exact name match only; Unity also accepts paths with "/".
		/// </summary>
		public static GameObject Find (string name) { return Host.Active ().FirstOrDefault (g => g.name == name); }
		/// <summary>
		/// An undefined tag gives null here; Unity throws.
		/// </summary>
		public static GameObject FindWithTag (string tag) { return Host.Active ().FirstOrDefault (g => g.tag == tag); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag (tag); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) {
			Host.invokes.Add (new Host.Routine { owner = this, method = methodName, wake = Time.time + time });
		}

		public void CancelInvoke (string methodName) {
			Host.invokes.RemoveAll (r => r.owner == this && r.method == methodName);
		}

		/// <summary>
		/// Returns nothing; Unity returns a Coroutine.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) {
			var r = new Host.Routine { owner = this, steps = routine };
			Host.routines.Add (r);
			Host.Step (r);
		}

		public void StartCoroutine (string methodName) { StartCoroutine ((IEnumerator)Host.Call (this, methodName, null)); }

		public static void print (object message) { Debug.Log (message); }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		internal N.Quaternion localRotation = N.Quaternion.Identity;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		/// <summary>Host side: setting it keeps the local position, rotation and scale.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				// Unity's setter keeps the world position instead.
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		N.Quaternion rotation { get { return parent == null ? localRotation : N.Quaternion.Multiply (parent.rotation, localRotation); } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint (localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint (value); }
		}

		public Vector3 forward { get { return TransformDirection (Vector3.forward); } }

		public Vector3 eulerAngles {
			get { return Euler (rotation); }
			set { localRotation = N.Quaternion.Multiply (N.Quaternion.Inverse (parent == null ? N.Quaternion.Identity : parent.rotation), FromEuler (value)); }
		}

		public Vector3 localEulerAngles { get { return Euler (localRotation); } }

		public Vector3 TransformPoint (Vector3 point) {
			var p = localPosition + Rotate (localRotation, new Vector3 (point.x * localScale.x, point.y * localScale.y, point.z * localScale.z));
			return parent == null ? p : parent.TransformPoint (p);
		}

		public Vector3 InverseTransformPoint (Vector3 point) {
			if (parent != null) point = parent.InverseTransformPoint (point);
			var p = Rotate (N.Quaternion.Inverse (localRotation), point - localPosition);
			return new Vector3 (p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Vector3 TransformDirection (Vector3 direction) { return Rotate (rotation, direction); }

		public void Translate (Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.Self ? TransformDirection (translation) : translation;
		}

		public void Rotate (Vector3 eulers) { localRotation = N.Quaternion.Multiply (localRotation, FromEuler (eulers)); }

		/// <summary>Turns the forward axis toward the target, with no roll.</summary>
		public void LookAt (Transform target) {
			var d = target.position - position;
			var flat = Math.Sqrt (d.x * d.x + d.z * d.z);
			eulerAngles = new Vector3 (Degrees (-Math.Atan2 (d.y, flat)), Degrees (Math.Atan2 (d.x, d.z)), 0);
		}

		static Vector3 Rotate (N.Quaternion q, Vector3 v) {
			var r = N.Vector3.Transform (new N.Vector3 (v.x, v.y, v.z), q);
			return new Vector3 (r.X, r.Y, r.Z);
		}

		static float Degrees (double radians) { return (float)((radians * 180 / Math.PI % 360 + 360) % 360); }

		// Unity's order: roll about z, then pitch about x, then yaw about y.
		static N.Quaternion FromEuler (Vector3 e) {
			const float rad = (float)(Math.PI / 180);
			return N.Quaternion.CreateFromYawPitchRoll (e.y * rad, e.x * rad, e.z * rad);
		}

		static Vector3 Euler (N.Quaternion q) {
			Vector3 f = Rotate (q, Vector3.forward), r = Rotate (q, new Vector3 (1, 0, 0)), u = Rotate (q, Vector3.up);
			var pitch = Degrees (Math.Asin (Math.Clamp (-f.y, -1, 1)));
			// Looking straight up or down, the yaw is read from the right axis and the roll is 0.
			if (Math.Abs (f.y) > 0.9999f) return new Vector3 (pitch, Degrees (Math.Atan2 (-r.z, r.x)), 0);
			return new Vector3 (pitch, Degrees (Math.Atan2 (f.x, f.z)), Degrees (Math.Atan2 (r.y, u.y)));
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 back { get { return new Vector3 (0, 0, -1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		/// <summary>
		/// Any index other than 0 or 1 gives z; Unity throws IndexOutOfRangeException.
		/// </summary>
		public float this [int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public override string ToString () { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return Math.Clamp (value, min, max); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Math.Clamp (t, 0, 1); }
	}

	public static class Random {
		static System.Random random = new System.Random ();
		/// <summary>
		/// NextDouble is below 1, so max itself is never returned; Unity's float Range includes
		/// max.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)random.NextDouble () * (max - min); }
	}

	public static class Time {
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Kept only in memory for the process; Unity saves prefs to disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static int GetInt (string key) { return ints.TryGetValue (key, out var v) ? v : 0; }
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static void DeleteAll () { ints.Clear (); }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		/// <summary>Host side: what OpenURL and Quit were asked.</summary>
		public static List<string> openedURLs = new List<string> ();
		public static int quitCalls;
		public static void LoadLevel (string name) { Host.Load (name); }
		/// <summary>
		/// Loads at once and returns nothing; Unity loads over frames and returns an
		/// AsyncOperation.
		/// </summary>
		public static void LoadLevelAsync (string name) { Host.Load (name); }
		public static void OpenURL (string url) { openedURLs.Add (url); }
		/// <summary>
		/// Only counts; the program keeps running.
		/// </summary>
		public static void Quit () { quitCalls++; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Screen {
		public static int sleepTimeout, width = 800, height = 600;
	}

	public enum KeyCode { Escape = 27, Mouse0 = 323 }

	/// <summary>The host sets the axes, the keys and buttons pressed this frame, and the mouse.</summary>
	public static class Input {
		public static Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		public static Vector3 mousePosition;
		public static float GetAxis (string axisName) { return axes.TryGetValue (axisName, out var v) ? v : 0; }
		public static bool GetKeyDown (KeyCode key) { return pressed.Contains (key); }
		public static bool GetMouseButtonDown (int button) { return pressed.Contains (KeyCode.Mouse0 + button); }
	}

	/// <summary>Blank placeholder assets.</summary>
	public class AudioClip : Object { }
	public class Sprite : Object { }

	public static class Resources {
		/// <summary>
		/// Whatever the path, this gives a new AudioClip named after it and never null; Unity gives
		/// null for a missing asset.
		/// </summary>
		public static Object Load (string path) { return new AudioClip { name = path }; }
	}

	public static class AudioListener {
		public static bool pause;
		public static float volume = 1;
	}

	/// <summary>Records the clips it was asked to play.</summary>
	public class AudioSource : Behaviour {
		public List<AudioClip> played = new List<AudioClip> ();
		/// <summary>
		/// Records the clip; nothing is heard.
		/// </summary>
		public void PlayOneShot (AudioClip clip) { played.Add (clip); }
	}

	/// <summary>Records the clips it was asked to fade to.</summary>
	public class Animation : Behaviour {
		public List<string> played = new List<string> ();
		public void CrossFade (string animation) { played.Add (animation); }
	}

	/// <summary>Holds parameters and triggers; no animation runs, so the host sets the state's name.</summary>
	public class Animator : Behaviour {
		public Dictionary<string, float> floats = new Dictionary<string, float> ();
		public HashSet<string> triggers = new HashSet<string> ();
		public string state = "";
		public void SetFloat (string name, float value) { floats [name] = value; }
		public float GetFloat (string name) { return floats.TryGetValue (name, out var v) ? v : 0; }
		public void SetTrigger (string name) { triggers.Add (name); }
		/// <summary>
		/// The layer index is ignored.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo (state); }
	}

	public struct AnimatorStateInfo {
		string state;
		public AnimatorStateInfo (string state) { this.state = state; }
		public bool IsName (string name) { return name == state; }
	}

	public class Rigidbody : Component {
		public bool useGravity = true;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = new Vector3 (1, 1, 1);
	}

	public class SpriteRenderer : Component {
		public Color color = new Color (1, 1, 1, 1);
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Vector3 point, normal;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		/// <summary>The first camera on an active object tagged "MainCamera".</summary>
		public static Camera main { get { return Host.Active ().Where (g => g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c); } }

		public Ray ScreenPointToRay (Vector3 position) {
			float half = Screen.height / 2f, scale = (float)Math.Tan (fieldOfView * Math.PI / 360) / half;
			return new Ray (transform.position, transform.TransformDirection (new Vector3 ((position.x - Screen.width / 2f) * scale, (position.y - half) * scale, 1)));
		}
	}

	public static class Physics {
		/// <summary>The nearest enabled BoxCollider of an active object in front of the ray, each box
		/// taken as axis-aligned between its transformed corners.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = default;
			float best = float.MaxValue;
			foreach (var box in Host.Active ().SelectMany (g => g.components).OfType<BoxCollider> ().Where (b => b.enabled)) {
				Vector3 a = box.transform.TransformPoint (box.center - box.size * 0.5f), b = box.transform.TransformPoint (box.center + box.size * 0.5f);
				float near = float.MinValue, far = float.MaxValue;
				int axis = 0;
				for (int i = 0; i < 3; i++) {
					float min = Math.Min (a [i], b [i]), max = Math.Max (a [i], b [i]), o = ray.origin [i], d = ray.direction [i];
					if (d == 0) {
						if (o < min || o > max) far = float.MinValue;
						continue;
					}
					float t1 = (min - o) / d, t2 = (max - o) / d;
					if (Math.Min (t1, t2) > near) { near = Math.Min (t1, t2); axis = i; }
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near > far || near < 0 || near >= best) continue;
				best = near;
				var normal = new float [3];
				normal [axis] = -Math.Sign (ray.direction [axis]);
				hit = new RaycastHit { point = ray.origin + ray.direction * near, normal = new Vector3 (normal [0], normal [1], normal [2]) };
			}
			return best < float.MaxValue;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>
	/// The host's side of the stand-in: the scene's objects, the scene builders that LoadLevel runs,
	/// frames, pending Invoke calls and coroutines, and the trigger contacts that physics would report.
	/// </summary>
	public static class Host {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Routine> invokes = new List<Routine> (), routines = new List<Routine> ();
		static int frameCount;

		internal class Routine {
			public MonoBehaviour owner;
			public string method;
			public IEnumerator steps;
			public float wake;
			public int frame;
			public bool endOfFrame;
		}

		/// <summary>Clears the scene, time, input, prefs and what was recorded.</summary>
		public static void Reset () {
			Drop ();
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll ();
			Input.axes.Clear ();
			Input.pressed.Clear ();
			AudioListener.pause = false;
			AudioListener.volume = 1;
			Application.openedURLs.Clear ();
			Application.quitCalls = 0;
			Screen.sleepTimeout = 0;
		}

		/// <summary>Drops the current scene's objects, timers and coroutines and runs the builder.</summary>
		public static void Load (string scene) {
			Drop ();
			Application.loadedLevelName = scene;
			Console.WriteLine ("[scene] " + scene);
			scenes [scene] ();
		}

		static void Drop () {
			objects.Clear ();
			invokes.Clear ();
			routines.Clear ();
		}

		/// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
		public static GameObject Prefab (GameObject go) {
			objects.Remove (go);
			foreach (Transform child in go.transform) Prefab (child.gameObject);
			return go;
		}

		internal static IEnumerable<GameObject> Active () { return objects.Where (g => g.activeInHierarchy).ToList (); }

		internal static GameObject Clone (GameObject original, Transform parent) {
			var copy = new GameObject (parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag };
			copy.SetActive (original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (var c in original.components.Skip (1)) {
				var clone = (Component)typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (c, null);
				clone.gameObject = copy;
				if (clone is Behaviour b) b.awoken = b.started = false;
				copy.components.Add (clone);
			}
			foreach (Transform child in original.transform) Clone (child.gameObject, copy.transform);
			return copy;
		}

		/// <summary>Calls a method by name, as Unity's messages do; a missing method is skipped.</summary>
		internal static object Call (MonoBehaviour target, string method, object value) {
			var m = target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == (value == null ? 0 : 1));
			try {
				return m?.Invoke (target, value == null ? null : new [] { value });
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
				throw;
			}
		}

		internal static void Step (Routine r) {
			if (!r.steps.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			r.frame = frameCount;
			r.endOfFrame = r.steps.Current is WaitForEndOfFrame;
			r.wake = Time.time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
		}

		static List<MonoBehaviour> Behaviours () {
			return Active ().SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
		}

		static bool Live (MonoBehaviour b) { return objects.Contains (b.gameObject) && b.gameObject.activeInHierarchy; }

		/// <summary>
		/// One frame: Awake, OnEnable and Start once; time advances by dt times Time.timeScale; then
		/// FixedUpdate, Update and OnAnimatorMove, due Invoke calls and coroutine steps, and the
		/// coroutines waiting for the end of the frame. The keys pressed for this frame are released.
		/// </summary>
		public static void Frame (float dt = 0.02f) {
			frameCount++;
			foreach (var b in Behaviours ()) {
				if (b.awoken || !Live (b)) continue;
				b.awoken = true;
				Call (b, "Awake", null);
				if (b.enabled) Call (b, "OnEnable", null);
			}
			foreach (var b in Behaviours ()) {
				if (b.started || !b.enabled || !Live (b)) continue;
				b.started = true;
				if (Call (b, "Start", null) is IEnumerator steps) b.StartCoroutine (steps);
			}
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var method in new [] { "FixedUpdate", "Update", "OnAnimatorMove" })
				foreach (var b in Behaviours ())
					if (b.enabled && b.started && Live (b)) Call (b, method, null);
			Routine due;
			while ((due = invokes.Where (r => r.wake <= Time.time).OrderBy (r => r.wake).FirstOrDefault ()) != null) {
				invokes.Remove (due);
				Call (due.owner, due.method, null);
			}
			foreach (var r in routines.ToList ())
				if (routines.Contains (r) && !r.endOfFrame && r.frame < frameCount && r.wake <= Time.time) Step (r);
			foreach (var r in routines.ToList ())
				if (routines.Contains (r) && r.endOfFrame) Step (r);
			Input.pressed.Clear ();
		}

		/// <summary>Runs as many frames of dt seconds as fill the given time, before Time.timeScale.</summary>
		public static void Run (float seconds, float dt = 0.1f) {
			for (int n = (int)Math.Round (seconds / dt); n > 0; n--) Frame (dt);
		}

		/// <summary>Tells both objects that their triggers met (enter) or parted, as physics would.</summary>
		public static void Touch (GameObject a, GameObject b, bool enter = true) {
			var message = enter ? "OnTriggerEnter" : "OnTriggerExit";
			a.SendMessage (message, b.GetComponent<Collider> ());
			b.SendMessage (message, a.GetComponent<Collider> ());
		}
	}
}
