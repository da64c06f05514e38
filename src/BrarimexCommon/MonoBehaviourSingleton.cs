using UnityEngine;

namespace BrarimexCommon
{
    /// <summary>
    /// Gives the one instance of component T: the one in the scene, or a new one on its own
    /// GameObject when the scene has none.
    /// </summary>
    public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// The instance found or made by <see cref="get"/>.
        /// </summary>
        private static T instance;

        /// <summary>
        /// The instance of T.
        /// </summary>
        public static T get
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                return instance;
            }
        }
    }
}
