// Stand-in for the Unity engine: the members the scripts call, and Engine, a frame stepper for the start
// and the tests. Transforms turn only about the vertical axis, as the scripts do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3 {
	public float x, y, z;
	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator * (Vector3 a, float t) => new Vector3 (a.x * t, a.y * t, a.z * t);
	public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);
	public override string ToString () => $"({x:F2}, {y:F2}, {z:F2})";
}

public static class Mathf {
	public const float Deg2Rad = (float)(Math.PI / 180);
	public static float Sin (float f) => (float)Math.Sin (f);
	public static float Cos (float f) => (float)Math.Cos (f);
}

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float time { get; internal set; }
}

public static class Debug {
	public static void Log (object message) => Console.WriteLine (message);
}

public enum KeyCode { None, Escape = 27 }

public static class Input {
	internal static KeyCode down;
	public static bool GetKeyDown (KeyCode key) => key == down;
}

public class Object {
	public string name;
	/// <summary>
	/// Unity clones the object with its components and children; here the copy is a new empty
	/// object that takes only the position.
	/// </summary>
	public static Object Instantiate (Object original) {
		var copy = new GameObject (original.name + "(Clone)");
		copy.transform.position = ((GameObject)original).transform.position;
		return copy;
	}
	public static Object FindObjectOfType (Type type) => Engine.objects.SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
}

public class Sprite : Object { }

public class GameObject : Object {
	internal readonly List<Component> components = new List<Component> ();
	public Transform transform { get; }
	public bool activeSelf { get; private set; } = true;
	public GameObject (string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Engine.objects.Add (this);
	}
	public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
	public T AddComponent<T> () where T : Component, new() {
		var component = new T { gameObject = this };
		components.Add (component);
		(component as MonoBehaviour)?.Call ("Awake");
		return component;
	}
	public void SetActive (bool value) { activeSelf = value; }
	public static GameObject Find (string name) => Engine.objects.FirstOrDefault (g => g.activeSelf && g.name == name);
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
}

public class Transform : Component {
	Transform parentTransform;
	float localYaw;
	public Vector3 localPosition;
	float yaw => (parentTransform == null ? 0 : parentTransform.yaw) + localYaw;
	// Keeps the world position, as in the engine.
	public Transform parent {
		get { return parentTransform; }
		set {
			var place = position;
			parentTransform = value;
			position = place;
		}
	}
	public Vector3 position {
		get { return parentTransform == null ? localPosition : parentTransform.position + Turn (localPosition, parentTransform.yaw); }
		set { localPosition = parentTransform == null ? value : Turn (value - parentTransform.position, -parentTransform.yaw); }
	}
	public Vector3 eulerAngles {
		get { return new Vector3 (0, (yaw % 360 + 360) % 360, 0); }
		set { localYaw = value.y - yaw + localYaw; }
	}
	// Clockwise seen from above.
	static Vector3 Turn (Vector3 v, float deg) {
		float c = Mathf.Cos (deg * Mathf.Deg2Rad), s = Mathf.Sin (deg * Mathf.Deg2Rad);
		return new Vector3 (v.x * c + v.z * s, v.y, v.z * c - v.x * s);
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds (float seconds) { this.seconds = seconds; }
}

public class MonoBehaviour : Behaviour {
	internal bool started;
	readonly List<(float due, IEnumerator routine)> waiting = new List<(float, IEnumerator)> ();
	/// <summary>
	/// Only non-public methods are found, so a public Awake, Start or Update never runs here,
	/// though Unity calls them.
	/// </summary>
	internal void Call (string method) => GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke (this, null);
	// Runs the routine up to its first yield; Engine.Step resumes it when its wait is over.
	public void StartCoroutine (IEnumerator routine) {
		if (routine.MoveNext ()) waiting.Add ((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
	}
	internal void Resume () {
		foreach (var w in waiting.FindAll (w => w.due <= Time.time)) {
			waiting.Remove (w);
			StartCoroutine (w.routine);
		}
	}
}

// Kept in PlayerPrefs.txt in the working folder, one key=value a line.
public static class PlayerPrefs {
	const string file = "PlayerPrefs.txt";
	static Dictionary<string, string> saved;
	static Dictionary<string, string> Saved => saved ??= (File.Exists (file) ? File.ReadAllLines (file) : new string[0])
		.Where (line => line.Contains ('=')).ToDictionary (line => line.Split ('=')[0], line => line.Split ('=')[1]);
	public static int GetInt (string key) => int.TryParse (GetString (key), out var v) ? v : 0;
	public static float GetFloat (string key) => float.TryParse (GetString (key), out var v) ? v : 0f;
	public static string GetString (string key) => Saved.TryGetValue (key, out var v) ? v : "";
	public static void SetInt (string key, int value) => SetString (key, value + "");
	public static void SetString (string key, string value) {
		Saved[key] = value;
		File.WriteAllLines (file, Saved.Select (p => p.Key + "=" + p.Value));
	}
	/// <summary>
	/// Empties memory only; the file keeps the keys until the next Set rewrites it, while Unity
	/// deletes them.
	/// </summary>
	public static void DeleteAll () { saved = new Dictionary<string, string> (); }
}

public static class Application {
	public static string loadedLevelName { get; internal set; }
	/// <summary>
	/// Only records and prints the name; unlike Unity, no scene loads and no object is destroyed.
	/// </summary>
	public static void LoadLevel (string name) {
		loadedLevelName = name;
		Console.WriteLine ("LoadLevel " + name);
	}
}

// The engine's own part, for the start and the tests.
public static class Engine {
	public static readonly List<GameObject> objects = new List<GameObject> ();
	// One frame: Start, Update, then the routines whose wait is over.
	public static void Step (float deltaTime, KeyCode keyDown = KeyCode.None) {
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		Input.down = keyDown;
		var live = objects.SelectMany (g => g.components).OfType<MonoBehaviour> ().ToList ();
		foreach (var b in live) if (!b.started) {
			b.started = true;
			b.Call ("Start");
		}
		// Disabled behaviours and inactive objects are updated too, which Unity skips.
		live.ForEach (b => b.Call ("Update"));
		live.ForEach (b => b.Resume ());
		Input.down = KeyCode.None;
	}
	public static void Reset () {
		objects.Clear ();
		Application.loadedLevelName = null;
	}
}
