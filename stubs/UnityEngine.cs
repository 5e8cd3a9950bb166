// Stand-in for the game engine: what the scripts in src/ call, and Engine, the host's side.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	public static List<GameObject> scene = new List<GameObject>();
	public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
	public static string level, pending;
	public static bool quit;
	public static float time;
	public static List<AudioClip> played = new List<AudioClip>();

	public static IEnumerable<T> All<T> () { return scene.ToList().SelectMany(o => o.components.OfType<T>()); }

	public static void Frame () {
		// A level asked for loads at the next frame.
		if (pending != null) {
			scene.Clear();
			level = pending;
			pending = null;
			levels[level]();
		}
		var behaviours = All<MonoBehaviour>().ToList();
		foreach (var b in behaviours.Where(b => b.Live && !b.started)) {
			b.started = true;
			b.Send("Start");
		}
		foreach (var b in behaviours) if (b.Live) b.Send("Update");
		foreach (var t in All<GUITexture>()) {
			if (Input.click is Vector2 click && t.enabled && t.HitTest(click)) t.gameObject.Send("OnMouseUp");
		}
		foreach (var b in behaviours) if (b.Live) b.Send("OnGUI");
		time += Time.deltaTime;
		Input.touches = new Touch[0];
		Input.keyDown = null;
		Input.click = null;
	}
}

public class Object {
	public string name;

	public static implicit operator bool (Object obj) { return obj != null; }
	/// <summary>
	/// Unlike Unity, which destroys at the end of the frame and also removes components, this stub
	/// takes a GameObject out of the scene at once and does nothing for a component.
	/// </summary>
	public static void Destroy (Object obj) { Engine.scene.Remove(obj as GameObject); }
	public static void DestroyObject (Object obj) { Destroy(obj); }

	public static Object Instantiate (Object original) {
		var from = (GameObject)original;
		var copy = new GameObject(from.name);
		copy.components.Clear();
		foreach (var c in from.components) {
			// Field initialisers run anew; public fields are copied.
			var n = (Component)Activator.CreateInstance(c.GetType());
			foreach (var f in c.GetType().GetFields()) f.SetValue(n, f.GetValue(c));
			n.gameObject = copy;
			copy.components.Add(n);
		}
		return copy;
	}
}

public class GameObject : Object {
	public string tag;
	public List<Component> components = new List<Component>();

	public GameObject (string name) {
		this.name = name;
		AddComponent<Transform>();
		Engine.scene.Add(this);
	}

	public Transform transform { get { return GetComponent<Transform>(); } }
	public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }

	public T AddComponent<T> () where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}

	public static GameObject Find (string name) { return Engine.scene.Find(o => o.name == name); }
	public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.scene.Where(o => o.tag == tag).ToArray(); }

	internal void Send (string message, params object[] args) {
		foreach (var b in components.OfType<MonoBehaviour>()) b.Send(message, args);
	}
}

public class Component : Object {
	public GameObject gameObject;
	public Transform transform { get { return gameObject.transform; } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool started;

	internal bool Live { get { return enabled && Engine.scene.Contains(gameObject); } }

	internal void Send (string message, params object[] args) {
		// Only non-public methods are found here, so a public Update or Start is never called,
		// unlike in Unity, which calls them whatever their access.
		GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, args);
	}
}

// A parent is kept, not followed.
public class Transform : Component {
	public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
	public Quaternion localRotation = new Quaternion(0, 0, 0, 1);
	public Transform parent;
	public Vector3 position { get { return localPosition; } set { localPosition = value; } }
	public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
	public Vector3 forward { get { return rotation * Vector3.forward; } }
	public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
	public void Translate (float x, float y, float z) { position += TransformDirection(new Vector3(x, y, z)); }

	// The scripts look at points at their own height.
	public void LookAt (Vector3 worldPosition) {
		Vector3 d = worldPosition - position;
		rotation = Quaternion.AngleAxis((float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), Vector3.up);
	}
}

public struct Vector2 {
	public float x, y;

