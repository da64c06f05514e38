// Stand-in for UnityEngine.ScriptableObject: a data object outside any GameObject. CreateInstance builds it
// through its parameterless constructor (or none, where the type has only others) and calls its Awake and
// OnEnable, if it has them.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            // Unity builds an asset without calling a constructor that takes arguments.
            ScriptableObject instance;
            if (type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
            {
                instance = (ScriptableObject)Activator.CreateInstance(type, true);
            }
            else
            {
                instance = (ScriptableObject)RuntimeHelpers.GetUninitializedObject(type);
                typeof(ScriptableObject).GetConstructor(Type.EmptyTypes).Invoke(instance, null);
            }
            instance.name = "";
            Messages.Invoke(instance, Messages.Find(type, "Awake", 0));
            Messages.Invoke(instance, Messages.Find(type, "OnEnable", 0));
            return instance;
        }
    }
}
