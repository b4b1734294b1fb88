// Stand-in for the Unity engine (UnityEngine): GameObject, a named node of the scene holding components and an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		// False for prefabs given by Resources.Load: they exist but are not part of the running scene.
		internal bool m_InScene = true;
		// Made up for the absent scene (Transform.Find, field fill, Resources.Load): GetComponent adds what is asked.
		internal bool IsPlaceholder;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.m_GameObject = this;
			m_Components.Add(t);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)m_Components[0]; } }
		/// <summary>
		/// Any int is stored here, where Unity accepts only layers 0 to 31 and logs an error for
		/// any other value.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_InScene || !m_ActiveSelf || m_Destroyed) return false;
				Transform p = transform.m_Parent;
				return (object)p == null || p.gameObject.activeInHierarchy;
			}
		}

		// Unity 4's deprecated flag: reads activeInHierarchy, writes like SetActive.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			Engine.ChangeHierarchy(this, () => m_ActiveSelf = value);
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.ChangeHierarchy(this, () =>
			{
				foreach (GameObject g in Engine.Subtree(this)) g.m_ActiveSelf = state;
			});
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type");
				return null;
			}
			if (componentType == typeof(Transform)) return null;
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent r = (RequireComponent)a;
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && FindComponent(t) == null) AddComponent(t);
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && c.IsAlive) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && IsPlaceholder && !m_Destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform))
				c = AddComponent(type);
			return c;
		}

		public T GetComponentInChildren<T>()
		{
			foreach (GameObject g in Engine.Subtree(this))
			{
				if (!g.activeInHierarchy) continue;
				Component c = g.FindComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject g in Engine.Subtree(this))
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components)
					if (c is T t && c.IsAlive) list.Add(t);
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = Engine.Send(this, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			for (Transform t = transform; (object)t != null; t = t.m_Parent)
				found |= Engine.Send(t.gameObject, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject g in Engine.Subtree(this))
				found |= Engine.Send(g, methodName, parameter);
			if (!found && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// Unity: an active object by name, or by path from the root with '/'. A path nobody made is made as placeholders.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			if (parts.Length == 1)
				foreach (GameObject g in Engine.AllGameObjects())
					if (g.name == parts[0] && g.activeInHierarchy) return g;
			GameObject root = null;
			foreach (GameObject g in Engine.AllGameObjects())
				if (g.m_InScene && (object)g.transform.m_Parent == null && g.name == parts[0]) { root = g; break; }
			if (root == null)
			{
				root = new GameObject(parts[0]);
				root.IsPlaceholder = true;
			}
			if (parts.Length == 1) return root;
			return root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
