// Stand-in for the Unity engine (UnityEngine): Resources and TextAsset. Files under Host.ResourcesRoot load as
// TextAssets; any other asset of the absent project (prefab, texture, material, clip) loads as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes = new byte[0];

		public TextAsset() { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public byte[] bytes { get { return m_Bytes; } }

		public string text
		{
			get
			{
				int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
			}
		}

		public override string ToString() { return text; }
	}

	public static class Resources
	{
		// The same asset for the same path and type, like Unity.
		static readonly Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			Object asset;
			if (s_Loaded.TryGetValue((path, type), out asset) && asset) return asset;
			asset = Find(path, type);
			if (asset != null) s_Loaded[(path, type)] = asset;
			return asset;
		}

		static Object Find(string path, Type type)
		{
			string name = Path.GetFileName(path);
			string file = FindFile(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			if (type == typeof(Object) || type == typeof(GameObject))
				return Prefab(name);
			if (typeof(Component).IsAssignableFrom(type))
				return Prefab(name).GetComponent(type);
			if (type.Assembly == typeof(Object).Assembly && !type.IsAbstract && type != typeof(TextAsset) && typeof(Object).IsAssignableFrom(type))
			{
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			}
			return null;
		}

		// A placeholder prefab: not part of the running scene; its clones are.
		static GameObject Prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.m_InScene = false;
			g.IsPlaceholder = true;
			return g;
		}

		static string FindFile(string path)
		{
			string dir = Path.Combine(Host.ResourcesRoot, Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta", StringComparison.Ordinal)) return f;
			return null;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.SceneObjects(typeof(T), true)) list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return new List<Object>(Engine.SceneObjects(type, true)).ToArray();
		}

		/// <summary>
		/// Nothing is freed in this stub, whereas Unity unloads the assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		/// <summary>
		/// This is an empty body, so the asset stays loaded and stays in the load cache, whereas
		/// Unity unloads it from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		internal static void Reset() { s_Loaded.Clear(); }
	}
}
