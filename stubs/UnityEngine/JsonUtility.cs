// Stand-in for the engine's UnityEngine.JsonUtility: System.Text.Json over public fields only, objects made with their field initialisers first.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions plain = MakeOptions();

		public static string ToJson(object obj)
		{
			if (obj == null)
				return "";
			return JsonSerializer.Serialize(obj, obj.GetType(), plain);
		}

		// Fields missing from the text keep the values their initialisers gave them.
		public static T FromJson<T>(string json)
		{
			if (string.IsNullOrWhiteSpace(json))
				throw new ArgumentException("JSON parse error: The document is empty.");
			return (T)JsonSerializer.Deserialize(json, typeof(T), plain);
		}

		private static JsonSerializerOptions MakeOptions()
		{
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(FieldsOnly);
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.IncludeFields = true;
			options.TypeInfoResolver = resolver;
			return options;
		}

		// As the engine: fields, not properties; [NonSerialized] and engine objects left out.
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
		}
	}
}
