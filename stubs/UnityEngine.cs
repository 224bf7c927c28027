// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that src/ calls and a
// frame loop (Engine) that a host calls in the engine's place. It renders nothing and solves no
// collisions: the host delivers physics callbacks and animation events with GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal virtual bool alive => true;

		/// <summary>
		/// False for null and once destroyed.
		/// </summary>
		public static implicit operator bool(Object o) => o != null && o.alive;

		public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add(((GameObject)obj, Engine.time + t));

		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() => Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();

		/// <summary>
		/// Copies a GameObject with its children and components; references inside the copy point
		/// at the copy's own parts.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original as GameObject, map);
			foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
				for (Type type = b.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(b);
						if (value is Object o && map.TryGetValue(o, out Object own))
							f.SetValue(b, own);
						else if (value is IList && value.GetType().IsGenericType)
							f.SetValue(b, Activator.CreateInstance(value.GetType(), value));
					}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy as T;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.components.Clear();
			map[original] = copy;
			foreach (Component c in original.components)
			{
				var own = (Component)c.MemberwiseClone();
				own.gameObject = copy;
				if (own is Transform t)
				{
					t.parentT = null;
					t.children = new List<Transform>();
					copy.transform = t;
				}
				if (own is MonoBehaviour b)
					b.started = false;
				copy.components.Add(own);
				map[c] = own;
			}
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal bool dead;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		internal override bool alive => !dead;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => active = value;

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		/// <summary>
		/// Adding a Transform, such as a RectTransform, replaces the object's transform.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			if (c is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(c);
			return c;
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

		/// <summary>
		/// Calls the named method, private ones included, on each behaviour of this object, with the
		/// value if the method takes one.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
				b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		internal override bool alive => gameObject;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public void StartCoroutine(string methodName, object value) => Engine.Advance(this, (IEnumerator)Call(methodName, value));

		internal object Call(string methodName, object value)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}

	/// <summary>
	/// Positions compose by translation only: a child keeps its offset from its parent.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get => parentT ? parentT.position + localPosition : localPosition;
			set => localPosition = parentT ? value - parentT.position : value;
		}

		public Transform parent { get => parentT; set => SetParent(value); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
				position = world;
		}

		public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
	}

	public class RectTransform : Transform { }

	/// <summary>
	/// The host's side: the engine's player loop, run a fixed step at a time.
	/// </summary>
	public static class Engine
	{
		public const float step = 0.02f;
		public static float time;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(GameObject target, float when)> destroys = new List<(GameObject, float)>();
		static List<(MonoBehaviour owner, IEnumerator body, float wake)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

		/// <summary>
		/// Empties the scene, for a new one.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			time = 0;
			Input.mouseDown = Input.mouseHeld = Input.mouseUp = false;
		}

		/// <summary>
		/// Takes a built object out of the scene, as a prefab asset: it gets no calls and is not
		/// found, but can be instantiated.
		/// </summary>
		public static void Prefab(GameObject root)
		{
			objects.Remove(root);
			foreach (Transform child in root.transform.children)
				Prefab(child.gameObject);
		}

		public static void Frame()
		{
			time += step;
			Time.deltaTime = step;
			List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start", null);
			}
			foreach (MonoBehaviour b in live.Where(b => b))
				b.Call("FixedUpdate", null);
			foreach (Rigidbody r in objects.SelectMany(o => o.components.OfType<Rigidbody>()).Where(r => !r.isKinematic).ToList())
				r.transform.position += r.velocity * step;
			foreach (MonoBehaviour b in live.Where(b => b))
				b.Call("Update", null);
			foreach (var r in routines.Where(r => r.wake <= time).ToList())
			{
				routines.Remove(r);
				Advance(r.owner, r.body);
			}
			foreach (var d in destroys.Where(d => d.when <= time).ToList())
			{
				destroys.Remove(d);
				Kill(d.target);
			}
			Input.mouseDown = Input.mouseUp = false;
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += step)
				Frame();
		}

		/// <summary>
		/// Runs a coroutine to its next yield; a WaitForSeconds puts it off that long, anything else
		/// to the next frame.
		/// </summary>
		internal static void Advance(MonoBehaviour owner, IEnumerator body)
		{
			if (owner && body.MoveNext())
				routines.Add((owner, body, time + (body.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		static void Kill(GameObject o)
		{
			o.dead = true;
			objects.Remove(o);
			o.transform.SetParent(null);
			foreach (Transform child in o.transform.children.ToList())
				Kill(child.gameObject);
		}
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

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Normalize(Vector3 v) => v.magnitude > 1e-5f ? v * (1 / v.magnitude) : zero;

		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			return d < 1e-15f ? 0 : (float)(Math.Acos(Math.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / d, -1f, 1f)) * 180 / Math.PI);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>
		/// Degrees about z, then x, then y.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);

		static Quaternion Axis(float degrees, float ax, float ay, float az)
		{
			float s = (float)Math.Sin(degrees * Math.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	/// <summary>
	/// Set by the host: mouseDown and mouseUp for one frame, mouseHeld while the button is down.
	/// </summary>
	public static class Input
	{
		public static bool mouseDown, mouseHeld, mouseUp;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
	}

	/// <summary>
	/// Looks along +z from its position; the screen stands one screen height ahead, so a point below
	/// its middle looks down.
	/// </summary>
	public class Camera : Component
	{
		public float pixelWidth = 1080, pixelHeight = 1920;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, new Vector3(pos.x - pixelWidth / 2, pos.y - pixelHeight / 2, pixelHeight));
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = Vector3.Normalize(direction);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>
		/// The one surface is the lane, the plane y = 0.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default;
			if (ray.direction.y >= 0 || ray.origin.y <= 0)
				return false;
			hit.point = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y);
			hit.point.y = 0;
			return true;
		}
	}

	/// <summary>
	/// Mass 1, no gravity and no collisions: the frame loop moves it by its velocity.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;

		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
				velocity += force * Time.deltaTime;
		}
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;

		public Collision(GameObject other)
		{
			gameObject = other;
		}

		public Transform transform => gameObject.transform;
	}

	/// <summary>
	/// Plays no sound: it records whether it plays.
	/// </summary>
	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => isPlaying = true;
	}

	public class AudioClip : Object { }

	/// <summary>
	/// Plays no animation: it records what the scripts set, and the host plays the animation events
	/// that a trigger stands for.
	/// </summary>
	public class Animator : Component
	{
		public HashSet<string> triggers = new HashSet<string>();
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string name) => triggers.Add(name);
		public void SetBool(string name, bool value) => bools[name] = value;
	}

	/// <summary>
	/// Keeps its ints in a small text file, one key=value a line, in the working folder unless path
	/// is set.
	/// </summary>
	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		public static string path
		{
			get => file;
			set { file = value; values = null; }
		}

		static Dictionary<string, int> Load() => values ??= File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

		public static int GetInt(string key) => Load().TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			if (Load().TryGetValue(key, out int old) && old == value)
				return;
			values[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public struct LayerMask { }

	public class AnimationCurve { }

	public static class Mathf
	{
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
