// Stand-in for the Unity engine, which can't run here: only the API that src/ calls, with
// Engine.Frame() running one frame as the engine's player loop would.
global using Vector3 = System.Numerics.Vector3;
global using Quaternion = System.Numerics.Quaternion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new();
		public static int scene = -1, frame;
		internal static List<(IEnumerator e, IEnumerator run)> routines = new();
		internal static List<(GameObject to, Collider c)> touching = new();

		public static void Frame()
		{
			frame++;
			var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			// Unity calls Awake as soon as a component is added to an active object, but here
			// Awake waits for the next Frame.
			foreach (var b in live.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
			foreach (var b in live.Where(b => b.enabled && !b.started)) { b.started = true; Call(b, "Start"); }
			foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy)) Call(b, "Update");
			foreach (var r in routines.ToList()) if (routines.Contains(r) && !r.run.MoveNext()) routines.Remove(r);
			// Unlike Unity, any enabled collider within 1 unit of an active Rigidbody object
			// counts as a trigger, whatever its shape or isTrigger setting.
			var now = (from a in objects where a.activeInHierarchy && a.GetComponent<Rigidbody>() != null
				from b in objects where b != a && b.activeInHierarchy
				let c = b.GetComponent<Collider>() where c != null && c.enabled && Vector3.Distance(a.transform.position, b.transform.position) <= 1
				select (a, c)).ToList();
			foreach (var (to, c) in touching.Except(now).ToList()) if (to.activeInHierarchy) Send(to, "OnTriggerExit", c);
			foreach (var (to, c) in now.Except(touching).ToList()) Send(to, "OnTriggerEnter", c);
			touching = now;
		}

		internal static IEnumerator Run(IEnumerator e)
		{
			while (e.MoveNext())
			{
				// Waits are counted in frames at 60 a second, so WaitForSeconds(1) resumes 60
				// frames later, whereas Unity uses scaled time.
				int at = frame + (e.Current is WaitForSeconds w ? (int)Math.Round(w.seconds * 60) : 1);
				while (frame < at) yield return null;
			}
		}

		internal static void Send(GameObject to, string message, object arg)
		{
			foreach (var b in to.components.OfType<MonoBehaviour>().ToList()) Call(b, message, arg);
		}

		internal static void Call(object o, string method, params object[] args) =>
			o.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(o, BindingFlags.DoNotWrapExceptions, null, args, null);
	}

	public static class Maths
	{
		extension(Vector3 v)
		{
			public Vector3 normalized => Vector3.Normalize(v);
			public static Vector3 MoveTowards(Vector3 from, Vector3 to, float step) =>
				Vector3.Distance(from, to) <= step ? to : from + Vector3.Normalize(to - from) * step;
		}
		extension(Quaternion)
		{
			// The rotation that turns the forward axis (0,0,1) onto direction, keeping up above.
			public static Quaternion LookRotation(Vector3 direction) =>
				Quaternion.CreateFromRotationMatrix(System.Numerics.Matrix4x4.CreateWorld(Vector3.Zero, -direction, Vector3.UnitY));
		}
	}

	public class Object
	{
		public string name;
		/// <summary>
		/// Unity's bool test is also false for a destroyed object, but this one only checks for
		/// null.
		/// </summary>
		public static implicit operator bool(Object o) => o != null;
		public static T FindObjectOfType<T>() where T : Object =>
			Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public void SetActive(bool value) => active = value;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Vector3 local;
		Transform up;
		List<Transform> children = new();
		public Quaternion rotation = Quaternion.Identity;
		public Vector3 position
		{
			// Position is the parent's position plus a local offset, ignoring the parent's
			// rotation and scale, unlike Unity.
			get => up == null ? local : up.position + local;
			set => local = up == null ? value : value - up.position;
		}
		public Transform parent
		{
			get => up;
			set { var at = position; up?.children.Remove(this); up = value; value?.children.Add(this); position = at; }
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public void StartCoroutine(IEnumerator e)
		{
			var run = Engine.Run(e);
			if (run.MoveNext()) Engine.routines.Add((e, run));
		}
		public void StopCoroutine(IEnumerator e) => Engine.routines.RemoveAll(r => r.e == e);
		public void Invoke(string method, float seconds) => StartCoroutine(Later(method, seconds));
		IEnumerator Later(string method, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Engine.Call(this, method);
		}
		public static void print(object message) => Console.WriteLine(message);
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>
	/// A fixed 1/60 second, where Unity measures each frame.
	/// </summary>
	public static class Time { public static float deltaTime => 1 / 60f; }
	public static class Mathf { public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1); }
	public static class Random
	{
		static System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
	}
	public struct Color
	{
		public float r, g, b, a;
		public static Color red => new() { r = 1, a = 1 };
	}
	public static class Screen { public static int width = 1280, height = 720; }

	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new();
		public static int GetInt(string key) => values.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Application
	{
		public static string identifier = "com.example.hideandescape";
		/// <summary>
		/// Prints the URL instead of opening it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new();
		public float speed = 1;
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}
	public class AudioSource : Behaviour { }
	public class AudioListener : Behaviour { }
	public class GUITexture : Behaviour { public Color color; }
	public class Rigidbody : Component { public bool isKinematic, useGravity; }
	public class Collider : Behaviour { }
	public class MeshCollider : Collider { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		// src/ only asks for the screen's centre: the ray runs along the camera's forward axis.
		public Ray ScreenPointToRay(Vector3 point) => new() { origin = transform.position, direction = Vector3.Transform(Vector3.UnitZ, transform.rotation) };
	}

	public struct Ray { public Vector3 origin, direction; }
	public struct RaycastHit { public Collider collider; }

	public static class Physics
	{
		// Each enabled collider is a ball of radius 0.5 around its object; a ray starting inside one misses it.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new() { collider = (from o in Engine.objects where o.activeInHierarchy
				let c = o.GetComponent<Collider>() where c != null && c.enabled
				let v = o.transform.position - ray.origin
				let t = Vector3.Dot(v, ray.direction)
				where v.Length() > .5f && t >= 0 && t <= maxDistance && (v - ray.direction * t).Length() <= .5f
				orderby t select c).FirstOrDefault() };
			return hit.collider != null;
		}
	}
}

namespace UnityEngine.AI
{
	// No navigation mesh: the agent walks a straight line and stops stoppingDistance short.
	public class NavMeshAgent : MonoBehaviour
	{
		Vector3 destination;
		public bool hasPath, isStopped;
		public float speed = 3.5f, stoppingDistance;
		public float remainingDistance => Vector3.Distance(destination, transform.position);
		public bool SetDestination(Vector3 target)
		{
			destination = target;
			return hasPath = true;
		}
		void Update()
		{
			if (hasPath && !isStopped)
				transform.position = Vector3.MoveTowards(transform.position, destination, Math.Max(0, Math.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance)));
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour { }
	public class Text : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static Dictionary<int, Action> builders = new();
		// Drops every object of the current scene and builds the asked-for one; an index with no builder throws.
		public static void LoadScene(int index)
		{
			// The scene is built at once, within the call, whereas Unity finishes loading in the
			// next frame.
			var build = builders[index];
			Engine.objects.Clear();
			Engine.routines.Clear();
			Engine.touching.Clear();
			Engine.scene = index;
			build();
		}
	}
}
