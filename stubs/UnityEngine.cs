// Stand-in for the Unity engine, which is not on these machines: only the members the game's
// scripts call, and Engine, the host part that loads levels, runs frames and feeds input.
// Nothing is rendered; what a player would see or hear is one line on standard output.
using System;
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

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Destroyed at the end of the frame, as in the engine.
		public static void Destroy(Object o) { Engine.doomed.Add(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, and only its own components. Unity's
			// Instantiate takes any Object and also copies the children.
			var copy = (GameObject)original.MemberwiseClone();
			copy.name += "(Clone)";
			copy.components = copy.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			foreach (var c in copy.components)
			{
				c.gameObject = copy;
				if (c is MonoBehaviour b) b.started = false;
			}
			copy.transform = copy.GetComponent<Transform>();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.objects.Add(copy);
			return copy;
		}

		// The scripts look for GameObjects only.
		public static Object[] FindObjectsOfType(Type type) { return Engine.objects.Where(g => g.activeInHierarchy).ToArray(); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelf = true;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type);
			c.name = name;
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// A name that no component handles is silently ignored here. Unity by default reports an
		/// error when a message has no receiver.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (var c in components.ToArray()) Engine.Call(c, methodName);
		}

		/// <summary>
		/// Matches the whole name only. Unity's Find also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Camera camera { get { return gameObject.GetComponent<Camera>(); } }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.clock + time, rate = repeatRate });
		}

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
	}

	public class Transform : Component
	{
		// Positions are world positions, also under a parent.
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		public Transform parent;

		/// <summary>
		/// Here the local position is the world position, even under a parent. In Unity it is
		/// relative to the parent.
		/// </summary>
		public Vector3 localPosition { get { return position; } set { position = value; } }

		// Turns add up per axis, which is exact for turns about one axis, as the scripts make.
		public void Rotate(Vector3 axis, float angle)
		{
			var e = rotation.eulerAngles + axis * angle;
			rotation.eulerAngles = new Vector3(e.x % 360, e.y % 360, e.z % 360);
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), 1); }

		// Points +z at the target, with no roll.
		public void LookAt(Vector3 target)
		{
			var d = target - position;
			rotation.eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	// A fixed orthographic view: the screen's height spans 10 world units around the camera, which looks along +z.
	public class Camera : Component
	{
		static float unit { get { return Screen.height / 10f; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			var c = transform.position;
			return new Ray { origin = new Vector3((p.x - Screen.width / 2f) / unit + c.x, (p.y - Screen.height / 2f) / unit + c.y, c.z) };
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3((p.x - c.x) * unit + Screen.width / 2f, (p.y - c.y) * unit + Screen.height / 2f, p.z - c.z);
		}
	}

	public class Collider : Component { }
	public class SpriteRenderer : Component { public Sprite sprite; }
	public class Sprite : Object { public Rect rect, textureRect; }
	public class AudioClip : Object { }
	public class TextMesh : Component { public string text; }

	public class AudioSource : Component
	{
		public float pitch = 1;
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound " + clip.name + " pitch " + pitch); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	// Holds the turn as Euler angles in degrees.
	public struct Quaternion { public Vector3 eulerAngles; }

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Collider collider; }

	public static class Physics
	{
		// The nearest collider of an active object whose box (localScale around its position) the ray meets within distance.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			var o = ray.origin;
			hit = new RaycastHit();
			foreach (var g in Engine.objects)
			{
				var c = g.GetComponent<Collider>();
				Vector3 p = g.transform.position, s = g.transform.localScale;
				if (c && g.activeInHierarchy && Math.Abs(o.x - p.x) <= s.x / 2 && Math.Abs(o.y - p.y) <= s.y / 2 && p.z >= o.z && p.z - o.z <= distance
					&& (!hit.collider || p.z < hit.collider.transform.position.z))
					hit.collider = c;
			}
			return hit.collider;
		}
	}

	public enum TouchPhase { Began, Moved, Ended }
	public struct Touch { public Vector2 position; public TouchPhase phase; }

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.pointer; } }
		/// <summary>
		/// The button number is ignored: every button reads the one pointer. Unity tells the
		/// buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return Engine.down; }
		public static bool GetMouseButton(int button) { return Engine.held; }
		public static bool GetMouseButtonUp(int button) { return Engine.up; }
		public static int touchCount { get { return Engine.down || Engine.held || Engine.up ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			// The index is ignored and the single pointer is returned. Unity throws for an index
			// past touchCount.
			return new Touch { position = new Vector2(Engine.pointer.x, Engine.pointer.y), phase = Engine.down ? TouchPhase.Began : Engine.up ? TouchPhase.Ended : TouchPhase.Moved };
		}
	}

	/// <summary>
	/// Plain fields that Example sets. In Unity these are read-only and come from the display.
	/// </summary>
	public static class Screen { public static int width = 1024, height = 768; }

	public static class Time { public static float timeScale = 1, deltaTime, timeSinceLevelLoad; }

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>
	/// Writes to standard error, which the tests discard.
	/// </summary>
	public static class Debug { public static void Log(object message) { Console.Error.WriteLine(message); } }

	// Kept in a file, so a later start sees them.
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Load()
		{
			// Each line is "key=int". Unity's PlayerPrefs also stores floats and strings; this one
			// keeps ints only.
			return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
		}

		public static int GetInt(string key) { int value; Load().TryGetValue(key, out value); return value; }

		public static void SetInt(string key, int value)
		{
			var prefs = Load();
			prefs[key] = value;
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void OpenURL(string url) { Console.WriteLine("URL opened " + url); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	// The engine's host part: levels, frames at 60 a second, and one pointer that is the mouse or a touch.
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Object> doomed = new List<Object>();
		internal static string levelToLoad;
		internal static float clock;
		internal static Vector3 pointer;
		internal static bool down, held, up;

		// Builders of the levels' objects, by level name in any case.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

		public static void Press(Vector3 at) { pointer = at; down = held = true; }
		public static void Release(Vector3 at) { pointer = at; held = false; up = true; }

		public static void Frame()
		{
			Time.deltaTime = Time.timeScale / 60f;
			clock += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			if (levelToLoad != null)
			{
				objects.ForEach(Gone);
				objects.Clear();
				invokes.Clear();
				doomed.Clear();
				Console.WriteLine("level loaded " + levelToLoad);
				var build = scenes[levelToLoad];
				levelToLoad = null;
				Time.timeSinceLevelLoad = 0;
				build();
			}
			var behaviours = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (var b in behaviours)
				if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
			foreach (var b in behaviours)
				if (b.started && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (var i in invokes.ToList())
				if (i.due <= clock && invokes.Contains(i))
				{
					if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
					Call(i.target, i.method);
				}
			foreach (var o in doomed.ToList())
			{
				Gone(o);
				if (o is GameObject g) objects.Remove(g);
				else if (o is Component c) c.gameObject.components.Remove(c);
			}
			doomed.Clear();
			invokes.RemoveAll(i => i.target.destroyed);
			down = up = false;
		}

		static void Gone(Object o)
		{
			o.destroyed = true;
			if (o is GameObject g) g.components.ForEach(c => c.destroyed = true);
		}

		public static void Quit()
		{
			foreach (var c in objects.SelectMany(g => g.components).ToList()) Call(c, "OnApplicationQuit");
		}

		// Scripts' messages are found by name, private ones too; a script's exception is logged and the frame goes on.
		internal static void Call(object target, string method)
		{
			var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try { if (m != null) m.Invoke(target, null); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
		}
	}
}
