// Stand-in for the Unity engine's object model and player loop: game objects and components,
// the MonoBehaviour messages (Awake, OnEnable, OnDisable, Start, Update), Invoke timers,
// coroutines and SendMessage, run frame by frame in simulated time by the host (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// The == operator is not overloaded here, so a destroyed object stays non-null, unlike Unity,
	/// where a destroyed object compares equal to null; the stub marks it with destroyed instead.
	/// </summary>
	public class Object {
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public override string ToString () {
			return name;
		}

		/// <summary>
		/// Destruction takes effect at once here, unlike Unity, which destroys at the end of the
		/// frame. A game object is first deactivated, which sends OnDisable, but no OnDestroy is
		/// ever sent, and a destroyed component gets neither message.
		/// </summary>
		public static void Destroy (Object obj) {
			GameObject go = obj as GameObject;
			if (go != null) {
				go.SetActive (false);
				foreach (GameObject child in go.Descendants ()) {
					child.destroyed = true;
				}
				go.transform.SetParent (null);
				Engine.roots.Remove (go);
			} else if (obj is Component) {
				((Component)obj).gameObject.components.Remove ((Component)obj);
			}
			if (obj != null) {
				obj.destroyed = true;
			}
		}

		/// <summary>
		/// Copies an object with its children and components; references inside the copy to
		/// parts of the original point at their copies, as the engine's Instantiate does.
		/// </summary>
		public static T Instantiate<T> (T original, Transform parent) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object> ();
			GameObject copy = Copy (source, parent, copies);
			foreach (Object made in copies.Values.ToList ()) {
				for (Type t = made.GetType (); t != typeof (Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue (made);
						if (value is Object && copies.ContainsKey ((Object)value)) {
							f.SetValue (made, copies[(Object)value]);
						} else if (value is Object[]) {
							Array list = (Array)((Array)value).Clone ();
							for (int i = 0; i < list.Length; i++) {
								Object item = (Object)list.GetValue (i);
								if (item != null && copies.ContainsKey (item)) {
									list.SetValue (copies[item], i);
								}
							}
							f.SetValue (made, list);
						} else if (value is Events.UnityEventBase && made is Component) {
							f.SetValue (made, ((Events.UnityEventBase)value).Copy ());
						}
					}
				}
			}
			if (Engine.loaded && copy.activeInHierarchy) {
				Engine.Activate (copy);
			}
			return (T)copies[original];
		}

		static GameObject Copy (GameObject source, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject (source.name, parent);
			copy.tag = source.tag;
			copy.active = source.active;
			copy.rectTransform.localScale = source.transform.localScale;
			copy.rectTransform.sizeDelta = ((RectTransform)source.transform).sizeDelta;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					// MemberwiseClone copies every field, private and unserialized ones too,
					// unlike Unity's Instantiate, which copies only serialized fields and leaves
					// the rest at their defaults.
					Component made = (Component)typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (c, null);
					MonoBehaviour mb = made as MonoBehaviour;
					if (mb != null) {
						mb.awoken = mb.started = false;
						Engine.behaviours.Add (mb);
					}
					made.gameObject = copy;
					copy.components.Add (made);
					copies[c] = made;
				}
			}
			foreach (Transform child in source.transform.children.ToList ()) {
				Copy (child.gameObject, copy.transform, copies);
			}
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new List<Component> ();
		internal readonly RectTransform rectTransform;

		public GameObject (string name) : this (name, null) {
		}

		public GameObject (string name, Transform parent) {
			this.name = name;
			rectTransform = new RectTransform ();
			rectTransform.gameObject = this;
			components.Add (rectTransform);
			if (parent == null) {
				Engine.roots.Add (this);
			} else {
				rectTransform.SetParent (parent);
			}
		}

		public Transform transform {
			get { return rectTransform; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (value == active || destroyed) {
				return;
			}
			bool wasActive = activeInHierarchy;
			active = value;
			if (!Engine.loaded || wasActive == activeInHierarchy) {
				return;
			}
			if (value) {
				Engine.Activate (this);
			} else {
				Engine.Deactivate (this);
			}
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb != null) {
				Engine.behaviours.Add (mb);
				if (Engine.loaded && activeInHierarchy) {
					Engine.Wake (mb);
				}
			}
			return component;
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default (T);
		}

		/// <summary>
		/// Calls the named method, public or private, on every component of this object.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			bool received = false;
			foreach (Component c in components.ToList ()) {
				if (Engine.Has (c, methodName)) {
					received = true;
					Engine.Call (c, methodName, value);
				}
			}
			if (!received) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws; an
		/// inactive match is skipped, as in Unity.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.AllObjects ().FirstOrDefault (go => go.tag == tag && go.activeInHierarchy);
		}

		internal IEnumerable<GameObject> Descendants () {
			yield return this;
			foreach (Transform child in transform.children.ToList ()) {
				foreach (GameObject go in child.gameObject.Descendants ()) {
					yield return go;
				}
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public void SendMessage (string methodName, object value = null) {
			gameObject.SendMessage (methodName, value);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform> ();
		Transform _parent;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public Transform parent {
			get { return _parent; }
			set { SetParent (value); }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			return children[index];
		}

		public void SetParent (Transform parent) {
			if (_parent != null) {
				_parent.children.Remove (this);
			} else {
				Engine.roots.Remove (gameObject);
			}
			_parent = parent;
			// Changing the parent sends no OnEnable or OnDisable. A null parent also leaves the
			// object out of Engine.roots, so AllObjects and Find no longer see it. In Unity, the
			// object would become a root of the scene, and its activity would follow the new
			// hierarchy.
			if (parent != null) {
				parent.children.Add (this);
			}
		}

		public bool IsChildOf (Transform parent) {
			return this == parent || _parent != null && _parent.IsChildOf (parent);
		}

		public void SetAsFirstSibling () {
			_parent.children.Remove (this);
			_parent.children.Insert (0, this);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2 (100, 100);
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain field, so setting it sends neither OnEnable nor OnDisable, unlike
		/// Unity's enabled property; here it only gates Start, Update and Wake.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public static void print (object message) {
			Debug.Log (message);
		}

		public void Invoke (string methodName, float time) {
			Engine.AddTimer (this, () => Engine.Call (this, methodName, null), time, 0, methodName);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.AddTimer (this, () => Engine.Call (this, methodName, null), time, repeatRate, methodName);
		}

		public void CancelInvoke () {
			Engine.timers.RemoveAll (t => t.owner == this);
		}

		public void CancelInvoke (string methodName) {
			Engine.timers.RemoveAll (t => t.owner == this && t.method == methodName);
		}

		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine ((IEnumerator)Engine.Call (this, methodName, null));
		}

		/// <summary>
		/// Runs the routine at once up to its first yield, as the engine does; an inactive object
		/// cannot start one.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because " + name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add (c);
			Engine.Step (c);
			return c;
		}

		public void StopCoroutine (Coroutine routine) {
			if (routine != null) {
				routine.done = true;
			}
		}
	}

	public class YieldInstruction {
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal float waitUntil;
		internal int frame;
	}

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	/// <summary>
	/// The host's side of the engine: loads the scene, runs its frames and finds its objects.
	/// </summary>
	public static class Engine {
		internal class Timer {
			public Component owner;
			public Action action;
			public float due;
			public float repeat;
			public string method;
		}

		internal static readonly List<GameObject> roots = new List<GameObject> ();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly List<Timer> timers = new List<Timer> ();
		internal static readonly List<Coroutine> routines = new List<Coroutine> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal static bool loaded;
		static int frame;

		/// <summary>
		/// Every error a script threw during a call from the engine, as the console shows them.
		/// </summary>
		public static readonly List<Exception> errors = new List<Exception> ();

		/// <summary>
		/// Empties the scene and starts a new run on the saved data in dataPath.
		/// </summary>
		public static void Reset (string dataPath) {
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			roots.Clear ();
			behaviours.Clear ();
			timers.Clear ();
			routines.Clear ();
			errors.Clear ();
			loaded = false;
			frame = 0;
			Time.time = 0;
			Application.persistentDataPath = dataPath;
			Application.internetReachability = Environment.GetEnvironmentVariable ("GAME_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			PlayerPrefs.Load ();
			StandIns.Reset ();
		}

		/// <summary>
		/// Wakes the scene once its fields are set: Awake and OnEnable on every active object.
		/// </summary>
		public static void Load () {
			loaded = true;
			foreach (GameObject root in roots.ToList ()) {
				if (root.activeInHierarchy) {
					Activate (root);
				}
			}
		}

		public static void Run (float seconds, float step = 1 / 30f) {
			for (float t = 0; t < seconds - 0.0001f; t += step) {
				Frame (step);
			}
		}

		public static void Frame (float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour mb in behaviours.ToList ()) {
				if (Live (mb) && !mb.started) {
					mb.started = true;
					object routine = Call (mb, "Start", null);
					if (routine is IEnumerator) {
						mb.StartCoroutine ((IEnumerator)routine);
					}
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToList ()) {
				if (Live (mb) && mb.started) {
					Call (mb, "Update", null);
				}
			}
			for (int n = 0; n < 10000; n++) {
				Timer next = timers.Where (t => t.due <= Time.time).OrderBy (t => t.due).FirstOrDefault ();
				if (next == null) {
					break;
				}
				if (next.repeat > 0) {
					next.due += next.repeat;
				} else {
					timers.Remove (next);
				}
				if (next.owner == null || !next.owner.gameObject.destroyed) {
					Guard (next.action);
				}
			}
			foreach (Coroutine c in routines.ToList ()) {
				if (!c.done && c.frame < frame && c.waitUntil <= Time.time) {
					Step (c);
				}
			}
			routines.RemoveAll (c => c.done);
		}

		public static IEnumerable<GameObject> AllObjects () {
			return roots.ToList ().SelectMany (r => r.Descendants ());
		}

		/// <summary>
		/// Finds an object by its name, or by a path of names from a parent ("Category0/Level2");
		/// an active one is preferred.
		/// </summary>
		public static GameObject Find (string path) {
			string[] names = path.Split ('/');
			return AllObjects ().Where (go => Matches (go, names)).OrderBy (go => go.activeInHierarchy ? 0 : 1).FirstOrDefault ();
		}

		static bool Matches (GameObject go, string[] names) {
			if (go.name != names[names.Length - 1]) {
				return false;
			}
			int i = names.Length - 2;
			for (Transform t = go.transform.parent; t != null && i >= 0; t = t.parent) {
				if (t.gameObject.name == names[i]) {
					i--;
				}
			}
			return i < 0;
		}

		static bool Live (MonoBehaviour mb) {
			return mb.enabled && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy && mb.gameObject.components.Contains (mb);
		}

		internal static void Activate (GameObject go) {
			if (!go.active) {
				return;
			}
			foreach (Component c in go.components.ToList ()) {
				if (c is MonoBehaviour) {
					Wake ((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.children.ToList ()) {
				Activate (child.gameObject);
			}
		}

		internal static void Wake (MonoBehaviour mb) {
			if (!mb.awoken) {
				mb.awoken = true;
				Call (mb, "Awake", null);
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy) {
				Call (mb, "OnEnable", null);
			}
		}

		internal static void Deactivate (GameObject go) {
			foreach (Component c in go.components.ToList ()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken) {
					Call (mb, "OnDisable", null);
					routines.ForEach (r => r.done |= r.owner == mb);
				}
			}
			foreach (Transform child in go.transform.children.ToList ()) {
				if (child.gameObject.active) {
					Deactivate (child.gameObject);
				}
			}
		}

		internal static void AddTimer (Component owner, Action action, float delay, float repeat, string method = null) {
			timers.Add (new Timer { owner = owner, action = action, due = Time.time + delay, repeat = repeat, method = method });
		}

		internal static void Step (Coroutine c) {
			bool more = false;
			Guard (() => more = c.routine.MoveNext ());
			if (!more) {
				c.done = true;
				return;
			}
			c.frame = frame;
			object current = c.routine.Current;
			// Only WaitForSeconds delays the routine; any other yielded value, a Coroutine
			// included, resumes it on the next frame, unlike Unity, which waits for a yielded
			// Coroutine to finish.
			if (current is WaitForSeconds) {
				c.waitUntil = Time.time + ((WaitForSeconds)current).seconds;
			}
		}

		static MethodInfo Method (Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (!methods.TryGetValue (key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (m => m.Name == name && m.GetParameters ().Length <= 1);
				}
				methods[key] = found;
			}
			return found;
		}

		internal static bool Has (object target, string name) {
			return Method (target.GetType (), name) != null;
		}

		/// <summary>
		/// Calls a method by its name with at most one argument, converted to the parameter's type;
		/// an error in the script is logged, as the engine's console does.
		/// </summary>
		internal static object Call (object target, string name, object value) {
			MethodInfo m = Method (target.GetType (), name);
			if (m == null) {
				return null;
			}
			object[] args = null;
			if (m.GetParameters ().Length == 1) {
				Type type = m.GetParameters ()[0].ParameterType;
				args = new object[] { value == null || type.IsInstanceOfType (value) ? value : Convert.ChangeType (value, type, CultureInfo.InvariantCulture) };
			}
			object result = null;
			Guard (() => result = m.Invoke (target, args));
			return result;
		}

		static void Guard (Action action) {
			try {
				action ();
			} catch (Exception e) {
				Exception inner = e is TargetInvocationException ? e.InnerException : e;
				errors.Add (inner);
				Console.Error.WriteLine ("Error: " + inner);
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	/// <summary>
	/// SessionData imports this namespace and calls nothing in it.
	/// </summary>
	public static class SceneManager {
	}
}
