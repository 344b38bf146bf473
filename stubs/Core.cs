// Stand-in for the Unity engine's services that the scripts call: saved preferences, resources,
// JSON, the application and device, math and colours, sound, particles, animations with their
// events, and the Android bridge (which prints the activity that would start).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine {

	[AttributeUsage (AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName, int order = 0) {
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class DisallowMultipleComponent : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public RequireComponent (Type type) {
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	/// <summary>
	/// Kept in a file under Application.persistentDataPath, written on every change.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement> ();

		static string FilePath {
			get { return Path.Combine (Application.persistentDataPath, "playerprefs.json"); }
		}

		internal static void Load () {
			values = File.Exists (FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (FilePath)) : new Dictionary<string, JsonElement> ();
		}

		static void Set (string key, object value) {
			values[key] = JsonSerializer.SerializeToElement (value);
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllText (FilePath, JsonSerializer.Serialize (values));
		}

		public static int GetInt (string key, int defaultValue = 0) {
			JsonElement e;
			return values.TryGetValue (key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32 () : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			JsonElement e;
			return values.TryGetValue (key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString () : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Set (key, value);
		}

		public static void SetString (string key, string value) {
			Set (key, value);
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	/// <summary>
	/// Reads the game's Resources folder, copied beside the build.
	/// </summary>
	public static class Resources {
		public static T Load<T> (string path) where T : Object {
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			string file = Directory.Exists (folder) ? Directory.GetFiles (folder, Path.GetFileName (path) + ".*").FirstOrDefault () : null;
			if (file == null) {
				return null;
			}
			return (T)(Object)new TextAsset { name = path, text = File.ReadAllText (file) };
		}
	}

	/// <summary>
	/// Public fields only; fields that the JSON lacks keep their initial values.
	/// </summary>
	public static class JsonUtility {
		static readonly JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver {
				Modifiers = {
					info => {
						if (info.Kind != JsonTypeInfoKind.Object) {
							return;
						}
						for (int i = info.Properties.Count - 1; i >= 0; i--) {
							if (info.Properties[i].AttributeProvider is PropertyInfo || typeof (Object).IsAssignableFrom (info.Properties[i].PropertyType)) {
								info.Properties.RemoveAt (i);
							}
						}
					}
				}
			}
		};

		/// <summary>
		/// A text that is not JSON throws an ArgumentException, as the engine's parser does.
		/// </summary>
		public static T FromJson<T> (string json) {
			try {
				return JsonSerializer.Deserialize<T> (json, options);
			} catch (JsonException e) {
				throw new ArgumentException ("JSON parse error: " + e.Message);
			}
		}

		public static string ToJson (object obj) {
			return JsonSerializer.Serialize (obj, obj.GetType (), options);
		}
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum RuntimePlatform {
		Android,
		IPhonePlayer
	}

	/// <summary>
	/// The phone: its data folder and network come from the host's settings (GAME_DATA_PATH,
	/// GAME_OFFLINE=1); store pages and screenshots are printed.
	/// </summary>
	public static class Application {
		public delegate void AdvertisingIdentifierCallback (string advertisingId, bool trackingEnabled, string errorMsg);

		public static string persistentDataPath { get; internal set; }
		public static NetworkReachability internetReachability { get; set; }
		public static int targetFrameRate;

		public static RuntimePlatform platform {
			get { return RuntimePlatform.Android; }
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("[phone] open " + url);
		}

		/// <summary>
		/// Writes a blank placeholder file in place of the screen's picture at the end of the frame,
		/// as the engine does.
		/// </summary>
		public static void CaptureScreenshot (string filename) {
			Engine.AddTimer (null, () => {
				Directory.CreateDirectory (persistentDataPath);
				File.WriteAllBytes (Path.Combine (persistentDataPath, filename), new byte[0]);
				Console.WriteLine ("[phone] screenshot " + filename);
			}, 0, 0);
		}

		/// <summary>
		/// This device has no advertising id: the request is not supported.
		/// </summary>
		public static bool RequestAdvertisingIdentifierAsync (AdvertisingIdentifierCallback callback) {
			return false;
		}
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier {
			get { return Convert.ToHexString (System.Security.Cryptography.SHA256.HashData (System.Text.Encoding.UTF8.GetBytes (Environment.MachineName))).Substring (0, 8).ToLower (); }
		}
	}

	public static class Input {
		public static bool multiTouchEnabled;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine ("[log] " + message);
		}

		public static void LogError (object message) {
			Console.WriteLine ("[error] " + message);
		}
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) {
			return Math.Min (Math.Max (value, min), max);
		}

		public static int Clamp (int value, int min, int max) {
			return Math.Min (Math.Max (value, min), max);
		}

		public static int FloorToInt (float f) {
			return (int)Math.Floor (f);
		}

		public static int CeilToInt (float f) {
			return (int)Math.Ceiling (f);
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();

		/// <summary>
		/// The upper bound is left out.
		/// </summary>
		public static int Range (int min, int max) {
			return max <= min ? min : random.Next (min, max);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color (1, 1, 1, 1); }
		}

		public static Color black {
			get { return new Color (0, 0, 0, 1); }
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) {
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one {
			get { return new Vector3 (1, 1, 1); }
		}
	}

	public struct Bounds {
		public Vector3 min, max;

		public Bounds (Vector3 min, Vector3 max) {
			this.min = min;
			this.max = max;
		}
	}

	public class Sprite : Object {
	}

	public class Texture2D : Object {
	}

	/// <summary>
	/// A sound is printed when it plays, unless the volume is off.
	/// </summary>
	public class AudioSource : Behaviour {
		public void Play () {
			if (AudioListener.volume > 0) {
				Console.WriteLine ("[sound] " + name);
			}
		}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	/// <summary>
	/// Plays for one second after Play.
	/// </summary>
	public class ParticleSystem : Component {
		float playedAt = float.NegativeInfinity;

		public bool isPlaying {
			get { return Time.time - playedAt < 1; }
		}

		public void Play () {
			playedAt = Time.time;
		}
	}

	public class AnimationState {
		public float speed = 1;
		internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>> ();
	}

	/// <summary>
	/// Clips by name, each with the functions that its events send to this object, at their
	/// times divided by the clip's speed; playing a clip stops the one before.
	/// </summary>
	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState> ();
		public string clip = string.Empty;
		public string playing;

		public AnimationState this[string name] {
			get {
				if (!clips.ContainsKey (name)) {
					clips[name] = new AnimationState ();
				}
				return clips[name];
			}
		}

		public void AddEvent (string clipName, float time, string functionName) {
			this[clipName].events.Add (new KeyValuePair<float, string> (time, functionName));
		}

		public bool Play () {
			return Play (clip);
		}

		public bool Play (string name) {
			Stop ();
			if (!gameObject.activeInHierarchy) {
				return false;
			}
			playing = name;
			AnimationState state = this[name];
			foreach (KeyValuePair<float, string> e in state.events) {
				string function = e.Value;
				Engine.AddTimer (this, () => {
					if (gameObject.activeInHierarchy) {
						gameObject.SendMessage (function);
					}
				}, e.Key / state.speed, 0);
			}
			return true;
		}

		public void Stop () {
			Engine.timers.RemoveAll (t => t.owner == this);
			playing = null;
		}
	}

	/// <summary>
	/// Records what is set on a Java object; the activity that startActivity would start is printed
	/// with its action, type and extras.
	/// </summary>
	public class AndroidJavaObject {
		internal readonly string className;
		internal readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public AndroidJavaObject (string className, params object[] args) {
			this.className = className;
		}

		public T Call<T> (string methodName, params object[] args) {
			Call (methodName, args);
			return (T)(object)this;
		}

		public void Call (string methodName, params object[] args) {
			if (methodName == "putExtra") {
				values[args[0].ToString ()] = args[1];
			} else if (methodName == "startActivity") {
				AndroidJavaObject chooser = (AndroidJavaObject)args[0];
				AndroidJavaObject intent = (AndroidJavaObject)chooser.values["intent"];
				Console.WriteLine ("[phone] start activity \"" + chooser.values["title"] + "\": " + string.Join (", ", intent.values.Select (v => v.Key + "=" + v.Value)));
			} else if (args.Length == 1) {
				values[methodName.Substring (3).ToLower ()] = args[0];
			}
		}

		public override string ToString () {
			return values.ContainsKey ("uri") ? values["uri"].ToString () : className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) {
		}

		public T GetStatic<T> (string fieldName) {
			object value = typeof (T) == typeof (string) ? (object)(className + "." + fieldName) : new AndroidJavaObject (className + "." + fieldName);
			return (T)value;
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			AndroidJavaObject made = new AndroidJavaObject (className + "." + methodName);
			if (methodName == "parse") {
				made.values["uri"] = args[0];
			} else {
				made.values["intent"] = args[0];
				made.values["title"] = args[1];
			}
			return (T)(object)made;
		}
	}
}
