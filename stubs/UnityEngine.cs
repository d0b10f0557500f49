// Stand-in for the game engine (namespace UnityEngine): only what src/ and the start call, with a plain frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;
		public static implicit operator bool (Object o) => o != null && !o.destroyed;
		/// <summary>
		/// Destruction takes effect at once here, removing the object from the frame loop and
		/// flagging its components; Unity delays it until after the current Update loop.
		/// </summary>
		public static void Destroy (Object obj){
			obj.destroyed = true;
			if (obj is GameObject o) {
				Engine.objects.Remove(o);
				o.components.ForEach(c => c.destroyed = true);
			}
		}
		public static void Destroy (Object obj, float t) => Engine.Run(obj, Later(obj, t));
		static IEnumerator Later (Object obj, float t){
			yield return new WaitForSeconds(t);
			Destroy(obj);
		}
		public static void DontDestroyOnLoad (Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).kept = true;
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation){
			var o = (GameObject)original;
			var copy = new GameObject(o.name) { tag = o.tag };
			copy.transform.localScale = o.transform.localScale;
			copy.transform.position = position;
			foreach (var c in o.components.Skip(1)) copy.Add((Component)c.MemberwiseClone());
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform = new Transform();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public GameObject (string name){
			this.name = name;
			Add(transform);
			Engine.objects.Add(this);
		}
		internal void Add (Component c){
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Engine.Call(b, "Awake");
		}
		public T AddComponent<T> () where T : Component, new(){
			var c = new T();
			Add(c);
			return c;
		}
		public Component GetComponent (Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent (string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public T GetComponent<T> () where T : Component => (T)GetComponent(typeof(T));
		public static GameObject Find (string name) => Engine.objects.FirstOrDefault(o => o.name == name);
		/// <summary>
		/// With no object carrying the tag, this gives null; Unity instead throws for a tag that is
		/// not defined in the project.
		/// </summary>
		public static GameObject FindWithTag (string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public new string name => gameObject.name;
		public Rigidbody2D rigidbody2D => gameObject.GetComponent<Rigidbody2D>();
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine (IEnumerator routine) => Engine.Run(this, routine);
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool isKinematic;
		/// <summary>
		/// This adds the force times 0.02 straight to the velocity, as for a mass of 1 over one
		/// 0.02 s step; Unity applies the force in the next physics step and divides it by the
		/// body's mass.
		/// </summary>
		public void AddForce (Vector2 force){
			velocity.x += force.x * 0.02f;
			velocity.y += force.y * 0.02f;
		}
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class Collision2D {
		public Transform transform;
	}

	public class SpriteRenderer : Component {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Texture2D : Object { }

	public class GUIStyle { }

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y){
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z){
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static implicit operator Vector2 (Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	// Only translation and scale: the scripts rotate nothing.
	public struct Matrix4x4 {
		internal Vector3 t, s;
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { t = pos, s = s };
	}

	public struct Color {
		public float r, g, b, a;
		/// <summary>
		/// Each channel is clamped to 0 through 1 here, whereas Unity's Color constructor stores
		/// the values as given.
		/// </summary>
		public Color (float r, float g, float b, float a){
			this.r = Math.Clamp(r, 0, 1);
			this.g = Math.Clamp(g, 0, 1);
			this.b = Math.Clamp(b, 0, 1);
			this.a = Math.Clamp(a, 0, 1);
		}
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height){
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class GUI {
		public static Matrix4x4 matrix;
		// What the last frame drew, its rect under GUI.matrix, for the host to print.
		public static List<(string text, Rect rect)> drawn = new List<(string, Rect)>();
		static Rect Draw (Rect r, string text){
			r = new Rect(r.x * matrix.s.x + matrix.t.x, r.y * matrix.s.y + matrix.t.y, r.width * matrix.s.x, r.height * matrix.s.y);
			drawn.Add((text, r));
			return r;
		}
		public static void Label (Rect position, string text, GUIStyle style) => Draw(position, text);
		public static void Box (Rect position, string text, GUIStyle style) => Draw(position, text);
		public static bool Button (Rect position, Texture2D image, GUIStyle style) => Button(position, image.name);
		public static bool Button (Rect position, string text){
			var r = Draw(position, text);
			var c = Input.click;
			return c != null && c.Value.x >= r.x && c.Value.x <= r.x + r.width && c.Value.y >= r.y && c.Value.y <= r.y + r.height;
		}
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed here, where Unity reports the real display; it equals ScoreSave's
		/// orgwidth and orgheight, so that class's scale comes out 1.
		/// </summary>
		public static int width = 854, height = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape, Menu }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	// The host sets these for the next frame.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector2? click;
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches[index];
		public static bool GetKeyDown (KeyCode key) => keys.Contains(key);
	}

	public static class Time {
		public static float timeScale = 1, deltaTime;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Application {
		// Scene builders the host registers, by scene number.
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static bool hasQuit;
		public static void LoadLevel (int index){
			foreach (var o in Engine.objects.Where(o => !o.kept).ToList()) Object.Destroy(o);
			scenes[index]();
		}
		public static void Quit () => hasQuit = true;
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values are kept only in memory for the life of the process, unlike Unity, which saves
		/// PlayerPrefs to disk.
		/// </summary>
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static bool HasKey (string key) => values.ContainsKey(key);
		public static int GetInt (string key) => values.GetValueOrDefault(key);
		public static void SetInt (string key, int value) => values[key] = value;
	}

	public static class Handheld {
		public static void Vibrate () => Console.WriteLine("Vibrate");
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine(message);
	}

	public static class Mathf {
		public static float Floor (float f) => MathF.Floor(f);
		public static int FloorToInt (float f) => (int)MathF.Floor(f);
	}

	public static class Random {
		static System.Random random = new System.Random();
		/// <summary>
		/// This never returns max, unlike Unity's float Range, whose upper bound is inclusive.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	// The frame loop.
	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		static List<(Object owner, IEnumerator routine)> routines = new List<(Object, IEnumerator)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal static void Call (MonoBehaviour b, string message, params object[] args) =>
			b.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(b, args);

		static void Send (GameObject o, string message, object arg){
			foreach (var b in o.components.OfType<MonoBehaviour>().ToList()) if (b) Call(b, message, arg);
		}

		static IEnumerable<MonoBehaviour> Live () => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => b);

		internal static void Run (Object owner, IEnumerator routine){
			if (routine.MoveNext()) routines.Add((owner, routine));
		}

		public static void Frame (float seconds){
			Time.deltaTime = seconds * Time.timeScale;
			foreach (var b in Live().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in Live()) if (b.started) Call(b, "Update");
			Physics();
			foreach (var r in routines.ToList()) {
				if (r.owner && r.routine.Current is WaitForSeconds w && (w.seconds -= Time.deltaTime) > 0) continue;
				if (!r.owner || !r.routine.MoveNext()) routines.Remove(r);
			}
			GUI.drawn.Clear();
			foreach (var b in Live()) if (b.started) {
				GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
				Call(b, "OnGUI");
			}
		}

		static bool Touching (Transform a, Transform b) =>
			Math.Abs(a.position.x - b.position.x) <= (a.localScale.x + b.localScale.x) / 2 + 0.001f &&
			Math.Abs(a.position.y - b.position.y) <= (a.localScale.y + b.localScale.y) / 2 + 0.001f;

		// A falling body that meets a solid box from above rests on its top.
		static void Rest (Transform a, Transform b){
			var body = a.rigidbody2D;
			if (body == null || body.isKinematic || body.velocity.y > 0 || a.position.y <= b.position.y + b.localScale.y / 2) return;
			a.position.y = b.position.y + (b.localScale.y + a.localScale.y) / 2;
			body.velocity.y = 0;
		}

		static void Physics (){
			float dt = Time.deltaTime;
			foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null && !r.isKinematic).ToList()) {
				body.velocity.y -= 9.81f * dt;
				body.transform.position.x += body.velocity.x * dt;
				body.transform.position.y += body.velocity.y * dt;
			}
			var colliders = objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++) for (int j = i + 1; j < colliders.Count; j++) {
				Collider2D a = colliders[i], b = colliders[j];
				if (!a || !b || !Touching(a.transform, b.transform)) continue;
				bool trigger = a.isTrigger || b.isTrigger;
				if (!trigger) {
					Rest(a.transform, b.transform);
					Rest(b.transform, a.transform);
				}
				now.Add((a, b));
				if (contacts.Contains((a, b))) continue;
				if (trigger) {
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				} else {
					Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { transform = b.transform });
					Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { transform = a.transform });
				}
			}
			contacts = now;
		}
	}
}
