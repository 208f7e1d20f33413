// Stand-in for the Unity engine's scripting API: Unity itself is not rebuilt here. It holds only the
// types and members that src/ and the other stand-ins call; the Player beside it runs the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }

		/// <summary>
		/// As Unity: the low edges are inside, the high edges outside.
		/// </summary>
		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180.0);

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}
	}

	public static class Time
	{
		/// <summary>
		/// The player runs fixed frames of 1/60 s.
		/// </summary>
		public static float deltaTime = 1f / 60f;
	}

	public static class Screen
	{
		public static int width;
		public static int height;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}
	}

	public static class Application
	{
		/// <summary>
		/// There is no browser here: the address is printed.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("url: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("log: " + message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("warning: " + message);
		}
	}

	public class Camera
	{
		public Color backgroundColor = Color.black;
	}

	public class WebCamTexture
	{
	}

	/// <summary>
	/// Kept in memory; the player reads them from a file at start and writes them back at the end.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return _values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { _values[key] = value; }

		public static string GetString(string key)
		{
			return _values.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
		}

		public static void SetString(string key, string value) { _values[key] = value; }

		public static void DeleteAll() { _values.Clear(); }

		internal static void Load(string path)
		{
			DeleteAll();
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3)
				{
					continue;
				}
				if (p[1] == "int")
				{
					_values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				}
				else
				{
					_values[p[0]] = p[2];
				}
			}
		}

		internal static void Save(string path)
		{
			File.WriteAllLines(path, _values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + kv.Value));
		}
	}

	public class MonoBehaviour
	{
		public GameObject gameObject { get; internal set; }

		internal bool started;

		public void Invoke(string methodName, float time)
		{
			gameObject.invokes.Add(new GameObject.Invocation { target = this, method = methodName, time = time });
		}

		/// <summary>
		/// Unity calls its messages by name, private ones too; a component without one is skipped.
		/// </summary>
		internal void SendMessage(string name, params object[] args)
		{
			MethodInfo m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.GetParameters().Length == args.Length)
			{
				try
				{
					m.Invoke(this, args);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}
	}

	public class GameObject
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
		internal readonly List<Invocation> invokes = new List<Invocation>();

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			component.SendMessage("Awake");
			component.SendMessage("OnEnable");
			return component;
		}

		internal void SendMessageToAll(string name, params object[] args)
		{
			foreach (MonoBehaviour c in components.ToArray())
			{
				c.SendMessage(name, args);
			}
		}

		/// <summary>
		/// One frame: Start for each component not started yet (also those that a Start adds),
		/// then Update for all, then the invoked methods that are due.
		/// </summary>
		internal void RunFrame()
		{
			MonoBehaviour next;
			while ((next = components.FirstOrDefault(c => !c.started)) != null)
			{
				next.started = true;
				next.SendMessage("Start");
			}
			foreach (MonoBehaviour c in components.ToArray())
			{
				c.SendMessage("Update");
			}
			foreach (Invocation inv in invokes.ToArray())
			{
				inv.time -= Time.deltaTime;
				if (inv.time <= 0f)
				{
					invokes.Remove(inv);
					inv.target.SendMessage(inv.method);
				}
			}
		}
	}
}
