// Plain stand-in for the Unity engine: only what DallaVo, its example and tests call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>Base of engine objects; a destroyed one compares equal to null.</summary>
	public class Object
	{
		public string name;
		bool destroyed;

		/// <summary>
		/// Destruction, with its OnDisable and OnDestroy messages, happens at once here, while
		/// Unity delays it to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			if (obj is GameObject g)
			{
				foreach (Transform t in g.transform.children.ToArray())
				{
					Destroy(t.gameObject);
				}
				foreach (Component c in g.components.ToArray())
				{
					Destroy(c);
				}
				g.transform.parent = null;
			}
			else
			{
				Send(obj, "OnDisable");
				Send(obj, "OnDestroy");
				(obj as Component)?.gameObject.components.Remove((Component) obj);
			}
			obj.destroyed = true;
		}

		internal static void Send(object target, string method)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (m != null)
				{
					try
					{
						m.Invoke(target, null);
					}
					catch (TargetInvocationException e)
					{
						// The exception reaches the caller of Send, while Unity would log it and
						// go on.
						ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					}
					return;
				}
			}
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();
	}

	/// <summary>Holds components, and child objects through its transform.</summary>
	public class GameObject : Object
	{
		public int layer;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component
		{
			T c = Activator.CreateInstance<T>();
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			Send(c, "Awake");
			Send(c, "OnEnable");
			return c;
		}

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(true);
		/// <summary>
		/// includeInactive is ignored, as nothing here can be inactive.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponents<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

		/// <summary>
		/// A name that no component declares does nothing here, while Unity's SendMessage logs an
		/// error by default.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component c in components.ToArray())
			{
				if (c)
				{
					Send(c, methodName);
				}
			}
		}
	}

	/// <summary>A part attached to a GameObject.</summary>
	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	/// <summary>Position and place in the hierarchy.</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
	}

	/// <summary>Base of scripts.</summary>
	public class MonoBehaviour : Component
	{
	}

	/// <summary>Data object living outside any GameObject.</summary>
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			T o = Activator.CreateInstance<T>();
			// Only OnEnable is sent here; Unity calls Awake first.
			Send(o, "OnEnable");
			return o;
		}
	}

	/// <summary>Marks a script that runs in the editor too.</summary>
	public class ExecuteInEditModeAttribute : Attribute
	{
	}
}
