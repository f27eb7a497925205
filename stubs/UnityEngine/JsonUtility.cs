// Stand-in for the engine's UnityEngine.JsonUtility: System.Text.Json over fields only (public, or [SerializeField]), objects made with their field initialisers first.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions plain = MakeOptions(false);
		private static readonly JsonSerializerOptions pretty = MakeOptions(true);

		public static string ToJson(object obj)
		{
			return ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
				return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);
		}

		// Fields missing from the text keep the values their initialisers gave them.
		public static T FromJson<T>(string json)
		{
			return (T)FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrWhiteSpace(json))
				throw new ArgumentException("JSON parse error: The document is empty.");
			return JsonSerializer.Deserialize(json, type, plain);
		}

		private static JsonSerializerOptions MakeOptions(bool indented)
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(FieldsOnly);
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.IncludeFields = true;
			options.WriteIndented = indented;
			options.TypeInfoResolver = resolver;
			return options;
		}

		// As the engine: fields, not properties; [NonSerialized] and engine objects left out;
		// private [SerializeField] fields taken in.
		private static void FieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
				return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				JsonPropertyInfo p = info.Properties[i];
				FieldInfo field = p.AttributeProvider as FieldInfo;
				if (field == null || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Object).IsAssignableFrom(field.FieldType))
					info.Properties.RemoveAt(i);
			}
			for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsDefined(typeof(SerializeField), false) || typeof(Object).IsAssignableFrom(f.FieldType))
						continue;
					FieldInfo field = f;
					JsonPropertyInfo p = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
					p.Get = o => field.GetValue(o);
					p.Set = (o, v) => field.SetValue(o, v);
					info.Properties.Add(p);
				}
			}
		}
	}
}
