// Stand-in for the Unity engine (namespace UnityEngine): a plain engine with nothing drawn and no
// sound played, written from what src/ calls. Objects, components, transforms, frames in Unity's
// order, coroutines, Instantiate, deferred Destroy, box triggers, animation timing and PlayerPrefs
// behave as the scripts expect, so the game's own code computes its results. The class Host holds
// the few calls with which a host program plays the engine's part (frames, prefabs, input, focus).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public class Object
	{
		string _name;
		internal bool destroyed;
		public string name { get => this is Component c ? c.gameObject.name : _name; set { if (this is Component c) c.gameObject.name = value; else _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object other) => other is Object o && this == o;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

		/// <summary>
		/// Only GameObjects are accepted: a component throws InvalidCastException here. Unity
		/// instead clones the component's object and returns the copy of that component.
		/// </summary>
		public static Object Instantiate(Object original) => Host.Clone((GameObject)original, null, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone((GameObject)original, position, rotation);
		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj != null) Host.pendingDestroys.Add((obj, t)); }
		/// <summary>
		/// A component throws here, unlike Unity, which keeps the component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, isAsset, kept;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.gameObject = this;
			Host.scene.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (destroyed) throw new MissingReferenceException("The GameObject " + name + " has been destroyed but you are still trying to access it.");
			active = value;
		}
		public bool CompareTag(string t) => tag == t;
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		/// <summary>
		/// No Awake or OnEnable is ever sent here, whether on adding, on Instantiate or on
		/// SetActive, unlike Unity. Start is the first message a script gets.
		/// </summary>
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public Component GetComponent(Type type) => type.IsInstanceOfType(transform) ? transform : components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		/// <summary>
		/// The Transform is not in components, so GetComponent("Transform") gives null here. Unity
		/// returns the transform.
		/// </summary>
		public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);

		public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		public static GameObject FindWithTag(string tag) => Host.scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;
		public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Animation animation => gameObject.animation;
		public Renderer renderer => gameObject.renderer;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.audio;
	}

	public class Behaviour : Component { public bool enabled = true; }

	public sealed class Coroutine
	{
		internal MonoBehaviour owner; internal IEnumerator routine; internal float wait; internal int frame;
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine, frame = Host.frame };
			if (this != null && Host.Step(co)) Host.coroutines.Add(co);
			return co;
		}
	}

	public class Transform : Component
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position { get => _parent is null ? lp : _parent.TransformPoint(lp); set => lp = _parent is null ? value : _parent.InverseTransformPoint(value); }
		public Quaternion rotation { get => _parent is null ? lr : _parent.rotation * lr; set => lr = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent is null ? ls : Vector3.Scale(_parent.lossyScale, ls);

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p; rotation = r;
			}
		}

		public Vector3 TransformPoint(Vector3 p) { Vector3 v = lp + lr * Vector3.Scale(ls, p); return _parent is null ? v : _parent.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(lr) * ((_parent is null ? p : _parent.InverseTransformPoint(p)) - lp);
			return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
		}
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
	}

	public class RectTransform : Transform { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
	}

	/// <summary>
	/// This is a plain field: the array and materials are the renderer's own, so changing an
	/// element changes the renderer. In Unity, the materials getter returns a copied array of
	/// per-renderer copies.
	/// </summary>
	public class Renderer : Component { public Material[] materials = new Material[0]; }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		// No sound is played here.
		public void Play() { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class AudioListener : Behaviour { public static bool pause; }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => Host.scene.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool isKinematic;
		public Vector3 velocity;
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass * (mode == ForceMode.Impulse ? 1 : 0.02f);
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal (Vector3 min, Vector3 max) Bounds()
		{
			Vector3 c = transform.TransformPoint(center), h = Vector3.Scale(size, transform.lossyScale) / 2;
			h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
			return (c - h, c + h);
		}
	}

	public class AnimationState { public string name; public float length = 1, speed = 1, time; }

	public class Animation : Behaviour
	{
		public List<AnimationState> states = new List<AnimationState>();
		string current;
		public AnimationState this[string name] => states.Find(s => s.name == name);
		/// <summary>
		/// Every clip plays once: isPlaying turns false after the clip's length, unlike Unity,
		/// where a looping clip keeps playing.
		/// </summary>
		public bool isPlaying => this[current ?? ""] is AnimationState s && s.time * Math.Sign(s.speed) < s.length;
		public bool Play(string animation) { var s = this[animation]; if (s == null) return false; current = animation; s.time = 0; return true; }
		// Fading to the clip that is still playing keeps it going; otherwise it starts again.
		public void CrossFade(string animation) { if (current != animation || !isPlaying) Play(animation); }
		public void AddClip(string name, float length) => states.Add(new AnimationState { name = name, length = length });
		public string clip => current;
		internal void Advance(float dt) { if (this[current ?? ""] is AnimationState s) s.time += dt * s.speed; }
	}

	/// <summary>
	/// The Animator only stores parameter values. No controller or state machine runs, so nothing
	/// moves or changes state, unlike Unity.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetInteger(string name, int value) => values[name] = value;
		public void SetBool(string name, bool value) => values[name] = value;
		public int GetInteger(string name) => values.TryGetValue(name, out var v) ? (int)v : 0;
		public bool GetBool(string name) => values.TryGetValue(name, out var v) && (bool)v;
		public string Values => string.Join(", ", values.Select(kv => kv.Key + "=" + kv.Value));
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		/// <summary>
		/// A seed fixes a System.Random sequence, not the numbers Unity gives for the same seed.
		/// </summary>
		public static void InitState(int seed) => rng = new System.Random(seed);
		// Reversed int bounds give (max, min], as Unity does.
		public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min == max ? min : rng.Next(max + 1, min + 1);
		public static float Range(float min, float max) => min + rng.Next(16777217) / 16777216f * (max - min);
	}

	public struct Touch { public Vector2 position, deltaPosition; }

	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 acceleration { get; private set; } = new Vector3(0, 0, -1);
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		// Host side: a touch lasts one frame; a tilt stays until changed.
		public static void SetTouch(Vector2 position, Vector2 delta) => touches.Add(new Touch { position = position, deltaPosition = delta });
		public static void SetTilt(float x) => acceleration = new Vector3(x, 0, -1);
	}

	public static class Screen { public static int width = 720, height = 1280; }

	public static class PlayerPrefs
	{
		// Host side: the file that keeps the values between starts.
		public static string path = "playerprefs.txt";
		static Dictionary<string, string> data;
		static string loadedFrom;

		static Dictionary<string, string> Data
		{
			get
			{
				if (data == null || loadedFrom != path)
				{
					loadedFrom = path;
					data = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return data;
			}
		}
		static string Get(string key, string kind) => Data.TryGetValue(key, out var v) && v.StartsWith(kind) ? v.Substring(2) : null;
		static void Set(string key, string value) { Data[key] = value; File.WriteAllLines(path, data.Select(kv => kv.Key + "\t" + kv.Value)); }

		public static int GetInt(string key) => Get(key, "i:") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : 0;
		public static float GetFloat(string key) => Get(key, "f:") is string s ? float.Parse(s, CultureInfo.InvariantCulture) : 0;
		public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture));
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static void DeleteAll() { Data.Clear(); File.WriteAllText(path, ""); }
	}

	public static class Application
	{
		/// <summary>
		/// This is always 0 in the stub. Unity gives the index of the loaded scene.
		/// </summary>
		public static int loadedLevel => 0;
		public static void OpenURL(string url) => Console.WriteLine("[Open] " + url);
		public static void Quit() => Host.quit = true;
		/// <summary>
		/// The index is ignored, and the one scene is rebuilt at the end of the current frame.
		/// </summary>
		public static void LoadLevel(int index) => Host.reload = true;
	}

	public static class Debug { public static void Log(object message) => Console.WriteLine("[Log] " + message); }
	public static class Handheld { public static void Vibrate() => Console.WriteLine("[Vibrate]"); }

	/// <summary>The host's part of the engine: frames, prefabs, focus, quitting and scene loading.</summary>
	public static class Host
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float t)> pendingDestroys = new List<(Object, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static int frame;
		public static bool quit, reload;
		/// <summary>Builds the scene; LoadLevel calls it again after the old scene is gone.</summary>
		public static Action sceneBuilder;
		public static IReadOnlyList<GameObject> objects => scene;

		/// <summary>Marks an object (and its children) as a prefab asset: not in the scene, no messages.</summary>
		public static GameObject MarkPrefab(GameObject go)
		{
			go.isAsset = true;
			scene.Remove(go);
			foreach (var c in go.transform.children) MarkPrefab(c.gameObject);
			return go;
		}

		public static void LoadScene() { Clear(); sceneBuilder?.Invoke(); }

		/// <summary>Empties the scene, with its coroutines, pending destroys, contacts and touches; the
		/// objects kept on load go too when all is set.</summary>
		public static void Clear(bool all = false)
		{
			foreach (var g in scene.OrderBy(g => g.kept).ToList()) if (all || !g.kept) DestroyNow(g);
			coroutines.Clear(); pendingDestroys.Clear(); touching.Clear(); Input.touches.Clear();
			reload = false;
		}

		static IEnumerable<MonoBehaviour> Live() => scene.ToList().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>().Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);

		public static void Send(string message, params object[] args) { foreach (var b in Live()) if (b.started) Send(b, message, args); }

		static void Send(Component b, string message, params object[] args)
		{
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out var m))
			{
				for (var t = b.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				messages[key] = m;
			}
			if (m == null || b.destroyed) return;
			try { m.Invoke(b, args); }
			catch (TargetInvocationException e) { Console.WriteLine("[Exception] " + b.GetType().Name + "." + message + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}

		/// <summary>Runs one frame of the given length, in Unity's order.</summary>
		public static void Frame(float step)
		{
			frame++;
			Time.deltaTime = step * Time.timeScale;
			StartFresh();
			Physics();
			StartFresh();
			// No FixedUpdate is sent. Physics runs once a frame with the frame's deltaTime, not in
			// Unity's fixed steps.
			foreach (var b in Live()) if (b.started) Send(b, "Update");
			foreach (var co in coroutines.ToList())
			{
				if (co.frame == frame) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				co.wait -= Time.deltaTime;
				if (co.wait <= 1e-5f && !Step(co)) coroutines.Remove(co);
			}
			foreach (var a in scene.ToList().Where(g => g.activeInHierarchy).Select(g => g.animation).Where(a => a != null && a.enabled)) a.Advance(Time.deltaTime);
			StartFresh();
			foreach (var b in Live()) if (b.started) Send(b, "LateUpdate");
			Input.touches.Clear();
			for (int i = pendingDestroys.Count - 1; i >= 0; i--)
			{
				var (obj, t) = pendingDestroys[i];
				if (t > 0) pendingDestroys[i] = (obj, t -= Time.deltaTime);
				if (t <= 1e-5f) { pendingDestroys.RemoveAt(i); DestroyNow(obj); }
			}
			if (reload) LoadScene();
		}

		// Start comes just before a behaviour's first Update or LateUpdate.
		static void StartFresh()
		{
			for (var fresh = Live().Where(b => !b.started).ToList(); fresh.Count > 0; fresh = Live().Where(b => !b.started).ToList())
				foreach (var b in fresh) { b.started = true; Send(b, "Start"); }
		}

		internal static bool Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) return false;
			}
			catch (Exception e) { Console.WriteLine("[Exception] coroutine of " + co.owner.GetType().Name + ": " + e.GetType().Name + ": " + e.Message); return false; }
			// Any yield other than WaitForSeconds waits one frame, so yielding another coroutine
			// does not wait for it to finish, unlike Unity.
			co.wait = co.routine.Current is WaitForSeconds w ? w.seconds : 0;
			return true;
		}

		static void Physics()
		{
			foreach (var rb in scene.ToList().Where(g => g.activeInHierarchy).Select(g => g.rigidbody).Where(r => r != null && !r.isKinematic))
			{
				// Bodies only get gravity and velocity here: nothing stops a body on contact,
				// unlike Unity, where colliders push back.
				rb.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				rb.transform.position += rb.velocity * Time.deltaTime;
			}
			var cols = scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider>().Where(c => !c.destroyed).ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
			{
				var (amin, amax) = cols[i].Bounds();
				for (int j = i + 1; j < cols.Count; j++)
				{
					if (cols[i].gameObject == cols[j].gameObject || Body(cols[i]) == null && Body(cols[j]) == null) continue;
					var (bmin, bmax) = cols[j].Bounds();
					// Boxes are compared axis-aligned, with rotation ignored, unlike Unity's
					// oriented boxes.
					if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z)
						now.Add((cols[i], cols[j]));
				}
			}
			foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
			{
				// Each new overlap involving a body sends OnTriggerEnter, with no isTrigger check
				// and only to enabled scripts. Unity sends it only when a trigger is involved,
				// sends it to disabled scripts too, and also sends OnTriggerStay, OnTriggerExit
				// and collision messages, none of which come from this stub.
				foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (s.enabled) Send(s, "OnTriggerEnter", b);
				foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (s.enabled) Send(s, "OnTriggerEnter", a);
			}
			touching = now;
		}

		static Rigidbody Body(Component c) { for (var t = c.transform; t != null; t = t.parent) if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody; return null; }

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is MonoBehaviour b && b.started) Send(b, "OnDestroy");
			if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
			var go = (GameObject)obj;
			foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			go.transform.parent?.children.Remove(go.transform);
			foreach (var comp in go.components.OfType<MonoBehaviour>().Where(b => b.started).ToList()) Send(comp, "OnDestroy");
			foreach (var comp in go.components) comp.destroyed = true;
			go.transform.destroyed = go.destroyed = true;
			scene.Remove(go);
		}

		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(original, map);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform))
					for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (Copied(f)) f.SetValue(pair.Value, CloneValue(f.GetValue(from), map));
			return copy;
		}

		// Scripts keep their public and [SerializeField] fields; the engine's own parts keep all.
		static bool Copied(FieldInfo f) => !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.DeclaringType.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField)));

		static GameObject Copy(GameObject g, Dictionary<object, object> map)
		{
			var n = new GameObject(g.name) { tag = g.tag, active = g.active };
			n.transform.lp = g.transform.lp; n.transform.lr = g.transform.lr; n.transform.ls = g.transform.ls;
			map[g] = n; map[g.transform] = n.transform;
			foreach (var c in g.components) map[c] = n.AddComponent(c.GetType());
			foreach (var child in g.transform.children)
			{
				var cc = Copy(child.gameObject, map);
				cc.transform.parent = n.transform;
				cc.transform.lp = child.lp; cc.transform.lr = child.lr;
			}
			return n;
		}

		static object CloneValue(object v, Dictionary<object, object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o is Material mat ? new Material(mat) : o;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map), i);
					return arr;
				case IList list when v.GetType().IsGenericType:
					var l = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in list) l.Add(CloneValue(e, map));
					return l;
				case AnimationState s: return new AnimationState { name = s.name, length = s.length, speed = s.speed };
				default: return v;
			}
		}
	}
}
