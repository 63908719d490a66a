// Stand-in for the Unity engine (UnityEngine), which can't be had here: a scene of GameObjects with
// components, the prefab loader and the frame loop, with only the members that the scripts, the
// example and the tests call. There is no physics or rendering.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>Builds a new GameObject, "name(Clone)", from a prefab that Resources.Load gave.</summary>
		public static Object Instantiate (Object original) {
			Prefab prefab = (Prefab)original;
			GameObject clone = new GameObject(prefab.name + "(Clone)");
			foreach (string line in prefab.lines) {
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				// A component is the engine's, PlayMaker's, or a script of the game's Insects assembly.
				Type type = Type.GetType("UnityEngine." + words[0]) ?? Type.GetType(words[0]) ?? Type.GetType(words[0] + ", Insects");
				clone.AddComponent(type).FromPrefab(words.Skip(1).ToArray());
			}
			return clone;
		}

		/// <summary>Marks a GameObject; it leaves the scene at the end of the frame.</summary>
		public static void Destroy (Object obj) {
			((GameObject)obj).destroyed = true;
		}
	}

	class Prefab : Object {
		public string[] lines;
	}

	public static class Resources {
		public static Object Load (string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
			return new Prefab { name = path, lines = File.ReadAllLines(file) };
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		public string tag = "Untagged";
		public Transform transform = new Transform();

		public GameObject (string name) {
			this.name = name;
			scene.Add(this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent (Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			component.Call("Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T> () where T : Component {
			return components.OfType<T>().ToArray();
		}

		public void SendMessage (string methodName, params object[] args) {
			foreach (Component component in components.ToArray()) {
				component.Call(methodName, args);
			}
		}

		public static GameObject Find (string name) {
			return scene.FirstOrDefault(o => o.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return scene.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Rigidbody rigidbody {
			get { return GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T> () where T : Component {
			return gameObject.GetComponents<T>();
		}

		/// <summary>Takes the words after the component's name on its prefab line.</summary>
		internal virtual void FromPrefab (string[] words) {
		}

		/// <summary>Calls a message (Awake, Start, Update or a SendMessage), public or private, if this component has it.</summary>
		internal void Call (string methodName, params object[] args) {
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				method.Invoke(this, args);
			}
		}
	}

	public class MonoBehaviour : Component {
	}

	public class Transform {
		public Vector3 position;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;

		public void WakeUp () {
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>Makes the length 1; a vector too short for that becomes zero.</summary>
		public void Normalize () {
			float length = Distance(this, new Vector3());
			this = length > 1e-5f ? this * (1 / length) : new Vector3();
		}

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString () {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>Both ends can be drawn.</summary>
		public static float Range (float min, float max) {
			return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
		}

		/// <summary>The top end is never drawn.</summary>
		public static int Range (int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>The engine's own loop, which the host (the example, the tests) drives.</summary>
	public static class Engine {
		/// <summary>One frame: Start once to each new component, Update to all, then what Destroy marked leaves.</summary>
		public static void Frame (float deltaTime) {
			Time.deltaTime = deltaTime;
			List<Component> components = GameObject.scene.SelectMany(o => o.components).ToList();
			foreach (Component component in components.Where(c => !c.started)) {
				component.started = true;
				component.Call("Start");
			}
			foreach (Component component in components) {
				component.Call("Update");
			}
			GameObject.scene.RemoveAll(o => o.destroyed);
		}

		public static void Clear () {
			GameObject.scene.Clear();
		}
	}
}
