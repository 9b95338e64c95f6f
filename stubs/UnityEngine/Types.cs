// Stand-in for the Unity engine: values, time, input, saved settings and the plain components (no rendering, sound or gravity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 up => new Vector2(0, 1);
		public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
		public static Vector2 operator -(Vector2 v) => new Vector2(-v.x, -v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color(1, 0, 0);
		public static Color black => new Color(0, 0, 0);
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
	}

	public static class Random
	{
		private static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// The result never reaches max, because NextDouble stays below 1; Unity's float Range can
		/// return max itself.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		/// <summary>
		/// These sizes stay fixed at 1920 by 1080, unlike Unity, where they hold the real size of
		/// the screen or window.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Application
	{
		public static int targetFrameRate;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		internal static bool mouseButtonDown, mouseButtonUp, touching;
		/// <summary>
		/// Only button 0 is ever reported here, unlike Unity, which also reports the right and
		/// middle buttons (1 and 2).
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseButtonUp;

		internal static void Lift()
		{
			mouseButtonUp = touching;
			touching = false;
		}

		internal static void Clear() => mouseButtonDown = mouseButtonUp = false;
	}

	// Kept in memory for the life of the process.
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
	}

	// Keeps the parameters set on it; a trigger reads as a bool that stays set.
	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetInteger(string name, int value) => parameters[name] = value;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Nothing plays here, unlike Unity, which starts the source's clip.
		/// </summary>
		public void Play()
		{
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	// Its box is centred on its object's world position.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal bool Overlaps(BoxCollider2D o)
		{
			Vector3 a = transform.position, b = o.transform.position;
			// Sizes are compared as set, with no transform scale or collider offset applied,
			// unlike Unity, which scales the box by the object's transform.
			return Math.Abs(a.x - b.x) * 2 < size.x + o.size.x && Math.Abs(a.y - b.y) * 2 < size.y + o.size.y;
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject => collider.gameObject;
	}

	public class WWW
	{
		public static string EscapeURL(string s) => Uri.EscapeDataString(s);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	// A load happens after the current frame.
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => EngineHost.pendingScene = sceneBuildIndex;
		public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.sceneIndex };
	}
}

namespace UnityEngine.Advertisements
{
	// An ad service: always ready, shows nothing, counts what it would show.
	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool isInitialized => true;
		public static int shownCount { get; private set; }
		public static bool IsReady() => true;

		public static void Show()
		{
			shownCount++;
			Debug.Log("[an interstitial ad is shown]");
		}
	}
}
