// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which no machine here has: only the
// members the game's scripts call, plus Host, the host's side that the example and the tests drive
// (build scenes, load one, run frames, tap a key, deliver events). It draws, plays and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// Unity's rule: a destroyed object compares equal to null.
		static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x && this == x;
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object o)
		{
			// This destroys at once, while Unity waits until the end of the current frame. A
			// Component passed here is ignored, whereas Unity would remove it from its object.
			if (!(o is GameObject go) || go.destroyed) return;
			go.destroyed = true;
			Host.objects.Remove(go);
			foreach (var c in go.components) c.destroyed = true;
			foreach (var child in Host.objects.Where(g => ReferenceEquals(g.transform.parent, go.transform)).ToList()) Destroy(child);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// Only the original's own components are copied, not its children, whereas Unity
			// clones the whole hierarchy.
			var go = new GameObject(original.name + "(Clone)") { tag = original.tag };
			foreach (var c in original.components.Skip(1))
			{
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				if (copy is MonoBehaviour m) m.awoken = m.started = false;
				go.components.Add(copy);
			}
			go.transform.position = position;
			go.transform.rotation = rotation;
			Host.Wake();
			return go;
		}

		public static Object FindObjectOfType(Type type) =>
			Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform => (Transform)components[0];

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			AddComponent<Transform>();
		}

		public void SetActive(bool value) { activeSelf = value; if (value) Host.Wake(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Host.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		// Calls the named method on each of the object's scripts: how the host delivers physics and animation events.
		public void SendMessage(string methodName, object value = null) { foreach (var c in components.ToList()) Host.Call(c, methodName, value); }

		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public static void print(object message) => Console.WriteLine(message);
		public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Routine { owner = this, it = routine });
	}

	public class Transform : Component
	{
		Vector3 pos;
		public Transform parent;
		public Quaternion rotation = Quaternion.identity;

		// World position; moving a transform moves its children with it.
		public Vector3 position
		{
			get => pos;
			set
			{
				var delta = value - pos;
				pos = value;
				foreach (var g in Host.objects) if (ReferenceEquals(g.transform.parent, this)) g.transform.position += delta;
			}
		}

		// Turns about the vertical axis to face the target.
		public void LookAt(Transform target)
		{
			// Any height difference is ignored, while Unity's LookAt also tilts the transform
			// toward the target.
			var d = target.position - pos;
			float half = (float)Math.Atan2(d.x, d.z) / 2;
			rotation = new Quaternion { y = (float)Math.Sin(half), w = (float)Math.Cos(half) };
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			float d = Distance(current, target);
			if (d <= maxDistanceDelta) return target;
			var v = target - current;
			float k = maxDistanceDelta / d;
			return new Vector3(current.x + v.x * k, current.y + v.y * k, current.z + v.z * k);
		}

		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity => new Quaternion { w = 1 };
	}

	public static class Mathf { public static int FloorToInt(float f) => (int)Math.Floor(f); }

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }

	public static class Time { public static float timeScale = 1, deltaTime; }

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are kept in memory only and are lost when the process ends, unlike Unity, which
		/// saves them on the device.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key) => prefs.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static KeyCode released;
		public static bool GetKeyUp(KeyCode k) => released == k;
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }
	public static class Screen { public static ScreenOrientation orientation; }

	public static class AudioListener { public static float volume = 1; }

	public static class Resources
	{
		// Finds the PNG of that name in the Resources folder beside the build; null when there is none.
		public static T Load<T>(string path) where T : Object, new() =>
			File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = path } : null;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public static AudioClip lastClip;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => lastClip = clip;
	}

	public class Camera : Behaviour { public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera)); }

	public enum RigidbodyConstraints { None, FreezeAll }
	public class Rigidbody : Component { public RigidbodyConstraints constraints; }
	public class Collider : Component { }
	public class Collision { public GameObject gameObject; }

	public class Animator : Behaviour
	{
		public string state;
		public void Play(string stateName) => state = stateName;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string lastURL;
		public static bool hasQuit;
		public static void LoadLevel(string name) => Host.pending = name;
		public static void LoadLevel(int index) => Host.pending = index;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + (lastURL = url));
		/// <summary>
		/// This only sets a flag and nothing stops, while in a built Unity player Quit closes the
		/// application.
		/// </summary>
		public static void Quit() => hasQuit = true;
	}

	// The host's side: scenes by name in build order, the frame loop, key taps and coroutines.
	public static class Host
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public double at; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static object pending;
		static bool building;
		static double time;

		public static string scene => scenes[Application.loadedLevel].name;
		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		// Destroys every object of the scene and builds the named (or numbered) one; its scripts wake in the next frame.
		public static void Load(object level)
		{
			int index = level is int i ? i : scenes.FindIndex(s => s.name == (string)level);
			foreach (var go in objects.ToList()) Object.Destroy(go);
			routines.Clear();
			Application.loadedLevel = index;
			building = true;
			scenes[index].build();
			building = false;
		}

		public static void Frame() => Frame(0.02f);

		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			Wake();
			foreach (var b in Scripts()) if (!b.started && Active(b)) { b.started = true; Call(b, "Start"); }
			foreach (var b in Scripts()) if (b.started && Active(b)) Call(b, "Update");
			foreach (var r in routines.ToList()) if (r.owner.destroyed) routines.Remove(r); else if (time >= r.at) Step(r);
			if (pending != null) { var level = pending; pending = null; Load(level); }
		}

		// A key's release: the one frame in which Input.GetKeyUp answers true for it.
		public static void Tap(KeyCode key)
		{
			Input.released = key;
			Frame();
			Input.released = KeyCode.None;
		}

		static List<MonoBehaviour> Scripts() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		static bool Active(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

		internal static void Wake()
		{
			if (building) return;
			foreach (var b in Scripts())
				if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
		}

		internal static void Step(Routine r)
		{
			routines.Remove(r);
			if (!r.it.MoveNext()) return;
			r.at = time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(r);
		}

		internal static void Call(Component c, string method, object value = null)
		{
			var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && !c.destroyed) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;
		public Sprite sprite;
		// Clamped to 0..1, as in Unity.
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
	}

	public class Text : Behaviour { public string text = ""; }
	public class Button : Behaviour { public bool interactable = true; }
}
