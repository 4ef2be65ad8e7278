// A plain stand-in for the Unity engine, which is not rebuilt here: the objects, messages, frames,
// level loading, input and PlayerPrefs that src/ calls, and the few members that the host
// (example/) needs to build a level, run frames and hold keys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	internal bool destroyed;

	// As in Unity, a destroyed object tests false.
	public static implicit operator bool (Object o) => o != null && !o.destroyed;

	// Marks the object now; Application.Frame removes it at the frame's end.
	public static void Destroy (GameObject g) {
		foreach (Object o in g.components.Append<Object> (g)) o.destroyed = true;
	}

	public static Object Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
		var g = new GameObject (original.name) { tag = original.tag };
		g.transform.position = position;
		g.components.AddRange (original.components.Select (c => c.Clone (g)));
		g.Activate ();
		return g;
	}

	// The components of the live, active objects, in the order the objects were made.
	internal static IEnumerable<Component> Live () =>
		GameObject.level.ToList ().SelectMany (g => g.components.ToList ()).Where (c => !c.destroyed && c.gameObject.activeSelf);

	public static T[] FindObjectsOfType<T> () => Live ().OfType<T> ().ToArray ();
	public static T FindObjectOfType<T> () => FindObjectsOfType<T> ().FirstOrDefault ();
	public static Object FindObjectOfType (Type type) => Live ().FirstOrDefault (type.IsInstanceOfType);
}

public class GameObject : Object {
	internal static List<GameObject> level = new ();
	internal List<Component> components = new ();
	public string name;
	public string tag = "Untagged";
	public Transform transform { get; }
	public bool activeSelf { get; private set; } = true;
	public bool activeInHierarchy => activeSelf;
	public GameObject gameObject => this;

	public GameObject (string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		level.Add (this);
	}

	public T AddComponent<T> () where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add (c);
		if (activeSelf && !Application.building) c.Enable ();
		return c;
	}

	public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

	public void SetActive (bool value) {
		if (activeSelf == value) return;
		activeSelf = value;
		if (value) Activate ();
	}

	// Awake once, then OnEnable; a level's objects get them once its builder has made them all.
	internal void Activate () {
		if (!Application.building) foreach (var c in components.ToList ()) c.Enable ();
	}

	public void SendMessage (string methodName, object value) {
		foreach (var c in components.ToList ()) c.Send (methodName, value);
	}
}

public class Component : Object {
	internal bool awake, started;
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public AudioSource audio => GetComponent<AudioSource> ();
	public Camera camera => GetComponent<Camera> ();

	public T GetComponent<T> () => gameObject.GetComponent<T> ();

	// Calls the named method, public or not, if this component has it.
	internal void Send (string method, params object[] args) =>
		GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke (this, args);

	internal void Enable () {
		if (!awake) { awake = true; Send ("Awake"); }
		Send ("OnEnable");
	}

	internal void StartOnce () {
		if (!started) { started = true; Send ("Start"); }
	}

	internal Component Clone (GameObject g) {
		var c = (Component) MemberwiseClone ();
		c.gameObject = g;
		c.awake = c.started = false;
		return c;
	}
}

public class Transform : Component {
	public Vector3 position;
	public Vector3 localScale = new (1, 1, 1);

	public void Translate (Vector3 v) => position = new (position.x + v.x, position.y + v.y, position.z + v.z);
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	public void Invoke (string methodName, float time) => Application.invokes.Add ((this, methodName, Time.time + time));
}

public class Collider2D : Behaviour { }

public class Rigidbody2D : Component {
	public Vector2 velocity;

	// Mass 1: the force changes the velocity over this frame's time.
	public void AddForce (Vector2 force) => velocity += force * Time.deltaTime;
}

public class Animator : Behaviour {
	public HashSet<string> triggers = new ();
	public void SetTrigger (string name) => triggers.Add (name);
	public void ResetTrigger (string name) => triggers.Remove (name);
}

public class AudioSource : Behaviour {
	public bool isPlaying { get; private set; }
	public void Play () => isPlaying = true;
	public void Stop () => isPlaying = false;
}

