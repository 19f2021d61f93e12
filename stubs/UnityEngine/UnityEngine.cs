// Stand-in for the Unity engine (not Unity; it draws nothing): the members the game's scripts use,
// and Engine, through which a host builds a scene, gives input and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		static bool Gone (Object o) { return o is null || o.destroyed; }
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object a, Object b) { return ReferenceEquals(a, b) || Gone(a) && Gone(b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }

		/// <summary>A live copy of a GameObject, with copies of its components.</summary>
		public static Object Instantiate (Object original)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)");
			copy.components.Clear();
			foreach (var c in source.components)
				copy.Attach((Component)c.MemberwiseClone());
			return copy;
		}

		public static void Destroy (Object o)
		{
			o.destroyed = true;
			if (!(o is GameObject g)) return;
			Engine.objects.Remove(g);
			Engine.invokes.RemoveAll(i => ReferenceEquals(i.Item2.gameObject, g));
			foreach (var c in g.components) {
				c.destroyed = true;
				(c as MonoBehaviour)?.Call("OnDestroy");
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public T AddComponent<T> () where T : Component, new() { return (T)Attach(new T()); }

		internal Component Attach (Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Transform t) transform = t;
			if (activeSelf && Engine.objects.Contains(this)) Enable(c);
			return c;
		}

		/// <summary>Awake the first time, OnEnable each time.</summary>
		static void Enable (Component c)
		{
			if (c is MonoBehaviour b) {
				if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
				b.Call("OnEnable");
			}
		}

		public T GetComponent<T> () where T : Component
		{
			if (destroyed) throw new NullReferenceException(name + " has been destroyed");
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive (bool value)
		{
			if (value == activeSelf) return;
			activeSelf = value;
			if (value && Engine.objects.Contains(this))
				foreach (var c in components.ToList()) Enable(c);
		}

		public void SendMessage (string method, object value)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(method, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Calls the method by name after that much game time.</summary>
		public void Invoke (string method, float delay)
		{
			Engine.invokes.Add(Tuple.Create(Time.time + delay, this, method));
		}

		/// <summary>Calls a message or method by name, private ones too, if this class has it.</summary>
		internal void Call (string method, object arg = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
		}
	}

	/// <summary>Stand-in only: what the host calls to build a scene and run it.</summary>
	public static class Engine
	{
		/// <summary>The live GameObjects of the scene.</summary>
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Tuple<float, MonoBehaviour, string>> invokes = new List<Tuple<float, MonoBehaviour, string>>();

		/// <summary>A GameObject that is not in the scene: it runs and is found only through its clones.</summary>
		public static GameObject Prefab (string name)
		{
			var g = new GameObject(name);
			objects.Remove(g);
			return g;
		}

		/// <summary>Gives the next frame a pressed key and the mouse position.</summary>
		public static void Press (KeyCode key, Vector3 mouse)
		{
			Input.keys.Add(key);
			Input.mousePosition = mouse;
		}

		/// <summary>One frame: Start where due, Update, then the Invokes that have come due.</summary>
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds;
			Time.time += seconds;
			var live = objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (var b in live)
				if (Runs(b) && !b.started) { b.started = true; b.Call("Start"); }
			foreach (var b in live)
				if (Runs(b)) b.Call("Update");
			Tuple<float, MonoBehaviour, string> due;
			while ((due = invokes.Where(i => i.Item1 <= Time.time).OrderBy(i => i.Item1).FirstOrDefault()) != null) {
				invokes.Remove(due);
				due.Item2.Call(due.Item3);
			}
			Input.keys.Clear();
		}

		static bool Runs (MonoBehaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeSelf; }

		public static void Reset ()
		{
			objects.Clear();
			invokes.Clear();
			Input.keys.Clear();
			PlayerPrefs.ints.Clear();
			Time.time = 0;
		}
	}

	public struct Vector2
	{
		public float x, y;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public override string ToString () { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color Lerp (Color a, Color b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public override string ToString () { return "RGBA(" + r.ToString("0.00") + ", " + g.ToString("0.00") + ", " + b.ToString("0.00") + ", " + a.ToString("0.00") + ")"; }
	}

	public static class Time
	{
		public static float deltaTime, time, fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { Space, Mouse0 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static bool GetKeyDown (KeyCode key) { return keys.Contains(key); }
	}

	public static class Screen
	{
		public static int height = 800;
	}

	public static class Application
	{
		public static int targetFrameRate;
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		/// <summary>The upper bound is excluded.</summary>
		public static int Range (int min, int max) { return source.Next(min, max); }
	}

	public class Material : Object
	{
		public int renderQueue;
		public Material (string name) { this.name = name; }
		public Material (Material source) { name = source.name; renderQueue = source.renderQueue; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}

	public class ParticleSystem : Component
	{
		/// <summary>The particle system's own renderer, set by the host.</summary>
		public new Renderer renderer;
	}

	public class Collider : Component { }

	public class AudioSource : Component
	{
		/// <summary>How many times it played.</summary>
		public int plays;
		public void Play () { plays++; }
	}

	public class HideInInspector : Attribute { }

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt (string key) { int value; ints.TryGetValue(key, out value); return value; }
		public static void SetInt (string key, int value) { ints[key] = value; }
	}
}
