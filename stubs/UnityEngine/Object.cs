// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns, with Unity's null semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID;

		int m_InstanceID = ++s_NextInstanceID;
		string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? ""; }

		// Alive until destroyed (objects made with `new` are alive too).
		internal bool IsAlive { get { return !m_Destroyed; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other)
		{
			if (other == null) return !IsAlive;
			Object o = other as Object;
			return (object)o != null && Compare(this, o);
		}

		static bool Compare(Object x, Object y)
		{
			bool xNull = (object)x == null || !x.IsAlive;
			bool yNull = (object)y == null || !y.IsAlive;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator ==(Object x, Object y) { return Compare(x, y); }
		public static bool operator !=(Object x, Object y) { return !Compare(x, y); }
		public static implicit operator bool(Object exists) { return !Compare(exists, null); }

		// A copy of this object's fields, alive, with its own id (used by Instantiate).
		internal Object ShallowClone()
		{
			Object o = (Object)MemberwiseClone();
			o.m_InstanceID = ++s_NextInstanceID;
			o.m_Destroyed = false;
			o.OnCloned();
			return o;
		}

		// Called on a fresh clone so that it can drop state that belongs to the original.
		internal virtual void OnCloned() { }

		public static Object Instantiate(Object original)
		{
			if ((object)original == null || !original.IsAlive) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if ((object)go != null) return Engine.CloneGameObject(go);
			Component c = original as Component;
			if ((object)c != null)
			{
				GameObject clone = Engine.CloneGameObject(c.gameObject);
				return clone.m_Components[c.gameObject.m_Components.IndexOf(c)];
			}
			Object copy = original.ShallowClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		// Deferred to the end of the current frame, like Unity.
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.SceneObjects(type, false)) return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.SceneObjects(typeof(T), false)) list.Add((T)o);
			return list.ToArray();
		}
	}
}
