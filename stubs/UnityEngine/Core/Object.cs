// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object compares equal to null
// and converts to false, as in Unity; Instantiate clones (see ObjectCloner), Destroy marks the object destroyed
// at once and finishes it (OnDestroy, detaching) at the end of the frame.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static int lastInstanceId;

        private int instanceId;
        private string objectName;

        /// <summary>Set by Destroy: the object compares equal to null from then on.</summary>
        internal bool destroyed;

        /// <summary>Set once OnDestroy has run and the object has left its hierarchy.</summary>
        internal bool finished;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        public int GetInstanceID()
        {
            if (instanceId == 0)
            {
                Interlocked.CompareExchange(ref instanceId, Interlocked.Increment(ref lastInstanceId), 0);
            }
            return instanceId;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject is null && other != null)
            {
                return false;
            }
            return this == otherObject;
        }

        public override string ToString()
        {
            return IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";
        }

        internal static bool IsAlive(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return IsAlive(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            if (y is null)
            {
                return !IsAlive(x);
            }
            if (x is null)
            {
                return !IsAlive(y);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)ObjectCloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)ObjectCloner.Clone(original, parent);
        }

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Clone(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCloner.Clone(original, parent);
        }

        /// <summary>Marks the object (a GameObject with its whole hierarchy) destroyed now; OnDestroy runs and
        /// the object leaves its parent at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (obj is GameObject go)
            {
                go.MarkDestroyed();
            }
            else if (obj is Component component)
            {
                component.MarkDestroyed();
            }
            else
            {
                obj.destroyed = true;
                obj.finished = true;
                return;
            }
            EngineLoop.pendingDestroy.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>The live components (or GameObjects) of type T on objects active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            List<GameObject> all = EngineLoop.gameObjects;
            for (int i = 0; i < all.Count; i++)
            {
                GameObject go = all[i];
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T self)
                {
                    result.Add(self);
                    continue;
                }
                foreach (Component component in go.components)
                {
                    if (component is T match && !component.destroyed)
                    {
                        result.Add(match);
                    }
                }
            }
            return result.ToArray();
        }
    }
}
