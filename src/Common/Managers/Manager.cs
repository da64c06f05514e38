using System.Collections.Generic;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Base of the game's manager components. Each manager registers itself in Awake and is found
    /// with <see cref="Get{T}"/> by its own type or a base type. At the first Start of any manager,
    /// Init runs once for every registered manager, so every manager of the scene has had Awake.
    /// </summary>
    public abstract class Manager : MonoBehaviour
    {
        /// <summary>
        /// The registered managers, in the order of their Awake.
        /// </summary>
        private static readonly List<Manager> managers = new List<Manager>();

        /// <summary>
        /// Whether Init has run for this manager.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// Returns the registered manager whose type is T or derives from T, or null.
        /// </summary>
        public static T Get<T>() where T : Manager
        {
            foreach (Manager manager in managers)
            {
                T found = manager as T;
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Says whether a manager of type T is registered.
        /// </summary>
        public static bool Contains<T>() where T : Manager
        {
            return Get<T>() != null;
        }

        /// <summary>
        /// Called once by the framework after every manager of the scene has had Awake.
        /// </summary>
        public virtual void Init()
        {
        }

        protected virtual void Awake()
        {
            managers.Add(this);
        }

        protected virtual void Start()
        {
            // A copy, because an Init may add managers.
            foreach (Manager manager in managers.ToArray())
            {
                if (manager != null && !manager.initialized)
                {
                    manager.initialized = true;
                    manager.Init();
                }
            }
        }

        protected virtual void OnDestroy()
        {
            managers.Remove(this);
        }
    }
}
