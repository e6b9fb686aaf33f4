// Stand-in for the Unity engine (UnityEngine): a plain headless replacement, not a rebuilt engine.
// It keeps objects, components, the hierarchy, the player loop (Awake, Start, Update, coroutines,
// destroys at frame end), Instantiate and Resources reading text from the output folder. There is
// no rendering, sound or animation: Animator, AudioSource and Sprite keep state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static T Instantiate<T>(T original) where T : Object
		{
			var go = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			var clone = Engine.CloneHierarchy(go, null, map);
			clone.name = go.name + "(Clone)";
			Engine.CopyFields(map);
			if (clone.activeInHierarchy) Engine.Activate(clone);
			return (T)map[original];
		}

		public static void Destroy(Object o)
		{
			if (o) Engine.destroyQueue.Add(o);
		}

		public static void DontDestroyOnLoad(Object o) { }
	}

	public class ScriptableObject : Object { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component { }

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal double wakeTime;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		/// <summary>
		/// Starts even when the object is inactive, while Unity refuses and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = this };
			if (Engine.Step(c)) Engine.coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;

		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform { gameObject = this };
			components.Add(t);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag, while Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy { get { return activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// No OnEnable or OnDisable is sent, unlike Unity; activating only runs pending Awakes.
		/// </summary>
		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			activeSelf_ = value;
			if (activeInHierarchy) Engine.Activate(this);
			else Engine.StopCoroutines();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Activate(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>()
		{
			var result = new List<T>();
			Collect(this, result);
			return result.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> result)
		{
			if (!go.activeInHierarchy) return;
			result.AddRange(go.components.OfType<T>());
			foreach (var child in go.transform.children) Collect(child.gameObject, result);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		/// <summary>
		/// position and localPosition are independent here, and SetParent ignores
		/// worldPositionStays, while Unity derives each from the other through the parent.
		/// </summary>
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool wasActive = gameObject.activeInHierarchy;
			if (parent != null) parent.children.Remove(this);
			parent = p;
			if (p != null) p.children.Add(this);
			if (!wasActive && gameObject.activeInHierarchy) Engine.Activate(gameObject);
		}

		public void Rotate(float x, float y, float z) { }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class Animator : Behaviour
	{
		public string trigger;
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string name) { trigger = name; }
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class Time
	{
		/// <summary>
		/// Always 1/30 s of game time, while Unity reports the real length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int seed { set { random = new System.Random(value); } }
		public static float value { get { return (float)random.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { English, Japanese }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	public static class Application
	{
		/// <summary>
		/// Returns the working directory, while Unity returns a per-application data folder.
		/// </summary>
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate { get; set; }

		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English; }
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		/// <summary>
		/// Only prints the name; unlike Unity, no scene is loaded or replaced.
		/// </summary>
		public static void LoadLevel(string name) { Console.WriteLine("LoadLevel: " + name); }

		public static void Quit() { Engine.Quit(); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

		public static Object Load(string path)
		{
			if (!texts.TryGetValue(path, out var asset))
			{
				// Only .json or .txt files under a Resources folder beside the program load, and
				// always as a TextAsset. A missing path caches null, while Unity loads any asset
				// type.
				var file = new[] { ".json", ".txt" }.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
				asset = file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				texts[path] = asset;
			}
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		/// <summary>
		/// Always empty, unlike Unity, which returns every matching asset under the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
	}

	/// <summary>
	/// The player loop: frames of 1/30 s of game time, each running pending Starts, Updates,
	/// coroutines and then the destroys of that frame.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static double now;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		public static bool Quitting { get; private set; }

		/// <summary>Destroys every object, so a new scene starts from nothing.</summary>
		public static void Reset()
		{
			foreach (var o in objects) { o.destroyed = true; foreach (var c in o.components) c.destroyed = true; }
			objects = new List<GameObject>();
			behaviours = new List<MonoBehaviour>();
			coroutines = new List<Coroutine>();
			destroyQueue = new List<Object>();
			now = 0;
			Quitting = false;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

		public static void Run(double seconds)
		{
			for (double t = 0; t < seconds - 1e-6 && !Quitting; t += FrameTime) Frame();
		}

		/// <summary>
		/// Only Start, Update and coroutines run; Unity's FixedUpdate, LateUpdate and OnEnable are
		/// never sent.
		/// </summary>
		public static void Frame()
		{
			now += FrameTime;
			for (int i = 0; i < behaviours.Count; i++)
			{
				var b = behaviours[i];
				if (!b.started && Live(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (var b in behaviours.ToList())
			{
				if (b.started && Live(b)) Send(b, "Update");
			}
			foreach (var c in coroutines.ToList())
			{
				if (c.wakeTime <= now + 1e-6 && coroutines.Contains(c) && !Step(c)) coroutines.Remove(c);
			}
			EndOfFrame();
		}

		public static void EndOfFrame()
		{
			while (destroyQueue.Count > 0)
			{
				var o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			go.destroyed = true;
			foreach (var c in go.components) c.destroyed = true;
			go.transform.SetParent(null, false);
			objects.Remove(go);
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
		}

		public static void Pause(bool paused)
		{
			foreach (var b in behaviours.ToList()) if (Live(b)) Send(b, "OnApplicationPause", paused);
			EndOfFrame();
		}

		public static void Quit()
		{
			if (Quitting) return;
			Quitting = true;
			foreach (var b in behaviours.ToList()) if (!b.destroyed) Send(b, "OnApplicationQuit");
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		static void Send(MonoBehaviour b, string message, params object[] args)
		{
			if (!messages.TryGetValue((b.GetType(), message), out var m))
				messages[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null || m.GetParameters().Length != args.Length) return;
			try
			{
				m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(b.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		/// <summary>Runs Awake on every component of the now active objects that has not woken yet.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.awoken || b.destroyed) continue;
				b.awoken = true;
				behaviours.Add(b);
				Send(b, "Awake");
			}
			foreach (var child in go.transform.children.ToList()) Activate(child.gameObject);
		}

		internal static void StopCoroutines()
		{
			coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
		}

		/// <summary>Moves a coroutine to its next yield; false when it has ended.</summary>
		internal static bool Step(Coroutine c)
		{
			try
			{
				if (c.owner.destroyed || !c.routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Debug.Log(e);
				return false;
			}
			// Only WaitForSeconds delays by its time. Any other yielded value, including a
			// Coroutine or nested IEnumerator, waits one frame, while Unity would wait for that
			// routine to end.
			var wait = c.routine.Current as WaitForSeconds;
			c.wakeTime = now + (wait == null ? FrameTime : wait.seconds);
			return true;
		}

		internal static GameObject CloneHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(original.name) { tag = original.tag, activeSelf_ = original.activeSelf };
			map[original] = clone;
			map[original.transform] = clone.transform;
			clone.transform.localScale = original.transform.localScale;
			clone.transform.SetParent(parent, false);
			foreach (var c in original.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in original.transform.children) CloneHierarchy(child.gameObject, clone.transform, map);
			return clone;
		}

		/// <summary>Copies the serialized fields, pointing references inside the clone at their copies.</summary>
		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (var pair in map.ToList())
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))
							f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
					}
				}
			}
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			// Fields of plain serializable classes or structs other than Vector3 are not copied,
			// so clones keep their constructor defaults, while Unity's Instantiate copies them.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				case Events.UnityEventBase e:
					return e.CloneFor(map);
				case Array a:
					var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
					return array;
				case IList l:
					var list = (IList)Activator.CreateInstance(l.GetType());
					foreach (var item in l) list.Add(CopyValue(item, map));
					return list;
				default:
					return value;
			}
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A call stored in the scene: a method on a component, with an optional constant argument.</summary>
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
		public bool hasArgument;
	}

	public abstract class UnityEventBase
	{
		public readonly List<PersistentCall> persistentCalls = new List<PersistentCall>();

		public void AddPersistentListener(Object target, string methodName)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		}

		public void AddPersistentListener(Object target, string methodName, object argument)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
		}

		protected void InvokePersistent()
		{
			foreach (var call in persistentCalls.ToList())
			{
				if (!call.target) continue;
				var args = call.hasArgument ? new[] { call.argument } : new object[0];
				var m = call.target.GetType().GetMethods().First(x => x.Name == call.methodName && x.GetParameters().Length == args.Length);
				m.Invoke(call.target, args);
			}
		}

		internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (var call in persistentCalls)
			{
				var target = map.TryGetValue(call.target, out var mapped) ? mapped : call.target;
				var argument = call.argument is Object o && map.TryGetValue(o, out var mappedArgument) ? mappedArgument : call.argument;
				copy.persistentCalls.Add(new PersistentCall { target = target, methodName = call.methodName, argument = argument, hasArgument = call.hasArgument });
			}
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			InvokePersistent();
			foreach (var l in listeners.ToList()) l();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke(T0 arg0)
		{
			InvokePersistent();
			foreach (var l in listeners.ToList()) l(arg0);
		}
	}
}
