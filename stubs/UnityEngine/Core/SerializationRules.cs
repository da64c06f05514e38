// Stand-in for Unity's serialization rules, shared by Instantiate (ObjectCloner) and JsonUtility: which fields
// Unity serializes. A field of the game's own classes is serialized when it is an instance field, public or
// [SerializeField], not [NonSerialized], not readonly, and of a serializable type (primitive, enum, string,
// engine object reference, engine struct, [Serializable] class or struct, or a one-level array / List<T> of
// those). The engine's own types (this assembly) keep all their instance fields but [NonSerialized] ones.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializationRules
    {
        internal const BindingFlags DeclaredFields = BindingFlags.DeclaredOnly | BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        /// <summary>The engine's bookkeeping classes, whose fields never travel with a copy.</summary>
        internal static bool IsBookkeeping(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour)
                || type == typeof(MonoBehaviour) || type == typeof(ScriptableObject) || type == typeof(Transform)
                || type == typeof(GameObject);
        }

        /// <summary>The serialized fields of the type, base classes first.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
                {
                    return cached;
                }
                List<Type> chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                List<FieldInfo> fields = new List<FieldInfo>();
                foreach (Type t in chain)
                {
                    if (IsBookkeeping(t))
                    {
                        continue;
                    }
                    foreach (FieldInfo field in t.GetFields(DeclaredFields))
                    {
                        if (IsSerialized(field))
                        {
                            fields.Add(field);
                        }
                    }
                }
                cached = fields.ToArray();
                fieldCache[type] = cached;
                return cached;
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (IsEngineType(field.DeclaringType))
            {
                return true;
            }
            if (field.IsInitOnly || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)))
            {
                return false;
            }
            return IsSerializableType(field.FieldType, true);
        }

        internal static bool IsSerializableType(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return allowCollection && type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType(), false);
            }
            if (IsList(type))
            {
                return allowCollection && IsSerializableType(type.GetGenericArguments()[0], false);
            }
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(type)
                || type.Assembly == typeof(object).Assembly)
            {
                return false;
            }
            return IsEngineType(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>A new component's serialized arrays, lists and [Serializable] classes are empty, never null.</summary>
        internal static void FillEmpty(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null || IsEngineType(field.DeclaringType) || typeof(Object).IsAssignableFrom(type)
                    || type == typeof(string) || type.IsValueType)
                {
                    continue;
                }
                field.SetValue(target, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : ObjectCloner.New(type));
            }
        }

        internal static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }
    }
}
