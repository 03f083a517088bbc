// Stand-in for the Unity engine's core (UnityEngine), which does not run here: objects, components,
// the message lifecycle, coroutines, a plain rigidbody, the math types and PlayerPrefs in memory.
// Engine is this stand-in's own frame loop: the host builds objects, then calls Engine.Step.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
		internal static double now;
		internal static int frame;
		/// <summary>Runs after every Update, where LeanTween runs its tweens.</summary>
		public static event Action onUpdate;

		/// <summary>One frame: Start, FixedUpdate, physics, Update, tweens, coroutines, then destroys.</summary>
		public static void Step()
		{
			frame++;
			now += Time.fixedDeltaTime;
			// Every frame here lasts exactly fixedDeltaTime and FixedUpdate runs once per frame,
			// unlike the engine, where frame times vary.
			Time.deltaTime = Time.fixedDeltaTime;
			foreach (var b in Behaviours())
			{
				if (!b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "FixedUpdate");
			foreach (var go in objects.ToArray())
			{
				var rb = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				if (rb != null) rb.Step(Time.fixedDeltaTime);
			}
			foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "Update");
			if (onUpdate != null) onUpdate();
			foreach (var c in coroutines.ToArray())
			{
				if (!c.done && frame >= c.resumeFrame && now + 1e-6 >= c.resumeTime) c.Resume();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (var o in toDestroy.ToArray()) Object.DestroyImmediate(o);
			toDestroy.Clear();
		}

		public static void Run(float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / Time.fixedDeltaTime); i > 0; i--) Step();
		}

		/// <summary>Steps until the condition holds; false if it did not within the time given.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			for (int i = Mathf.RoundToInt(maxSeconds / Time.fixedDeltaTime); i > 0 && !condition(); i--) Step();
			return condition();
		}

		/// <summary>Destroys every object and clears time, coroutines, PlayerPrefs and input.</summary>
		public static void Reset()
		{
			// OnDisable may create objects, such as a singleton that is asked for.
			while (objects.Count > 0) foreach (var go in objects.ToArray()) Object.DestroyImmediate(go);
			coroutines.Clear();
			toDestroy.Clear();
			now = 0;
			frame = 0;
			PlayerPrefs.DeleteAll();
			Input.acceleration = Vector3.zero;
		}

		internal static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().SelectMany(go => go.components.ToArray()).OfType<MonoBehaviour>();
		}

		internal static void Destroy(Object o)
		{
			toDestroy.Add(o);
		}

		/// <summary>Calls a message method by name, private ones and those of base classes too.</summary>
		internal static bool Send(MonoBehaviour b, string name, params object[] args)
		{
			var key = (b.GetType(), name, args.Length);
			if (!messages.TryGetValue(key, out var method))
			{
				for (var t = b.GetType(); method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				}
				messages[key] = method;
			}
			if (method == null || b.destroyed) return false;
			method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>Deferred to the end of the frame, as in the engine.</summary>
		public static void Destroy(Object o)
		{
			Engine.Destroy(o);
		}

		public static void DestroyImmediate(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray()) DestroyImmediate(child.gameObject);
				foreach (var c in go.components.ToArray()) DestroyImmediate(c);
				go.transform.SetParent(null);
				Engine.objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.isActiveAndEnabled) b.Disable();
					Engine.Send(b, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		/// <summary>
		/// Does nothing here; in the engine it keeps the object alive when a scene is loaded in
		/// Single mode.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>On an active object, Awake then OnEnable run at once; else on activation.</summary>
		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T));
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) b.Enable();
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>In hierarchy order, this object first.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				found.AddRange(components.OfType<T>());
				foreach (var child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return found.ToArray();
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy) Propagate(value);
		}

		void Propagate(bool active)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToArray())
			{
				if (active) b.Enable();
				else b.Disable();
			}
			foreach (var child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf) child.gameObject.Propagate(active);
			}
		}

		/// <summary>Calls the named method on every script of this object, as the engine's messages do.</summary>
		public void SendMessage(string methodName, object value)
		{
			// A message that no script handles is ignored here, while the engine logs an error by
			// default.
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Engine.Send(b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: changing it sends no OnEnable or OnDisable, unlike the engine.
		/// </summary>
		public bool enabled = true;

		public bool isActiveAndEnabled
		{
			get { return enabled && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Enable()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Send(this, "Awake");
			}
			if (enabled && !destroyed) Engine.Send(this, "OnEnable");
		}

		internal void Disable()
		{
			StopAllCoroutines();
			if (enabled) Engine.Send(this, "OnDisable");
		}

		/// <summary>Runs the routine to its first yield now; it resumes in the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Resume();
			return c;
		}

		public void StopCoroutine(Coroutine c)
		{
			if (c != null) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true;
		}
	}

	public class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal void Resume()
		{
			// A coroutine ends here as soon as its script is disabled, whereas in the engine only
			// deactivating its object or destroying the script stops it.
			if (!owner.isActiveAndEnabled || !routine.MoveNext())
			{
				done = true;
				return;
			}
			resumeFrame = Engine.frame + 1;
			var wait = routine.Current as WaitForSeconds;
			resumeTime = wait == null ? 0 : Engine.now + wait.seconds;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>A parent carries its children's positions; rotations stay each object's own.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition;
		public Vector3 localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value); }
		}

		public Vector3 position
		{
			// World position here is the parent's position plus the local one, ignoring the
			// parent's rotation and scale, unlike the engine.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		/// <summary>Keeps the world position, as the engine does by default.</summary>
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (_parent != null) _parent.children.Remove(this);
			_parent = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = world;
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 forward
		{
			get { return TransformDirection(Vector3.forward); }
		}

		/// <summary>Euler angles apply z, then x, then y, as in the engine.</summary>
		public Vector3 TransformDirection(Vector3 v)
		{
			Vector3 e = localEulerAngles * Mathf.Deg2Rad;
			return RotateY(RotateX(RotateZ(v, e.z), e.x), e.y);
		}

		public Vector3 InverseTransformDirection(Vector3 v)
		{
			Vector3 e = localEulerAngles * Mathf.Deg2Rad;
			return RotateZ(RotateX(RotateY(v, -e.y), -e.x), -e.z);
		}

		static Vector3 RotateX(Vector3 v, float a)
		{
			return new Vector3(v.x, v.y * Mathf.Cos(a) - v.z * Mathf.Sin(a), v.y * Mathf.Sin(a) + v.z * Mathf.Cos(a));
		}

		static Vector3 RotateY(Vector3 v, float a)
		{
			return new Vector3(v.x * Mathf.Cos(a) + v.z * Mathf.Sin(a), v.y, v.z * Mathf.Cos(a) - v.x * Mathf.Sin(a));
		}

		static Vector3 RotateZ(Vector3 v, float a)
		{
			return new Vector3(v.x * Mathf.Cos(a) - v.y * Mathf.Sin(a), v.x * Mathf.Sin(a) + v.y * Mathf.Cos(a), v.z);
		}
	}

	public class RectTransform : Transform
	{
	}

	public enum ForceMode
	{
		Force,
		Acceleration
	}

	/// <summary>Moves by its forces, velocity and drag each frame unless kinematic; no gravity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float mass = 1f;
		public bool isKinematic;
		Vector3 acceleration;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			acceleration += mode == ForceMode.Acceleration ? force : force / mass;
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity = (velocity + acceleration * dt) * Mathf.Max(0f, 1f - drag * dt);
				position += velocity * dt;
			}
			acceleration = Vector3.zero;
		}
	}

	/// <summary>
	/// No contacts are computed here, so OnCollisionEnter is never sent, unlike in the engine's
	/// physics.
	/// </summary>
	public class Collider : Component
	{
	}

	public class Collision
	{
		public Collider collider;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class TextMesh : Component
	{
		public string text;
		public int fontSize;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			// Only marks the source as playing: no sound is produced, and it never stops by itself
			// at the end of the clip.
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude
		{
			get { return Mathf.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * Mathf.Clamp01(t);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString()
		{
			return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1f, 1f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f); } }
		public static Color green { get { return new Color(0f, 1f, 0f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f); } }

		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object other) { return other is Color c && this == c; }
		public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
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

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>Evaluates straight lines between its keys; the stand-in keeps no tangents.</summary>
	public class AnimationCurve
	{
		readonly Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			int i = 1;
			while (i < keys.Length - 1 && time > keys[i].time) i++;
			Keyframe a = keys[i - 1], b = keys[i];
			return a.value + (b.value - a.value) * Mathf.Clamp01((time - a.time) / (b.time - a.time));
		}
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)Engine.now; } }
		/// <summary>
		/// Follows the frame loop's clock, the same as time, unlike the engine, where it is the
		/// real time elapsed.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.now; } }
	}

	/// <summary>The host sets the device's tilt.</summary>
	public static class Input
	{
		public static Vector3 acceleration { get; set; }
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out var v) ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public enum ThreadPriority
	{
		Low,
		BelowNormal,
		Normal,
		High
	}

	public static class Application
	{
		public static ThreadPriority backgroundLoadingPriority { get; set; }
	}
}
