// Stand-in for Unity's message dispatch: finds message methods (any access, declared anywhere in the script's
// class chain) by name, caches them per type, and calls them, logging an exception as Unity does instead of
// letting it stop the frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
            | BindingFlags.NonPublic;

        /// <summary>The lifecycle messages one script type defines (null when it does not).</summary>
        internal sealed class Set
        {
            internal MethodInfo Awake;
            internal MethodInfo OnEnable;
            internal MethodInfo Start;
            internal MethodInfo Update;
            internal MethodInfo FixedUpdate;
            internal MethodInfo LateUpdate;
            internal MethodInfo OnDestroy;
        }

        private static readonly Dictionary<Type, Set> sets = new Dictionary<Type, Set>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> named =
            new Dictionary<(Type, string, int), MethodInfo>();

        internal static Set For(Type type)
        {
            lock (sets)
            {
                if (!sets.TryGetValue(type, out Set set))
                {
                    set = new Set
                    {
                        Awake = Find(type, "Awake", 0),
                        OnEnable = Find(type, "OnEnable", 0),
                        Start = Find(type, "Start", 0),
                        Update = Find(type, "Update", 0),
                        FixedUpdate = Find(type, "FixedUpdate", 0),
                        LateUpdate = Find(type, "LateUpdate", 0),
                        OnDestroy = Find(type, "OnDestroy", 0),
                    };
                    sets[type] = set;
                }
                return set;
            }
        }

        /// <summary>The most derived method with that name taking at most maxParameters parameters (the one
        /// taking more preferred), below the engine's MonoBehaviour/ScriptableObject.</summary>
        internal static MethodInfo Find(Type type, string name, int maxParameters)
        {
            lock (named)
            {
                if (named.TryGetValue((type, name, maxParameters), out MethodInfo cached))
                {
                    return cached;
                }
                MethodInfo found = null;
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject)
                    && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(Declared))
                    {
                        int count = method.GetParameters().Length;
                        if (method.Name == name && !method.IsGenericMethodDefinition && count <= maxParameters
                            && (found == null || count > found.GetParameters().Length))
                        {
                            found = method;
                        }
                    }
                }
                named[(type, name, maxParameters)] = found;
                return found;
            }
        }

        internal static void Invoke(object target, MethodInfo method)
        {
            if (method == null)
            {
                return;
            }
            Call(target, method, null);
        }

        /// <summary>Calls a message with an argument (passed only if the method takes one).</summary>
        internal static void Send(object target, string name, object arg)
        {
            MethodInfo method = Find(target.GetType(), name, 1);
            if (method == null)
            {
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length == 1 && arg != null && !parameters[0].ParameterType.IsInstanceOfType(arg))
            {
                return;
            }
            Call(target, method, parameters.Length == 0 ? null : new[] { arg });
        }

        private static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }
}
