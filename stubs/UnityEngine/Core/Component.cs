// Stand-in for UnityEngine.Component: something attached to a GameObject. Its name and tag are the
// GameObject's; the GetComponent family searches from its GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;

        public GameObject gameObject
        {
            get { return gameObjectField; }
        }

        public Transform transform
        {
            get { return gameObjectField.transform; }
        }

        internal override string GetName()
        {
            return gameObjectField is null ? null : gameObjectField.name;
        }

        internal override void SetName(string value)
        {
            gameObjectField.name = value;
        }

        public string tag
        {
            get { return gameObjectField.tag; }
            set { gameObjectField.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return gameObjectField.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return gameObjectField.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return gameObjectField.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObjectField.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObjectField.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObjectField.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return gameObjectField.GetComponentInParent<T>(includeInactive);
        }

        internal virtual void MarkDestroyed()
        {
            destroyed = true;
        }

        /// <summary>End of frame after Destroy: OnDestroy (for a behaviour that had Awake); a component destroyed
        /// on its own also leaves its GameObject's list.</summary>
        internal virtual void Finish(bool leaveObject)
        {
            if (finished)
            {
                return;
            }
            finished = true;
            if (leaveObject && !(gameObjectField is null))
            {
                gameObjectField.components.Remove(this);
            }
        }
    }
}
