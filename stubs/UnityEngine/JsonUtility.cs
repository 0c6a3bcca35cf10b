// Stand-in for the Unity engine (UnityEngine): JsonUtility over serialized fields, with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>JSON of public and [SerializeField] fields; enums as ints, byte[] as a number array; unknown fields ignored.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions compact = MakeOptions();

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            // The instance is made with Activator even for MonoBehaviour or ScriptableObject
            // types; for those Unity's FromJson throws and points to FromJsonOverwrite.
            T result = Activator.CreateInstance<T>();
            FromJsonOverwrite(json, result);
            return result;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite is null)
            {
                return;
            }
            using JsonDocument document = JsonDocument.Parse(json);
            foreach (FieldInfo field in Fields(objectToOverwrite.GetType()))
            {
                if (document.RootElement.TryGetProperty(field.Name, out JsonElement element))
                {
                    field.SetValue(objectToOverwrite, element.Deserialize(field.FieldType, compact));
                }
            }
        }

        public static string ToJson(object obj)
        {
            if (obj is null)
            {
                return "";
            }
            return JsonSerializer.Serialize(obj, obj.GetType(), compact);
        }

        /// <summary>Instance fields JsonUtility writes: public or [SerializeField], not [NonSerialized], readonly, or engine objects; base classes first.</summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t is not null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            var fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    // Fields that hold engine objects are dropped here, while Unity's ToJson
                    // writes them as an instanceID; nested classes are taken without
                    // [Serializable], which Unity requires.
                    if (serialized && !Cloner.IsNonSerialized(f) && !f.IsInitOnly && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fields;
        }

        private static JsonSerializerOptions MakeOptions()
        {
            var options = new JsonSerializerOptions
            {
                IncludeFields = true,
                TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UseSerializedFields } }
            };
            options.Converters.Add(new ByteArrayConverter());
            return options;
        }

        /// <summary>Replaces an object's JSON members with its serialized fields.</summary>
        private static void UseSerializedFields(JsonTypeInfo info)
        {
            // Dictionaries and other non-object kinds keep System.Text.Json's default handling, so
            // they are written, unlike Unity, which skips dictionary fields.
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            foreach (FieldInfo field in Fields(info.Type))
            {
                FieldInfo f = field;
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                property.Get = target => f.GetValue(target);
                property.Set = (target, value) => f.SetValue(target, value);
                info.Properties.Add(property);
            }
        }

        private sealed class ByteArrayConverter : JsonConverter<byte[]>
        {
            public override byte[] Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                var bytes = new List<byte>();
                while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                {
                    bytes.Add((byte)reader.GetInt32());
                }
                return bytes.ToArray();
            }

            public override void Write(Utf8JsonWriter writer, byte[] value, JsonSerializerOptions options)
            {
                writer.WriteStartArray();
                foreach (byte b in value)
                {
                    writer.WriteNumberValue(b);
                }
                writer.WriteEndArray();
            }
        }
    }
}
