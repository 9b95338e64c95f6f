// Stand-in for the Unity engine: objects, components, the script lifecycle, frames, plain 2D contacts and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661
	public class Object
	{
		/// <summary>
		/// A component's name is its own unset field here, whereas Unity returns its GameObject's
		/// name.
		/// </summary>
		public string name;
		internal virtual bool Alive => true;

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => a is null || !a.Alive ? b is null || !b.Alive : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Only GameObjects are destroyed here, at once and without OnDestroy; Unity also removes
		/// components, and destroys at the end of the frame, so the object still compares non-null
		/// until then.
		/// </summary>
		public static void Destroy(Object obj) => EngineHost.Destroy(obj as GameObject);
		/// <summary>
		/// Casts to GameObject, so a component argument throws here, while Unity keeps that
		/// component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;

		public static T[] FindObjectsOfType<T>() where T : Object =>
			EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
	}
#pragma warning restore 660, 661

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag is not defined.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed, kept;
		private bool active = true;

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			components.Add(transform);
			EngineHost.objects.Add(this);
			foreach (Type type in types.Where(t => t != typeof(RectTransform)))
				AddComponent(type);
		}

		internal override bool Alive => !destroyed;
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				EngineHost.Activate(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (c is BoxCollider2D box)
				EngineHost.colliders.Add(box);
			if (c is MonoBehaviour m)
			{
				EngineHost.behaviours.Add(m);
				if (!EngineHost.building && activeInHierarchy)
					EngineHost.Wake(m);
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// A path such as "Canvas/HUDPanel/HP" starts at a root; a plain name is any object. Active objects only; the first created wins.
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject o in EngineHost.objects)
			{
				if (o.name != path[0] || (path.Length > 1 && o.transform.parent != null))
					continue;
				Transform t = o.transform;
				foreach (string part in path.Skip(1))
					t = t?.FindChild(part);
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => EngineHost.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal override bool Alive => gameObject.Alive;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub: turning it off neither calls OnDisable nor stops Update,
		/// unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, live, started;

		public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, Time.time + time));
		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)EngineHost.Method(GetType(), methodName).Invoke(this, null));
		/// <summary>
		/// Starts even on an inactive object here; Unity refuses to start a coroutine on an
		/// inactive GameObject.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var r = new EngineHost.Routine { owner = this, it = routine };
			EngineHost.routines.Add(r);
			EngineHost.Step(r);
		}

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			// Keeps the local position, so the world position shifts; assigning parent in Unity
			// keeps the world position.
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		// World position: the parent's, plus the local position scaled (a parent's negative x scale mirrors its children).
		public Vector3 position
		{
			// No rotation is applied here, unlike Unity.
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
			set
			{
				Vector3 d = parent == null ? value : value - parent.position, s = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
		public void Translate(Vector3 translation) => position += translation;
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}

	// The host's part, not Unity's API: registers the scene builder, loads scene 0 and runs frames.
	public static class EngineHost
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public int frame;
			public float until;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<BoxCollider2D> colliders = new List<BoxCollider2D>();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static bool building;
		internal static int sceneIndex, frame;
		internal static int? pendingScene;
		private static readonly List<GameObject> dead = new List<GameObject>();
		private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static Action<int> sceneBuilder;

		// A new process: everything, PlayerPrefs and time included, starts afresh; then scene 0 is built.
		public static void Start(Action<int> builder)
		{
			foreach (GameObject o in objects.ToList())
				Mark(o);
			Purge();
			invokes.Clear();
			routines.Clear();
			touching.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0;
			Time.timeScale = 1;
			Input.Lift();
			Input.Clear();
			sceneBuilder = builder;
			Load(0);
		}

		public static void Touch(float x, float y)
		{
			Input.mouseButtonDown = !Input.touching;
			Input.touching = true;
			Input.mousePosition = new Vector3(x, y, 0);
		}

		public static void Lift() => Input.Lift();

		public static void RunFrame(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			StartScripts();
			// Only Start, Update, invokes, coroutines and contacts run here, in that order.
			// FixedUpdate and LateUpdate are never sent, and Unity delivers physics contacts
			// before Update.
			foreach (MonoBehaviour m in behaviours.ToList().Where(m => m.live && m.started))
				Send(m, "Update");
			foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner.Alive)
					Send(i.owner, i.method);
			}
			foreach (Routine r in routines.ToList().Where(r => routines.Contains(r) && Ready(r)))
				Step(r);
			Contacts();
			Input.Clear();
			Purge();
			if (pendingScene != null)
			{
				int index = pendingScene.Value;
				pendingScene = null;
				foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
					Destroy(o);
				Purge();
				Load(index);
			}
		}

		// Start comes before a script's first Update, and before a new scene is first seen.
		private static void StartScripts()
		{
			foreach (MonoBehaviour m in behaviours.ToList().Where(m => m.live && !m.started))
			{
				m.started = true;
				Send(m, "Start");
			}
		}

		private static void Load(int index)
		{
			sceneIndex = index;
			building = true;
			try
			{
				sceneBuilder(index);
			}
			finally
			{
				building = false;
			}
			foreach (GameObject o in objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList())
				Activate(o, true);
			StartScripts();
		}

		internal static void Activate(GameObject go, bool on)
		{
			if (building)
				return;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (on != go.activeInHierarchy)
					return;
				if (on)
					Wake(m);
				else if (m.live)
				{
					m.live = false;
					routines.RemoveAll(r => r.owner == m);
					Send(m, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToList().Where(c => c.gameObject.activeSelf))
				Activate(child.gameObject, on);
		}

		internal static void Wake(MonoBehaviour m)
		{
			if (!m.awake)
			{
				m.awake = true;
				Send(m, "Awake");
			}
			if (!m.live && m.gameObject.activeInHierarchy)
			{
				m.live = true;
				Send(m, "OnEnable");
			}
		}

		internal static void Destroy(GameObject go)
		{
			if (go == null)
				return;
			if (go.activeInHierarchy)
				Activate(go, false);
			Mark(go);
		}

		private static void Mark(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			dead.Add(go);
			foreach (Transform child in go.transform.children)
				Mark(child.gameObject);
		}

		// Destroyed objects leave their parents' child lists at the end of the frame, as in Unity.
		private static void Purge()
		{
			foreach (GameObject o in dead)
				o.transform.parent?.children.Remove(o.transform);
			dead.Clear();
			behaviours.RemoveAll(m => !m.Alive);
			colliders.RemoveAll(c => !c.Alive);
			invokes.RemoveAll(i => !i.owner.Alive);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo mi))
			{
				for (Type t = type; t != null && mi == null; t = t.BaseType)
					mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[(type, name)] = mi;
			}
			return mi;
		}

		// A script's exception is logged and the frame goes on, as in Unity.
		internal static void Send(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi = Method(m.GetType(), name);
			if (mi == null || mi.GetParameters().Length != args.Length)
				return;
			try
			{
				mi.Invoke(m, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}

		internal static void Step(Routine r)
		{
			bool more;
			try
			{
				more = r.it.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log(e);
				more = false;
			}
			if (!more)
			{
				routines.Remove(r);
				return;
			}
			r.frame = frame;
			if (r.it.Current is WaitForSeconds w)
				r.until = Time.time + w.seconds;
		}

		private static bool Ready(Routine r) => r.it.Current switch
		{
			WaitForSeconds => Time.time >= r.until,
			AsyncOperation op => op.isDone,
			_ => frame > r.frame,
		};

		private static void Contacts()
		{
			List<BoxCollider2D> live = colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
			var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if (live[i].Overlaps(live[j]))
						now.Add((live[i], live[j]));
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList())
				Contact(p, "Enter");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
				Contact(p, "Exit");
			touching = now;
		}

		private static void Contact((BoxCollider2D a, BoxCollider2D b) p, string phase)
		{
			// Any two overlapping enabled boxes get messages here, and solid ones are never pushed
			// apart; Unity needs a Rigidbody2D in the pair and resolves solid collisions.
			bool trigger = p.a.isTrigger || p.b.isTrigger;
			foreach (var (to, other) in new[] { (p.a, p.b), (p.b, p.a) })
				foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().Where(m => m.live).ToList())
					Send(m, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", trigger ? other : new Collision2D { collider = other });
		}
	}
}
