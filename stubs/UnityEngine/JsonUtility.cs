// Stand-in for the Unity engine (UnityEngine): JsonUtility, handed on to System.Text.Json over what Unity
// serializes: public fields and [SerializeField] ones (not properties, not engine object references).
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions s_Options = MakeOptions(false);
		static readonly JsonSerializerOptions s_Pretty = MakeOptions(true);

		static JsonSerializerOptions MakeOptions(bool pretty)
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(UnityMembers);
			return new JsonSerializerOptions
			{
				IncludeFields = true,
				WriteIndented = pretty,
				AllowTrailingCommas = true,
				ReadCommentHandling = JsonCommentHandling.Skip,
				TypeInfoResolver = resolver
			};
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
				&& IsSerializable(f.FieldType, true);
		}

		// What Unity serializes: primitives, enums, strings, [Serializable] classes and structs, engine structs,
		// and one-dimensional arrays or List<T> of those (no dictionaries, interfaces or engine object references here).
		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return IsSerializable(t.GetElementType(), false);
			if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
				return IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			return t.Assembly != typeof(object).Assembly && (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		static void UnityMembers(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			info.Properties.Clear();
			for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!IsSerialized(f)) continue;
					FieldInfo field = f;
					JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
					p.Get = o => field.GetValue(o);
					p.Set = (o, v) => field.SetValue(o, v);
					info.Properties.Add(p);
				}
			info.OnDeserialized = FillClasses;
		}

		// As Unity does, a serialized class field read as null is an empty object.
		static void FillClasses(object obj)
		{
			for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					Type c = f.FieldType;
					if (IsSerialized(f) && c.IsClass && c != typeof(string) && !c.IsArray && !c.IsGenericType && f.GetValue(obj) == null)
						f.SetValue(obj, Activator.CreateInstance(c));
				}
		}

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			// Whatever System.Text.Json can read into the type is accepted here, top-level arrays
			// and bare values included, where Unity's JsonUtility reads only a JSON object into a
			// plain class or struct.
			return JsonSerializer.Deserialize(json, type, s_Options);
		}

		// Fields present in the JSON replace the object's; the others keep their values.
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			JsonObject root = JsonNode.Parse(json, null, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }) as JsonObject;
			if (root == null) throw new ArgumentException("JSON must represent an object type.");
			for (Type t = objectToOverwrite.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					JsonNode node;
					if (!IsSerialized(f) || !root.TryGetPropertyValue(f.Name, out node)) continue;
					f.SetValue(objectToOverwrite, node == null ? null : node.Deserialize(f.FieldType, s_Options));
				}
			FillClasses(objectToOverwrite);
		}
	}
}