	public Vector2 (float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3 {
	public static readonly Vector3 up = new Vector3(0, 1, 0), left = new Vector3(-1, 0, 0), forward = new Vector3(0, 0, 1);
	public float x, y, z;

	public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static float Distance (Vector3 a, Vector3 b) {
		Vector3 d = a - b;
		return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}

	public void Normalize () {
		float length = Distance(this, new Vector3());
		if (length > 0) this = this * (1 / length);
	}

	public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator * (Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	public override string ToString () { return $"({x:0.0}, {y:0.0}, {z:0.0})"; }
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion AngleAxis (float angle, Vector3 axis) {
		axis.Normalize();
		double half = angle * Math.PI / 360;
		float s = (float)Math.Sin(half);
		return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
	}

	public static Quaternion operator * (Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator * (Quaternion q, Vector3 v) {
		Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
		return new Vector3(r.x, r.y, r.z);
	}
}

public struct Color {
	public float a;
}

public struct Rect {
	public float x, y, width, height;

	public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	internal bool Contains (Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
}

public static class Mathf {
	public static float Abs (float f) { return Math.Abs(f); }
	public static float Clamp (float value, float min, float max) { return Math.Clamp(value, min, max); }
	public static float Ceil (float f) { return (float)Math.Ceiling(f); }
}

public static class Random {
	static System.Random random = new System.Random();
	public static float value { get { return (float)random.NextDouble(); } }
}

public static class Time {
	/// <summary>
	/// A fixed step, unlike Unity, where deltaTime is the measured length of the last frame.
	/// </summary>
	public static float deltaTime = 0.05f;
}

public static class Debug {
	public static void Log (object message) { Console.WriteLine(message); }
}

public enum TouchPhase { Began, Moved }

public enum KeyCode { Escape }

public struct Touch {
	public Vector2 position, deltaPosition;
	public TouchPhase phase;
}

public static class Input {
	public static Touch[] touches = new Touch[0];
	public static KeyCode? keyDown;
	public static Vector2? click;
	public static Dictionary<string, float> axes = new Dictionary<string, float>();

	public static int touchCount { get { return touches.Length; } }
	public static Touch GetTouch (int index) { return touches[index]; }
	public static bool GetKeyDown (KeyCode key) { return keyDown == key; }
	/// <summary>
	/// Returns the raw value clamped to -1..1, without the smoothing Unity applies to keyboard
	/// axes.
	/// </summary>
	public static float GetAxis (string axisName) { return Mathf.Clamp(axes.GetValueOrDefault(axisName), -1, 1); }
}

public static class iPhoneInput {
	public static Vector3 acceleration;
}

public static class GUI {
	// GUI rects count from the top of the 480 pixel high screen.
	const float screenHeight = 480;

	public static bool Button (Rect position, string text) {
		// This stub draws nothing and returns true in the frame a click lands inside the rect;
		// GUI.Button in Unity also draws the button.
		return Input.click is Vector2 click && position.Contains(new Vector2(click.x, screenHeight - click.y));
	}
}

public class GUITexture : Behaviour {
	public Color color;
	public Rect pixelInset;

	public bool HitTest (Vector2 screenPosition) { return pixelInset.Contains(screenPosition); }
}

public class GUIText : Component {
	public string text;
}

public class Light : Behaviour {}

public class MeshRenderer : Behaviour {}

public class Camera : Behaviour {}

public class Rigidbody : Component {
	public bool freezeRotation;
}

public class AudioClip : Object {
	public float length;
}

public class AudioSource : Behaviour {
	public bool loop;
	public AudioClip clip;
	float until;

	public bool isPlaying { get { return Engine.time < until; } }
	public void Play () { Begin(clip, loop ? float.PositiveInfinity : clip.length); }
	public void PlayOneShot (AudioClip clip) { Begin(clip, clip.length); }
	public void Stop () { until = 0; }

	void Begin (AudioClip clip, float length) {
		until = Math.Max(until, Engine.time + length);
		Engine.played.Add(clip);
	}
}

// Upright circles: the position's x and z, and a radius.
public class Collider : Component {
	public float radius = 0.5f;
	public bool isTrigger;

	internal static float Flat (Vector3 a, Vector3 b) { return Vector3.Distance(new Vector3(a.x, 0, a.z), new Vector3(b.x, 0, b.z)); }
}

public class CharacterController : Collider {
	public void Move (Vector3 motion) {
		transform.position += motion;
		// Unlike Unity, which stops at solid colliders and sends OnTriggerEnter once on entering,
		// this stub passes through everything and sends OnTriggerEnter on every move that ends
		// overlapping a trigger.
		foreach (var c in Engine.All<Collider>().Where(c => c.isTrigger && Flat(c.transform.position, transform.position) < c.radius + radius)) {
			c.gameObject.Send("OnTriggerEnter", this);
		}
	}
}

public struct RaycastHit {}

public static class Physics {
	public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
		hitInfo = new RaycastHit();
		direction.y = 0;
		direction.Normalize();
		foreach (var c in Engine.All<Collider>()) {
			// A collider holding the origin is passed by.
			Vector3 to = c.transform.position - origin;
			Vector3 nearest = origin + direction * Mathf.Clamp(to.x * direction.x + to.z * direction.z, 0, maxDistance);
			if (!c.isTrigger && Collider.Flat(to, new Vector3()) > c.radius && Collider.Flat(c.transform.position, nearest) <= c.radius) return true;
		}
		return false;
	}
}

public static class PlayerPrefs {
	static Dictionary<string, int> ints = new Dictionary<string, int>();

	/// <summary>
	/// Values live only in memory for this process, unlike Unity, which saves PlayerPrefs between
	/// runs.
	/// </summary>
	public static int GetInt (string key) { return ints.GetValueOrDefault(key); }
	public static void SetInt (string key, int value) { ints[key] = value; }
}

public static class Resources {
	public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

	/// <summary>
	/// A missing path throws KeyNotFoundException here, whereas Unity's Resources.Load returns
	/// null.
	/// </summary>
	public static Object Load (string path) { return prefabs[path]; }
}

public static class Application {
	public static void LoadLevel (string name) { Engine.pending = name; }
	public static void Quit () { Engine.quit = true; }
}

public class AddComponentMenu : Attribute {
	public AddComponentMenu (string menuName) {}
}

}
