// Stand-in for UnityEngine.JsonUtility, on Newtonsoft.Json with Unity's rules: the fields SerializationRules
// names (no properties, no [NonSerialized]), objects built through their parameterless constructor so field
// initialisers run, ISerializationCallbackReceiver called on every object (OnBeforeSerialize before writing,
// OnAfterDeserialize after reading), engine object references written as {"instanceID":n} and read back as
// null, null strings and lists written empty, and a top-level collection or primitive written as "{}" (read
// back as an empty collection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            FloatFormatHandling = FloatFormatHandling.Symbol,
        });

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
            {
                return "";
            }
            Type type = obj.GetType();
            if (type.IsPrimitive || type.IsEnum || obj is IEnumerable)
            {
                return "{}";
            }
            StringWriter text = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                serializer.Serialize(writer, obj);
            }
            return text.ToString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if (typeof(IEnumerable).IsAssignableFrom(type) && type != typeof(string))
            {
                return Activator.CreateInstance(type, true);
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                throw new ArgumentException("JSON must represent an object type.");
            }
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                return serializer.Deserialize(reader, type);
            }
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(SerializationRules.Fields(objectType));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                FieldInfo field = (FieldInfo)member;
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.PropertyName = field.Name;
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                property.ValueProvider = new FieldValueProvider(field);
                // A value read is set into the field, never filled into the one the field holds (or the empty
                // one GetValue hands out for null).
                property.ObjectCreationHandling = ObjectCreationHandling.Replace;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.OverrideCreator = null;
                contract.DefaultCreator = () => ObjectCloner.New(objectType);
                contract.DefaultCreatorNonPublic = false;
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }

            protected override JsonConverter ResolveContractConverter(Type objectType)
            {
                // A MonoBehaviour or ScriptableObject passed straight to ToJson also resolves to
                // this converter, so this stub writes only {"instanceID":n} for it, unlike Unity,
                // which writes that object's serialized fields; likewise FromJson to such a type
                // returns null here, while Unity throws an ArgumentException because it cannot
                // deserialize into new instances of those types.
                return typeof(Object).IsAssignableFrom(objectType) ? ObjectReferenceConverter.Instance
                    : base.ResolveContractConverter(objectType);
            }
        }

        /// <summary>Reads and writes a field by reflection; a null string or list is written empty.</summary>
        private sealed class FieldValueProvider : IValueProvider
        {
            private readonly FieldInfo field;

            public FieldValueProvider(FieldInfo field)
            {
                this.field = field;
            }

            public object GetValue(object target)
            {
                object value = field.GetValue(target);
                if (value != null)
                {
                    return value;
                }
                Type type = field.FieldType;
                if (type == typeof(string))
                {
                    return "";
                }
                if (type.IsArray)
                {
                    return Array.CreateInstance(type.GetElementType(), 0);
                }
                return SerializationRules.IsList(type) ? Activator.CreateInstance(type) : null;
            }

            public void SetValue(object target, object value)
            {
                field.SetValue(target, value);
            }
        }

        private sealed class ObjectReferenceConverter : JsonConverter
        {
            internal static readonly ObjectReferenceConverter Instance = new ObjectReferenceConverter();

            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(Object.IsAlive((Object)value) ? ((Object)value).GetInstanceID() : 0);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                reader.Skip();
                return null;
            }
        }
    }
}
