// Stand-in for the Unity engine's objects: game objects, their components, and the frame loop that the engine runs.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public override string ToString() => string.Format("{0} ({1})", name, GetType().FullName);

		public static GameObject Instantiate(GameObject original) => new GameObject(original.name + "(Clone)");
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public Transform transform { get; }

		public GameObject(string name) : this(name, true)
		{
		}

		// A prefab in a bundle is not live: Find and the frames don't see it.
		internal GameObject(string name, bool isLive)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			if (isLive) live.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

		public static GameObject Find(string name) => live.FindLast(g => g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Transform : Component
	{
		public Transform parent { get; set; }

		public void SetParent(Transform parent) => this.parent = parent;
	}

	public class MonoBehaviour : Component
	{
		// One frame of the engine, which the host runs: Update on each live behaviour, then the clock moves on.
		public static void RunFrame(float deltaTime)
		{
			foreach (GameObject go in GameObject.live.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					try
					{
						c.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogError(e.InnerException);
					}
				}
			}
			Time.time += deltaTime;
		}
	}
}
