// Stand-in for the Unity engine (UnityEngine): the engine's inner workings — object registry, lifecycle messages,
// SendMessage dispatch, Instantiate, Destroy, serialized-field defaults, coroutines, Invoke and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		// Unity's serialization depth limit; also bounds placeholder chains made by the field fill.
		const int MaxFillDepth = 7;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly Dictionary<(Type, string), List<MethodInfo>> s_Methods = new Dictionary<(Type, string), List<MethodInfo>>();
		static bool s_NeedPurge;
		static int s_FillDepth;

		internal static int FrameCount;
		internal static double TimeNow;

		sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Name;
			public double Due;
		}

		// ---- registry ----

		internal static void Register(GameObject g) { s_Objects.Add(g); }

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject g in s_Objects.ToArray())
				if (g.IsAlive) yield return g;
		}

		// Objects of a type in the running scene (components or GameObjects), in creation order.
		internal static IEnumerable<Object> SceneObjects(Type type, bool includeInactive)
		{
			foreach (GameObject g in AllGameObjects())
			{
				if (!g.m_InScene || (!includeInactive && !g.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.m_Components.ToArray())
					if (c.IsAlive && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// The object and all its descendants, parents before children.
		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(root.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.m_Children) AddSubtree(c, list);
		}

		// ---- lifecycle ----

		// Applies a change to active flags or parenting, then sends OnDisable / Awake, OnEnable to what changed.
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			List<GameObject> nodes = Subtree(root);
			bool[] before = new bool[nodes.Count];
			for (int i = 0; i < nodes.Count; i++) before[i] = nodes[i].activeInHierarchy;
			change();
			for (int i = 0; i < nodes.Count; i++)
				if (before[i] && !nodes[i].activeInHierarchy) BecameInactive(nodes[i]);
			for (int i = 0; i < nodes.Count; i++)
				if (!before[i] && nodes[i].activeInHierarchy) BecameActive(nodes[i]);
		}

		static void BecameActive(GameObject g)
		{
			foreach (Component c in g.m_Components.ToArray())
			{
				if (!g.activeInHierarchy) return;
				if (c is MonoBehaviour mb && mb.IsAlive) Activate(mb);
			}
		}

		static void BecameInactive(GameObject g)
		{
			foreach (Component c in g.m_Components.ToArray())
				if (c is MonoBehaviour mb && mb.IsAlive)
				{
					StopCoroutines(mb);
					Deactivate(mb);
				}
		}

		// On an active object: Awake once (after the serialized-field fill), then OnEnable when enabled.
		static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				FillSerializedFields(mb);
				CallMessage(mb, "Awake");
				s_PendingStart.Add(mb);
			}
			if (mb.IsAlive && mb.m_Enabled && !mb.m_OnEnableCalled && mb.gameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				CallMessage(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.m_OnEnableCalled) return;
			mb.m_OnEnableCalled = false;
			CallMessage(mb, "OnDisable");
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			s_Behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy) Activate(mb);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_Awoken || mb.gameObject == null || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_Enabled) Activate(mb);
			else Deactivate(mb);
		}

		// ---- calling script methods by name ----

		// Methods of that name with 0 or 1 parameter, most derived class first (stops below MonoBehaviour).
		static List<MethodInfo> Methods(Type type, string name)
		{
			List<MethodInfo> list;
			if (s_Methods.TryGetValue((type, name), out list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			s_Methods[(type, name)] = list;
			return list;
		}

		static MethodInfo Message(Type type, string name)
		{
			foreach (MethodInfo m in Methods(type, name))
				if (m.GetParameters().Length == 0) return m;
			return null;
		}

		internal static bool CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = Message(mb.GetType(), name);
			if (m == null) return false;
			Call(mb, m, null);
			return true;
		}

		// Runs a script method; an exception is printed and the frame goes on. An IEnumerator result runs as a coroutine.
		static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (r is IEnumerator e && target.IsAlive && target.gameObject.activeInHierarchy) StartCoroutine(target, e);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
		}

		// SendMessage to one object: every script on it (enabled or not) that has the method. Inactive objects get nothing.
		internal static bool Send(GameObject g, string name, object value)
		{
			if ((object)g == null || !g.IsAlive || !g.activeInHierarchy) return false;
			bool found = false;
			foreach (Component c in g.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !mb.IsAlive) continue;
				foreach (MethodInfo m in Methods(mb.GetType(), name))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value)) continue;
					object[] args = null;
					if (ps.Length == 1)
					{
						Type pt = ps[0].ParameterType;
						args = new[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
					}
					found = true;
					Call(mb, m, args);
					break;
				}
			}
			return found;
		}

		// ---- serialized fields of the absent scene ----

		// Before Awake: null serialized fields get what Unity's deserialization would leave, with placeholders for
		// engine/plugin references (the game's own scripts are wired by the start program).
		static void FillSerializedFields(MonoBehaviour mb)
		{
			if (s_FillDepth >= MaxFillDepth) return;
			s_FillDepth++;
			try
			{
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					FillFields(mb, t, mb.gameObject, 0);
			}
			finally
			{
				s_FillDepth--;
			}
		}

		static void FillFields(object target, Type declaring, GameObject owner, int depth)
		{
			foreach (FieldInfo f in declaring.GetFields(DeclaredInstance))
			{
				if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
				if (f.FieldType.IsValueType || f.GetValue(target) != null) continue;
				object v = DefaultFor(f.FieldType, f.Name, owner, depth);
				if (v != null) f.SetValue(target, v);
			}
		}

		static object DefaultFor(Type type, string name, GameObject owner, int depth)
		{
			Assembly engine = typeof(Object).Assembly;
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			// A null GameObject field gets a new placeholder child of the owner, and an engine
			// component field gets such a child with that component added. In Unity, an unassigned
			// reference stays null.
			if (type == typeof(GameObject)) return PlaceholderChild(owner, name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.Assembly != engine || type.IsAbstract || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
				GameObject child = PlaceholderChild(owner, name);
				return type == typeof(Transform) ? child.transform : child.AddComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (type.Assembly != engine || type.IsAbstract) return null;
				return Activator.CreateInstance(type, true);
			}
			if (depth < MaxFillDepth && IsPlainSerializable(type))
			{
				object o = Activator.CreateInstance(type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) FillFields(o, t, owner, depth + 1);
				return o;
			}
			return null;
		}

		static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly && t.GetConstructor(DeclaredInstance & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;
		}

		internal static GameObject PlaceholderChild(GameObject owner, string name)
		{
			GameObject g = new GameObject(name);
			g.IsPlaceholder = true;
			if ((object)owner != null) g.transform.SetParent(owner.transform, false);
			return g;
		}

		// ---- Instantiate ----

		// Deep copy of the hierarchy; references into it are remapped to the copies. Awake/OnEnable run before return.
		internal static GameObject CloneGameObject(GameObject src)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> clones = new List<Component>();
			GameObject root = CloneNode(src, null, map, clones);
			root.name = src.name + "(Clone)";
			Transform t = root.transform, st = src.transform;
			t.localPosition = st.position;
			t.localRotation = st.rotation;
			t.localScale = st.localScale;
			foreach (Component c in clones) Remap(c, map);
			bool active = src.m_ActiveSelf;
			ChangeHierarchy(root, () => root.m_ActiveSelf = active);
			return root;
		}

		static GameObject CloneNode(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> clones)
		{
			GameObject g = new GameObject(src.name);
			g.m_ActiveSelf = (object)parent == null ? false : src.m_ActiveSelf;
			g.IsPlaceholder = src.IsPlaceholder;
			g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if ((object)parent != null)
			{
				g.transform.m_Parent = parent.transform;
				parent.transform.m_Children.Add(g.transform);
			}
			foreach (Component sc in src.m_Components)
			{
				if (sc is Transform || !sc.IsAlive) continue;
				Component c = (Component)sc.ShallowClone();
				c.m_GameObject = g;
				g.m_Components.Add(c);
				map[sc] = c;
				clones.Add(c);
				if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
			}
			foreach (Transform child in src.transform.m_Children.ToArray()) CloneNode(child.gameObject, g, map, clones);
			return g;
		}

		/// <summary>
		/// Only fields typed as an engine Object, an array of them or a List of them are remapped.
		/// A reference held inside a nested serializable class therefore still points into the
		/// source hierarchy, whereas Unity's Instantiate remaps those as well.
		/// </summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(DeclaredInstance))
				{
					if (f.IsLiteral) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(c);
					if (v == null) continue;
					if (typeof(Object).IsAssignableFrom(ft))
					{
						if (map.TryGetValue((Object)v, out Object n)) f.SetValue(c, n);
					}
					else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
					{
						Array a = (Array)v;
						if (!AnyMapped(a, map)) continue;
						Array copy = Array.CreateInstance(ft.GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) copy.SetValue(Mapped(a.GetValue(i), map), i);
						f.SetValue(c, copy);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
					{
						IList l = (IList)v;
						if (!AnyMapped(l, map)) continue;
						IList copy = (IList)Activator.CreateInstance(ft);
						foreach (object o in l) copy.Add(Mapped(o, map));
						f.SetValue(c, copy);
					}
				}
		}

		static bool AnyMapped(IEnumerable items, Dictionary<Object, Object> map)
		{
			foreach (object o in items)
				if (o != null && map.ContainsKey((Object)o)) return true;
			return false;
		}

		static object Mapped(object o, Dictionary<Object, Object> map)
		{
			return o != null && map.TryGetValue((Object)o, out Object n) ? n : o;
		}

		// ---- Destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if ((object)obj == null || !obj.IsAlive || s_DestroyQueue.Contains(obj)) return;
			s_DestroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || !obj.IsAlive) return;
			if (obj is GameObject g) DestroyGameObject(g);
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c) DestroyComponent(c);
			else obj.m_Destroyed = true;
			Purge();
		}

		static void DestroyGameObject(GameObject g)
		{
			List<GameObject> nodes = Subtree(g);
			if (g.activeInHierarchy)
				foreach (GameObject n in nodes) BecameInactive(n);
			foreach (GameObject n in nodes)
				foreach (Component c in n.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Awoken && mb.IsAlive) CallMessage(mb, "OnDestroy");
			foreach (GameObject n in nodes)
			{
				foreach (Component c in n.m_Components) Forget(c);
				n.m_Destroyed = true;
			}
			Transform p = g.transform.m_Parent;
			if ((object)p != null) p.m_Children.Remove(g.transform);
			s_NeedPurge = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				Deactivate(mb);
				if (mb.m_Awoken) CallMessage(mb, "OnDestroy");
			}
			Forget(c);
			if ((object)c.gameObject != null) c.gameObject.m_Components.Remove(c);
			s_NeedPurge = true;
		}

		static void Forget(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb);
				CancelInvoke(mb);
			}
		}

		static void Purge()
		{
			if (!s_NeedPurge) return;
			s_NeedPurge = false;
			s_Objects.RemoveAll(g => !g.IsAlive);
			s_Behaviours.RemoveAll(b => !b.IsAlive);
			s_PendingStart.RemoveAll(b => !b.IsAlive);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine up to its next yield that has to wait (nested enumerators run in place).
		static void Advance(Coroutine co)
		{
			while (co.m_Stack.Count > 0 && !co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					Finish(co);
					return;
				}
				if (co.m_Done) return;
				if (!moved)
				{
					co.m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_Wait = y;
				co.m_WaitFrame = FrameCount;
				if (y is WaitForSeconds w) co.m_WaitUntil = TimeNow + w.m_Seconds;
				return;
			}
			Finish(co);
		}

		static bool Ready(Coroutine co)
		{
			if (FrameCount <= co.m_WaitFrame) return false;
			object w = co.m_Wait;
			if (w is WaitForSeconds) return TimeNow >= co.m_WaitUntil - 1e-6;
			if (w is Coroutine other) return other.m_Done;
			if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			s_Coroutines.Remove(co);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if ((object)co.m_Owner == owner) Finish(co);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			s_Invokes.Add(new InvokeEntry { Owner = owner, Name = name, Due = TimeNow + delay });
		}

		internal static void CancelInvoke(MonoBehaviour owner)
		{
			s_Invokes.RemoveAll(e => (object)e.Owner == owner);
		}

		// ---- the frame ----

		internal static void Step()
		{
			FrameCount++;
			// Each frame advances time by a fixed 1/30 second scaled by Time.timeScale, and
			// FixedUpdate runs exactly once per frame. In Unity, frame time varies and FixedUpdate
			// runs zero or more times per frame at its own fixed step.
			double dt = (1.0 / 30.0) * Time.timeScale;
			TimeNow += dt;
			Input.BeginFrame();

			foreach (MonoBehaviour mb in s_PendingStart.ToArray())
			{
				if (!mb.IsAlive) { s_PendingStart.Remove(mb); continue; }
				if (mb.m_Started || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.m_Started = true;
				s_PendingStart.Remove(mb);
				CallMessage(mb, "Start");
			}
			RunPass("FixedUpdate");
			RunPass("Update");
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Done && co.m_Owner.IsAlive && Ready(co)) Advance(co);
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Due > TimeNow + 1e-6 || !s_Invokes.Remove(e) || !e.Owner.IsAlive) continue;
				if (!CallMessage(e.Owner, e.Name))
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
			}
			RunPass("LateUpdate");

			Animation.EndOfFrame();
			while (s_DestroyQueue.Count > 0)
			{
				Object[] queue = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			Purge();
		}

		static void RunPass(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.IsAlive || !mb.m_Started || !mb.m_Enabled || !mb.gameObject.activeInHierarchy) continue;
				MethodInfo m = Message(mb.GetType(), message);
				if (m != null) Call(mb, m, null);
			}
		}

		internal static void Reset()
		{
			foreach (GameObject g in s_Objects)
			{
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				g.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_PendingStart.Clear();
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_NeedPurge = false;
			s_FillDepth = 0;
			FrameCount = 0;
			TimeNow = 0;
		}
	}
}
