// Stand-in for UnityEngine.ScriptableObject: a data object outside any GameObject. CreateInstance builds it
// through its parameterless constructor and calls its Awake and OnEnable, if it has them.
using System;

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
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Messages.Invoke(instance, Messages.Find(type, "Awake", 0));
            Messages.Invoke(instance, Messages.Find(type, "OnEnable", 0));
            return instance;
        }
    }
}
