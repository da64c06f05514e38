// Stand-in for Unity's Instantiate: clones a GameObject hierarchy with all its components, copying the fields
// Unity would serialize (see SerializationRules). References to objects inside the cloned hierarchy are remapped
// to their clones, references outside stay; arrays and lists are copied with their elements remapped;
// [Serializable] class instances are deep-copied. Awake and OnEnable of the clone run at once if it is active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private static readonly Dictionary<Type, bool> plainValueTypes = new Dictionary<Type, bool>();

        internal static Object Clone(Object original, Transform parent)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (original is GameObject || original is Component)
            {
                GameObject source = original is GameObject go ? go : ((Component)original).gameObjectField;
                CloneHierarchy(source, parent, map);
                return (Object)map[original];
            }
            Object copy = (Object)New(original.GetType());
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject root = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component component && !(pair.Key is Transform))
                {
                    CopyFields(component, pair.Value, map);
                }
                else if (pair.Key is RectTransform)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            root.name = source.name + "(Clone)";
            if (parent is null)
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
            }
            else
            {
                root.transform.Attach(parent);
            }
            if (root.activeInHierarchy)
            {
                root.Activate();
            }
            return root;
        }

        /// <summary>New objects and components mirroring the source tree, without any message.</summary>
        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            Transform sourceTransform = source.transform;
            GameObject clone = new GameObject(source.name, sourceTransform is RectTransform ? new RectTransform() : new Transform());
            clone.activeSelfField = source.activeSelfField;
            clone.layer = source.layer;
            clone.tag = source.tag;
            clone.transform.CopyPoseFrom(sourceTransform);
            map[source] = clone;
            map[sourceTransform] = clone.transform;
            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Attach(copy);
                map[component] = copy;
                if (component is Behaviour behaviour)
                {
                    ((Behaviour)copy).enabledField = behaviour.enabledField;
                }
                if (copy is MonoBehaviour script)
                {
                    EngineLoop.Register(script);
                }
            }
            foreach (Transform child in sourceTransform.children)
            {
                if (!child.destroyed)
                {
                    CloneTree(child.gameObjectField, map).transform.Attach(clone.transform);
                }
            }
            return clone;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializationRules.Fields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class type is left null in the clone here, while
            // Unity's serializer gives such a field a new default instance.
            if (value == null || value is string || value is Delegate || value is Pointer)
            {
                return value;
            }
            Type type = value.GetType();
            if (type.IsValueType && IsPlainValue(type))
            {
                return value;
            }
            if (value is Object engineObject)
            {
                return map.TryGetValue(engineObject, out object mapped) ? mapped : engineObject;
            }
            // Any instance of a [Serializable] class is recorded in map, so one instance shared by
            // two fields, or a cycle of references, stays shared in the clone. Unity's serializer
            // instead gives each field its own copy and stops at a fixed nesting depth.
            if (!type.IsValueType && map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1 && !IsPlainValue(type.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                }
                return copy;
            }
            if (SerializationRules.IsList(type))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (SerializationRules.IsEngineType(type)
                || type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = type.IsValueType ? RuntimeHelpers.GetUninitializedObject(type) : New(type);
                if (!type.IsValueType)
                {
                    map[value] = copy;
                }
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>An instance made by the parameterless constructor (field initialisers run), or a blank one.</summary>
        internal static object New(Type type)
        {
            ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null);
            return constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>A value type without references inside: copying it is enough.</summary>
        private static bool IsPlainValue(Type type)
        {
            if (type.IsPrimitive || type.IsEnum)
            {
                return true;
            }
            if (!type.IsValueType)
            {
                return false;
            }
            lock (plainValueTypes)
            {
                if (plainValueTypes.TryGetValue(type, out bool plain))
                {
                    return plain;
                }
                plainValueTypes[type] = true;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsPlainValue(field.FieldType))
                    {
                        plainValueTypes[type] = false;
                        break;
                    }
                }
                return plainValueTypes[type];
            }
        }
    }
}
