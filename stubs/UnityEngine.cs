// Stand-in for the Unity engine, which cannot run here: only the members the game's scripts call,
// plus the host's part that Unity itself does (scenes built by name, Awake/Start, frames paced in
// real time, input, messages). Nothing is rendered and there is no physics engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1);
		public static readonly Vector3 up = new Vector3(0, 1, 0), forward = new Vector3(0, 0, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	/// <summary>Holds Euler angles only: enough for the turns about one axis that the game makes.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
		/// <summary>
		/// Here, combining two rotations just adds their Euler angles. Unity multiplies true
		/// quaternions, and the two agree only for turns about a single axis.
		/// </summary>
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { eulerAngles = a.eulerAngles + b.eulerAngles };
		// Turns about z, then x, then y, as Unity applies Euler angles.
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float z = q.eulerAngles.z * Mathf.Deg2Rad, x = q.eulerAngles.x * Mathf.Deg2Rad, y = q.eulerAngles.y * Mathf.Deg2Rad;
			v = new Vector3(v.x * MathF.Cos(z) - v.y * MathF.Sin(z), v.x * MathF.Sin(z) + v.y * MathF.Cos(z), v.z);
			v = new Vector3(v.x, v.y * MathF.Cos(x) - v.z * MathF.Sin(x), v.y * MathF.Sin(x) + v.z * MathF.Cos(x));
			return new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, v.z * MathF.Cos(y) - v.x * MathF.Sin(y));
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
		public static float Abs(float f) => MathF.Abs(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Clamp(float value, float min, float max) => MathF.Min(MathF.Max(value, min), max);
		public static float MoveTowards(float current, float target, float maxDelta) =>
			MathF.Abs(target - current) <= maxDelta ? target : current + MathF.Sign(target - current) * maxDelta;
	}

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		/// <summary>
		/// Here, Destroy takes effect at once. In Unity, the object stays until the end of the
		/// current frame's update loop.
		/// </summary>
		public static void Destroy(Object obj) => obj.Kill();
		public static void DestroyImmediate(Object obj) => obj.Kill();
		public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;
		internal virtual void Kill() => destroyed = true;
		// As in Unity, a destroyed object compares equal to null.
		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? this == o : Dead(this) && other == null;
		public override int GetHashCode() => base.GetHashCode();
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal bool keep;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// Activating an object only sends Awake to scripts that have not yet woken. No OnEnable or
		/// OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
			if (value) {
				foreach (MonoBehaviour behaviour in transform.GetComponentsInChildren<MonoBehaviour>()) Host.Wake(behaviour);
			}
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour behaviour && activeInHierarchy) Host.Wake(behaviour);
			return component;
		}
		/// <summary>Calls the method on every script of this object, private ones too.</summary>
		public void SendMessage(string methodName, object value = null) {
			// A script without the method is skipped silently. Unity's default SendMessage needs a
			// receiver and logs an error when no script has the method.
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>()) Host.Call(behaviour, methodName, value);
		}
		/// <summary>Active objects only; "a/b" finds a b whose parent is named a, at any depth.</summary>
		public static GameObject Find(string name) {
			string[] path = name.Split('/');
			return Host.objects.FirstOrDefault(go => go.activeInHierarchy && go.EndsWith(path, path.Length - 1));
		}
		bool EndsWith(string[] path, int last) =>
			name == path[last] && (last == 0 || transform.parent != null && transform.parent.gameObject.EndsWith(path, last - 1));
		internal override void Kill() {
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			foreach (Component component in components) component.destroyed = true;
			transform.SetParent(null);
			Host.objects.Remove(this);
			base.Kill();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		/// <summary>This object first, then its children depth first; inactive ones only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			Collect(transform, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform at, bool includeInactive, List<T> found) {
			if (!includeInactive && !at.gameObject.activeInHierarchy) return;
			found.AddRange(at.gameObject.components.OfType<T>());
			foreach (Transform child in at.children) Collect(child, includeInactive, found);
		}
		internal override void Kill() {
			gameObject.components.Remove(this);
			base.Kill();
		}
	}

	/// <summary>Positions add up along the hierarchy; parents' rotation and scale are not applied to them.</summary>
	public class Transform : Component, IEnumerable {
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform>();
		/// <summary>
		/// The local position is kept when the parent changes, so the world position moves. Unity's
		/// SetParent keeps the world position by default.
		/// </summary>
		public void SetParent(Transform newParent) {
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
		public Transform root => parent == null ? this : parent.root;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public Vector3 position {
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Quaternion rotation {
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : new Quaternion { eulerAngles = value.eulerAngles - parent.rotation.eulerAngles };
		}
		public Vector3 forward => rotation * Vector3.forward;
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(-Mathf.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
		/// <summary>A child by relative path such as "btnSound/imgsound", inactive ones too.</summary>
		public Transform FindChild(string path) {
			Transform at = this;
			foreach (string part in path.Split('/')) {
				at = at.children.FirstOrDefault(child => child.name == part);
				if (at == null) return null;
			}
			return at;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal readonly List<(IEnumerator routine, float wait)> routines = new List<(IEnumerator, float)>();
		public static void print(object message) => Debug.Log(message);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => routines.Add((Repeat(methodName, repeatRate), time));
		IEnumerator Repeat(string methodName, float repeatRate) {
			while (true) {
				Host.Call(this, methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}
		/// <summary>Runs to the first yield now, then on after Update each frame, on scaled time.</summary>
		public void StartCoroutine(string methodName) => Host.Step(this, (IEnumerator)Host.Call(this, methodName));
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>When above 0, frames advance 1/captureFramerate s each without waiting for real time.</summary>
		public static int captureFramerate;
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		// The stand-in plays the phone the game is built for.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) {
			// An unknown scene name throws here. Unity logs an error instead.
			if (!Host.scenes.ContainsKey(name)) throw new ArgumentException("no scene named " + name);
			Host.pendingLevel = name;
		}
	}

	public enum KeyCode { Escape, UpArrow, DownArrow }

	public static class Input {
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetKeyUp(KeyCode key) => released.Contains(key);
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();
		public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
		public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		public float pitch = 1;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class Material : Object {
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component {
		public Material material;
	}

	public static class Screen {
		/// <summary>
		/// Here, the screen size is a fixed, settable field. In Unity, it is a read-only property
		/// that reports the device's screen.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;
		/// <summary>For an orthographic camera that looks along z.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 d = position - transform.position;
			return new Vector3((d.x / (orthographicSize * aspect) + 1) * Screen.width / 2, (d.y / orthographicSize + 1) * Screen.height / 2, d.z);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Collision { }

	public enum RigidbodyConstraints { None }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Social {
		/// <summary>The scores reported, by leaderboard; every report succeeds.</summary>
		public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long>();
		public static void ReportScore(long score, string board, Action<bool> callback) {
			reportedScores[board] = score;
			callback(true);
		}
	}

	/// <summary>
	/// The host's part, done by Unity itself in the game: scenes registered by name and built on
	/// load, Awake and Start, frames, and the input and messages that the host delivers.
	/// </summary>
	public static class Host {
		public const float frameTime = 1 / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingLevel;
		static bool building;
		static GameObject held;
		static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double deadline;

		public static IEnumerable<GameObject> roots => objects.Where(go => go.transform.parent == null).ToArray();
		public static IDictionary<string, object> prefs => PlayerPrefs.values;

		/// <summary>The build makes the scene's objects; their scripts wake once it is done.</summary>
		public static void AddScene(string name, Action build) => scenes[name] = build;

		public static void Load(string scene) {
			Application.LoadLevel(scene);
			LoadPending();
		}

		static void LoadPending() {
			string scene = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in roots) {
				if (!go.keep) Object.Destroy(go);
			}
			Application.loadedLevelName = scene;
			building = true;
			try { scenes[scene](); } finally { building = false; }
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.activeInHierarchy) {
					foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>()) Wake(behaviour);
				}
			}
			StartPending();
		}

		internal static void Wake(MonoBehaviour behaviour) {
			if (building || behaviour.awoken) return;
			behaviour.awoken = true;
			Call(behaviour, "Awake");
		}

		static MonoBehaviour[] Running() => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToArray();

		static void StartPending() {
			Each(Running(), b => {
				if (b.started) return;
				b.started = true;
				Call(b, "Start");
			});
		}

		static void Each(MonoBehaviour[] behaviours, Action<MonoBehaviour> action) {
			foreach (MonoBehaviour behaviour in behaviours) {
				if (behaviour.isActiveAndEnabled && !behaviour.destroyed) action(behaviour);
			}
		}

		static float FrameLength() => Time.captureFramerate > 0 ? 1f / Time.captureFramerate : frameTime;

		/// <summary>One frame: Start, drag, Update, LateUpdate, coroutines and invokes, then a pending load.</summary>
		public static void Frame() {
			float dt = FrameLength();
			if (Time.captureFramerate == 0) deadline = Math.Max(deadline, clock.Elapsed.TotalSeconds) + dt;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			StartPending();
			Drag();
			Each(Running(), b => Call(b, "Update"));
			Each(Running(), b => Call(b, "LateUpdate"));
			// Coroutines and repeating invokes resume here, after LateUpdate. Unity resumes a
			// WaitForSeconds coroutine after Update and before LateUpdate.
			Each(Running(), b => {
				var routines = b.routines.ToArray();
				b.routines.Clear();
				foreach (var (routine, wait) in routines) {
					if (wait - Time.deltaTime > 0) b.routines.Add((routine, wait - Time.deltaTime));
					else Step(b, routine);
				}
			});
			Input.pressed.Clear();
			Input.released.Clear();
			foreach (KeyCode key in releaseAfterFrame) Release(key);
			releaseAfterFrame.Clear();
			if (pendingLevel != null) LoadPending();
			double left = deadline - clock.Elapsed.TotalSeconds;
			if (Time.captureFramerate == 0 && left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
		}

		public static void Wait(float seconds) {
			for (int i = Math.Max(1, (int)Math.Round(seconds / FrameLength())); i > 0; i--) Frame();
		}

		internal static void Step(MonoBehaviour behaviour, IEnumerator routine) {
			if (routine.MoveNext()) behaviour.routines.Add((routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
		}

		internal static object Call(MonoBehaviour behaviour, string methodName, object value = null) {
			Type type = behaviour.GetType();
			if (!methods.TryGetValue((type, methodName), out MethodInfo method)) {
				methods[(type, methodName)] = method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			if (method == null) return null;
			try {
				return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		/// <summary>Sends the message to every script of the scene, as the app's own events come.</summary>
		public static void Broadcast(string methodName, object value) {
			foreach (GameObject go in objects.ToArray()) go.SendMessage(methodName, value);
		}

		/// <summary>Only an active object whose collider is enabled takes a touch.</summary>
		public static bool Touchable(GameObject go) => go.activeInHierarchy && go.GetComponent<Collider>() is Collider c && c.enabled;

		public static void MouseDown(GameObject go, Vector3 at) {
			Input.mousePosition = at;
			if (!Touchable(go)) return;
			held = go;
			go.SendMessage("OnMouseDown");
		}

		/// <summary>The pointer moves; the object pressed gets OnMouseDrag now and each frame until released.</summary>
		public static void MoveMouse(Vector3 to) {
			Input.mousePosition = to;
			Drag();
		}

		static void Drag() {
			if (held != null && Touchable(held)) held.SendMessage("OnMouseDrag");
		}

		public static void MouseUp(GameObject go) {
			if (held == go) held = null;
			if (Touchable(go)) go.SendMessage("OnMouseUp");
		}

		public static void KeyDown(KeyCode key) {
			Input.held.Add(key);
			Input.pressed.Add(key);
		}

		/// <summary>A key let go in the frame it was pressed stays held through that frame.</summary>
		public static void KeyUp(KeyCode key) {
			if (Input.pressed.Contains(key)) releaseAfterFrame.Add(key);
			else Release(key);
		}

		static void Release(KeyCode key) {
			Input.held.Remove(key);
			Input.released.Add(key);
		}
	}
}
