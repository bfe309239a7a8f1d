// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here. It holds only the
// members that the game's scripts, the example and the tests call, and does their work: scenes of
// objects and scripts, the frame loop, transforms, touches, GUI buttons, PlayerPrefs kept in a file.
// Engine is the host's side of it: register scenes in build order, open one, run a frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		// Along the shorter arc, t clamped to [0, 1].
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
			double angle = Math.Acos(Math.Min(1, dot * sign)), sa = Math.Sin(angle);
			double wa = sa < 1e-6 ? 1 - t : Math.Sin((1 - t) * angle) / sa, wb = (sa < 1e-6 ? t : Math.Sin(t * angle) / sa) * sign;
			return new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public static float Abs (float f) { return Math.Abs(f); }
	}

	public class Object {
		public string name;

		// A copy named "<name>(Clone)" in the scene, with copies of the original's components.
		public static GameObject Instantiate (GameObject original) {
			GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			foreach (Component c in original.components)
				copy.components.Add(c.CopyTo(copy));
			return copy;
		}

		public static void Destroy (Object obj, float t) {
			Engine.destroys.Add(new KeyValuePair<Object, double>(obj, Time.frames + t * 60));
		}
	}

	public class GameObject : Object {
		public string tag;
		public bool activeSelf = true;
		public readonly Transform transform;
		public readonly List<Component> components = new List<Component>();

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { activeSelf = value; }
		public T GetComponent<T> () where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T> () where T : Component, new() {
			T c = new T { gameObject = this, born = Engine.frame };
			components.Add(c);
			return c;
		}

		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray())
				Engine.Call(c, methodName, value);
		}

		public static GameObject Find (string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }
	}

	public class Component : Object {
		public GameObject gameObject;
		internal int born;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }

		internal Component CopyTo (GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			c.born = Engine.frame;
			if (c is MonoBehaviour b)
				b.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.invokes.Add(new Engine.Repeat { script = this, method = methodName, due = Time.frames + time * 60, rate = repeatRate * 60 });
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Transform parent;

		public Vector3 position { get { return parent == null ? localPosition : parent.position + localPosition; } }

		// One rotation with rotation: the scripts turn about z only, and z reads back in [0, 360).
		public Vector3 localEulerAngles {
			get {
				float z = (float)(Math.Atan2(rotation.z, rotation.w) * 360 / Math.PI) % 360;
				return new Vector3(0, 0, z < 0 ? z + 360 : z);
			}
			set {
				double half = value.z * Math.PI / 360;
				rotation = new Quaternion(0, 0, (float)Math.Sin(half), (float)Math.Cos(half));
			}
		}

		public void Translate (Vector3 translation) { localPosition = localPosition + translation; }

		// Sees inactive children too.
		public Transform Find (string name) { return Engine.objects.FirstOrDefault(o => o.transform.parent == this && o.name == name)?.transform; }
	}

	public class Camera : Component {
		// One world unit is one pixel; the camera's position is the screen's centre.
		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material {
		public readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public void SetTexture (string name, Texture value) { textures[name] = value; }
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class BoxCollider2D : Component {
		public Vector2 size;
	}

	public class CircleCollider2D : Component {
		public float radius;
	}

	public class Collision { }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		// This frame's touches and keys, set by the host.
		public static Touch[] touches = new Touch[0];
		public static readonly List<KeyCode> keys = new List<KeyCode>();
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains(key); }
	}

	public static class Time {
		public static float timeScale = 1;
		// Game time in frames of 1/60 s, so that 90 frames give exactly 1.5 s.
		internal static double frames;
		public static float deltaTime { get { return timeScale / 60f; } }
		public static float time { get { return (float)(frames / 60); } }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
		public static bool lockCursor;
	}

	public static class Application {
		public static int loadedLevel;
		internal static int pending = -1;
		// Loads at the end of the frame.
		public static void LoadLevel (int index) { pending = index; }
		public static void LoadLevel (string name) { pending = Engine.levels.IndexOf(name); }
	}

	// Kept in PlayerPrefs.txt in the working folder, one KEY=VALUE a line, read at first use and
	// written back on each Set.
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static SortedDictionary<string, string> prefs;

		public static SortedDictionary<string, string> entries {
			get {
				if (prefs == null) {
					prefs = new SortedDictionary<string, string>(StringComparer.Ordinal);
					foreach (string[] pair in (File.Exists(path) ? File.ReadAllLines(path) : new string[0]).Select(line => line.Split('=', 2)))
						if (pair.Length == 2 && pair[0] != "")
							prefs[pair[0]] = pair[1];
				}
				return prefs;
			}
		}

		static void Set (string key, string value) {
			entries[key] = value;
			File.WriteAllLines(path, entries.Select(p => p.Key + "=" + p.Value));
		}

		public static void SetString (string key, string value) { Set(key, value); }
		public static void SetFloat (string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetInt (string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static string GetString (string key, string defaultValue = "") {
			string value;
			return entries.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0) {
			float value;
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0) {
			int value;
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void DeleteAll () {
			entries.Clear();
			File.Delete(path);
		}
	}

	public static class Debug {
		// The player's log.
		public static void Log (object message) { Console.Error.WriteLine(message); }
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyle {
		public TextAnchor alignment;
	}

	public class GUISkin {
		public GUIStyle label = new GUIStyle();
	}

	// Rects in screen pixels, y downwards; what is drawn is recorded for the frame.
	public static class GUI {
		public static GUISkin skin = new GUISkin();

		public static void DrawTexture (Rect position, Texture image) { Engine.drawn.Add(new KeyValuePair<Texture, Rect>(image, position)); }

		public static bool Button (Rect position, Texture image) {
			DrawTexture(position, image);
			Vector2 c = Engine.click ?? new Vector2(-1, -1);
			return c.x >= position.x && c.x < position.x + position.width && c.y >= position.y && c.y < position.y + position.height;
		}
	}

	// The host's side: the scenes in build order, the objects of the open one, and the frame.
	public static class Engine {
		internal class Repeat {
			public MonoBehaviour script;
			public string method;
			public double due, rate;
		}

		public static readonly List<string> levels = new List<string>();
		static readonly List<Action> builders = new List<Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<KeyValuePair<Texture, Rect>> drawn = new List<KeyValuePair<Texture, Rect>>();
		// This frame's click at a GUI point.
		public static Vector2? click;
		internal static int frame;
		internal static readonly List<Repeat> invokes = new List<Repeat>();
		internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();

		public static void Register (string name, Action build) {
			levels.Add(name);
			builders.Add(build);
		}

		// Starts the game on a scene: the clock and the input begin anew.
		public static void Open (string name) {
			Time.frames = 0;
			Input.touches = new Touch[0];
			Input.keys.Clear();
			click = null;
			Load(levels.IndexOf(name));
		}

		static void Load (int index) {
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			Application.pending = -1;
			Application.loadedLevel = index;
			builders[index]();
		}

		// The engine calls its messages by name, private ones too.
		internal static void Call (object target, string method, object value = null) {
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		static IEnumerable<MonoBehaviour> ActiveScripts () {
			foreach (GameObject o in objects.ToArray())
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
					if (o.activeInHierarchy && b.born < frame)
						yield return b;
		}

		public static void Frame () {
			frame++;
			Time.frames += Time.timeScale;
			foreach (MonoBehaviour b in ActiveScripts()) {
				if (!b.started) {
					b.started = true;
					Call(b, "Start");
				}
				Call(b, "Update");
			}
			foreach (Repeat r in invokes.ToArray())
				for (; r.due <= Time.frames; r.due += r.rate)
					Call(r.script, r.method);
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
				if (d.Value <= Time.frames) {
					destroys.Remove(d);
					objects.Remove(d.Key as GameObject);
				}
			drawn.Clear();
			foreach (MonoBehaviour b in ActiveScripts())
				if (b.started)
					Call(b, "OnGUI");
			Input.keys.Clear();
			click = null;
			// A finger that began or moved stays down where it is; an ended one is gone.
			Input.touches = Input.touches.Where(t => t.phase < TouchPhase.Ended).Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();
			if (Application.pending >= 0)
				Load(Application.pending);
		}
	}
}
