// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and in the file Host.PrefsFile names
// (a JSON object: key -> {"type": "int"|"float"|"string", "value": ...}), written on Save() and Application.Quit().
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }

		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteAll() { s_Values.Clear(); }

		public static void Save()
		{
			string file = Host.PrefsFile;
			// With no prefs file set, Save writes nothing and the values live only in memory,
			// unlike Unity, which always writes them to the platform's storage.
			if (string.IsNullOrEmpty(file)) return;
			JsonObject root = new JsonObject();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				JsonNode value = kv.Value is int i ? JsonValue.Create(i) : kv.Value is float f ? JsonValue.Create(f) : JsonValue.Create((string)kv.Value);
				root[kv.Key] = new JsonObject { ["type"] = type, ["value"] = value };
			}
			File.WriteAllText(file, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}

		// Replaces the prefs in memory by the file's (none when there is no file).
		internal static void Load(string file)
		{
			s_Values.Clear();
			if (string.IsNullOrEmpty(file) || !File.Exists(file)) return;
			JsonObject root = JsonNode.Parse(File.ReadAllText(file)) as JsonObject;
			if (root == null) return;
			foreach (KeyValuePair<string, JsonNode> kv in root)
			{
				JsonNode value = kv.Value?["value"];
				if (value == null) continue;
				switch ((string)kv.Value["type"])
				{
					case "int": s_Values[kv.Key] = value.GetValue<int>(); break;
					case "float": s_Values[kv.Key] = value.GetValue<float>(); break;
					default: s_Values[kv.Key] = value.GetValue<string>(); break;
				}
			}
		}
	}
}