public static class AudioListener {
	public static float volume = 1;
}

public class Camera : Behaviour {
	public Rect rect = new (0, 0, 1, 1);
	public float orthographicSize = 5;

	public static Camera main => FindObjectsOfType<Camera> ().FirstOrDefault (c => c.tag == "MainCamera");

	// An orthographic camera that fills the screen.
	public Vector3 WorldToScreenPoint (Vector3 p) {
		float k = Screen.height / (2 * orthographicSize);
		Vector3 o = transform.position;
		return new ((p.x - o.x) * k + Screen.width / 2f, (p.y - o.y) * k + Screen.height / 2f, p.z - o.z);
	}
}

public static class Screen {
	public static int width = 800, height = 600;
}

public static class Application {
	public static int loadedLevel;
	// Set by Quit, for the host to end.
	public static bool quitting;
	// The host's level builders, by index.
	public static Dictionary<int, Action> levels = new ();
	internal static bool building;
	internal static List<(MonoBehaviour behaviour, string method, float at)> invokes = new ();

	public static void Quit () => quitting = true;

	public static void LoadLevel (int index) {
		foreach (var g in GameObject.level) Object.Destroy (g);
		GameObject.level.Clear ();
		invokes.Clear ();
		loadedLevel = index;
		building = true;
		levels[index] ();
		building = false;
		foreach (var g in GameObject.level.ToList ()) if (g.activeSelf) g.Activate ();
	}

	// One frame: Start, the host's physics (its contacts), Update, LateUpdate, the bodies' moves,
	// the due Invoke calls, then what was destroyed goes.
	public static void Frame (Action physics) {
		Time.deltaTime = Time.timeScale / 60f;
		Time.time += Time.deltaTime;
		foreach (var c in Object.Live ()) c.StartOnce ();
		physics ();
		foreach (var c in Object.Live ()) {
			c.StartOnce ();
			c.Send ("Update");
		}
		foreach (var c in Object.Live ()) c.Send ("LateUpdate");
		foreach (var body in Object.FindObjectsOfType<Rigidbody2D> ()) body.transform.Translate (body.velocity * Time.deltaTime);
		foreach (var i in invokes.Where (i => i.at <= Time.time).ToList ()) {
			invokes.Remove (i);
			if (i.behaviour) i.behaviour.Send (i.method);
		}
		GameObject.level.RemoveAll (g => g.destroyed);
	}
}

public static class Time {
	public static float timeScale = 1, deltaTime, time;
}

public enum KeyCode { LeftArrow, RightArrow, Escape }

public static class Input {
	// The keys the host holds down.
	public static HashSet<KeyCode> held = new ();
	public static bool GetKey (KeyCode key) => held.Contains (key);
}

public static class PlayerPrefs {
	static Dictionary<string, int> ints = new ();
	public static int GetInt (string key) => ints.GetValueOrDefault (key);
	public static void SetInt (string key, int value) => ints[key] = value;
}

public static class Random {
	static System.Random random = new ();
	public static int Range (int min, int max) => random.Next (min, max);
}

public record struct Vector2 (float x, float y) {
	public static readonly Vector2 up = new (0, 1), right = new (1, 0), zero;
	public static Vector2 operator + (Vector2 a, Vector2 b) => new (a.x + b.x, a.y + b.y);
	public static Vector2 operator * (Vector2 v, float f) => new (v.x * f, v.y * f);
	public static Vector2 operator - (Vector2 v) => v * -1;
	public static implicit operator Vector3 (Vector2 v) => new (v.x, v.y, 0);
}

public record struct Vector3 (float x, float y, float z);

public struct Quaternion {
	public static Quaternion identity;
}

public record struct Rect (float x, float y, float width, float height);

public class ExecuteInEditMode : Attribute { }

public class RequireComponent : Attribute {
	public RequireComponent (Type type) { }
}

public class AddComponentMenu : Attribute {
	public AddComponentMenu (string menuName) { }
}
}
