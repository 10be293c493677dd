// Stand-in for the Unity engine, which does not run here: only the members that the project's
// code calls, enough for its code to run. It renders nothing and reads no input device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject) target).kept = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
	}

	public class GameObject : Object
	{
		internal static List<GameObject> live = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public string name;

		public Transform transform { get; } = new Transform();

		public Renderer renderer
		{
			get { return (Renderer) components.Find(component => component is Renderer); }
		}

		public GameObject (string name)
		{
			this.name = name;
			live.Add(this);
		}

		public Component AddComponent (Type type)
		{
			var component = (Component) Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find (string name)
		{
			return live.Find(gameObject => gameObject.name == name);
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public class Transform
	{
		public Vector3 position;
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	// Falls under gravity on each frame while attached.
	public class Rigidbody : Component
	{
		internal float fall;
	}

	public static class Time
	{
		public static float deltaTime
		{
			get { return 0.02f; }
		}

		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine(message);
		}
	}

	// No input device here: no axis is held, no button or key is down.
	public static class Input
	{
		public static float GetAxis (string name)
		{
			return 0;
		}

		public static bool GetButton (string name)
		{
			return false;
		}

		public static bool GetKey (string name)
		{
			return false;
		}
	}

	public static class Application
	{
		// Only the stand-in has this: the level list, each name with the code that builds that level.
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();

		public static void LoadLevel (string name)
		{
			if (!levels.ContainsKey(name))
			{
				throw new ArgumentException("Level '" + name + "' is not in the level list");
			}
			GameObject.live.RemoveAll(gameObject => !gameObject.kept);
			levels[name]();
		}

		// Only the stand-in has this, for the host to drive it: plays one frame.
		public static void PlayFrame ()
		{
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = components<MonoBehaviour>();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && GameObject.live.Contains(behaviour.gameObject))
				{
					behaviour.started = true;
					call(behaviour, "Main");
					call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (GameObject.live.Contains(behaviour.gameObject))
				{
					call(behaviour, "Update");
				}
			}
			foreach (Rigidbody body in components<Rigidbody>())
			{
				body.fall += 9.81f * Time.deltaTime;
				body.transform.position.y -= body.fall * Time.deltaTime;
			}
		}

		// A copy, so that a level loaded during the frame does not break the loop over it.
		static List<T> components<T> ()
		{
			var found = new List<T>();
			foreach (GameObject gameObject in GameObject.live)
			{
				found.AddRange(gameObject.components.OfType<T>());
			}
			return found;
		}

		// The engine calls its messages by name, whatever their access.
		static void call (MonoBehaviour behaviour, string name)
		{
			for (Type type = behaviour.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(behaviour, null);
					return;
				}
			}
		}
	}
}
