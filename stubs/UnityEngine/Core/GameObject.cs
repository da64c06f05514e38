// Stand-in for UnityEngine.GameObject: a named node holding its Transform and components. Activation runs the
// MonoBehaviour messages (Awake once, OnEnable), deactivation stops the coroutines of its behaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>The components in the order they were added; the Transform is always first.</summary>
        internal readonly List<Component> components = new List<Component>();

        private string objectName;
        private Transform transformField;
        internal bool activeSelfField = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Init(name, rect ? new RectTransform() : new Transform());
            if (components != null)
            {
                foreach (Type type in components)
                {
                    if (type != typeof(RectTransform) && type != typeof(Transform))
                    {
                        AddComponent(type);
                    }
                }
            }
        }

        /// <summary>A GameObject without components or messages, for the cloner.</summary>
        internal GameObject(string name, Transform transform)
        {
            Init(name, transform);
        }

        private void Init(string name, Transform transform)
        {
            objectName = name;
            transformField = transform;
            transform.gameObjectField = this;
            components.Add(transform);
            EngineLoop.gameObjects.Add(this);
        }

        internal override string GetName()
        {
            return objectName;
        }

        internal override void SetName(string value)
        {
            objectName = value;
        }

        public Transform transform
        {
            get { return transformField; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept, unlike Unity, which reports an error for a layer outside 0 to 31 and
        /// keeps the old one.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag, and CompareTag is plain string equality; Unity throws
        /// when a tag that is not defined in its tag manager is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformField; !(t is null); t = t.parentField)
                {
                    if (!t.gameObjectField.activeSelfField)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            HierarchyActiveChanged(wasActive);
        }

        /// <summary>Runs Awake/OnEnable or stops coroutines when the object's activeInHierarchy changed.</summary>
        internal void HierarchyActiveChanged(bool wasActive)
        {
            bool isActive = activeInHierarchy;
            if (isActive && !wasActive)
            {
                Activate();
            }
            else if (!isActive && wasActive)
            {
                Deactivate();
            }
        }

        /// <summary>Awake (once) and OnEnable for the behaviours of this now active object and its active
        /// children, parent first.</summary>
        internal void Activate()
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed && activeInHierarchy)
                {
                    behaviour.Activate();
                }
            }
            foreach (Transform child in transformField.children.ToArray())
            {
                GameObject go = child.gameObjectField;
                if (!go.destroyed && go.activeInHierarchy)
                {
                    go.Activate();
                }
            }
        }

        /// <summary>
        /// Unlike Unity, deactivation sends no OnDisable to the behaviours. It only stops their
        /// coroutines, on this object and on each child whose own active flag is still set.
        /// </summary>
        private void Deactivate()
        {
            foreach (Component component in components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in transformField.children)
            {
                if (child.gameObjectField.activeSelfField)
                {
                    child.gameObjectField.Deactivate();
                }
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component component in components)
            {
                component.MarkDestroyed();
            }
            foreach (Transform child in transformField.children)
            {
                child.gameObjectField.MarkDestroyed();
            }
        }

        /// <summary>End of frame after Destroy: OnDestroy on the behaviours that had Awake, then the object
        /// leaves its parent.</summary>
        internal void Finish()
        {
            if (finished)
            {
                return;
            }
            finished = true;
            foreach (Component component in components.ToArray())
            {
                component.Finish(false);
            }
            foreach (Transform child in transformField.children.ToArray())
            {
                child.gameObjectField.Finish();
            }
            Transform parent = transformField.parentField;
            if (!(parent is null))
            {
                parent.children.Remove(transformField);
                transformField.parentField = null;
            }
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            Mesh mesh = PrimitiveMeshes.Create(type);
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>();
            // Every shape but Quad gets a unit BoxCollider here, while Unity gives Sphere a
            // SphereCollider, Capsule and Cylinder a CapsuleCollider, and Plane a MeshCollider.
            if (type == PrimitiveType.Quad)
            {
                go.AddComponent<MeshCollider>().sharedMesh = mesh;
            }
            else
            {
                go.AddComponent<BoxCollider>().size = Vector3.one;
            }
            return go;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component (and the ones its [RequireComponent] names); its Awake and OnEnable run
        /// at once when the object is active in the hierarchy. UI components and Canvas get a RectTransform.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                Debug.LogError("Can't add component 'Transform' to " + objectName + ": a GameObject has one already.");
                return null;
            }
            if (componentType == typeof(RectTransform))
            {
                return transformField is RectTransform ? null : SwapToRectTransform();
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) is null)
                    {
                        AddComponent(required);
                    }
                }
            }
            if (!(transformField is RectTransform) && NeedsRectTransform(componentType))
            {
                SwapToRectTransform();
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            if (component is MonoBehaviour)
            {
                SerializationRules.FillEmpty(component);
            }
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineLoop.Register(behaviour);
                if (activeInHierarchy)
                {
                    behaviour.Activate();
                }
            }
            return component;
        }

        private static bool NeedsRectTransform(Type type)
        {
            return typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) || typeof(Canvas).IsAssignableFrom(type);
        }

        internal void Attach(Component component)
        {
            component.gameObjectField = this;
            components.Add(component);
        }

        /// <summary>Replaces the Transform by a RectTransform with the same pose, parent, children and place.</summary>
        private RectTransform SwapToRectTransform()
        {
            Transform old = transformField;
            RectTransform rect = new RectTransform();
            rect.gameObjectField = this;
            rect.CopyPoseFrom(old);
            rect.parentField = old.parentField;
            if (!(old.parentField is null))
            {
                List<Transform> siblings = old.parentField.children;
                siblings[siblings.IndexOf(old)] = rect;
            }
            rect.children = old.children;
            foreach (Transform child in rect.children)
            {
                child.parentField = rect;
            }
            old.children = new List<Transform>();
            old.parentField = null;
            old.destroyed = true;
            old.finished = true;
            components[0] = rect;
            transformField = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            List<Component> list = components;
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is T found && !list[i].destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component component in components)
            {
                if (component is T found && !component.destroyed)
                {
                    result.Add(found);
                }
            }
            return result.ToArray();
        }

        /// <summary>The first T on this object or a descendant (depth first); inactive objects only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(transformField, activeInHierarchy, includeInactive, true, result);
            return result.Count > 0 ? result[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(transformField, activeInHierarchy, includeInactive, false, result);
            return result.ToArray();
        }

        private static bool Collect<T>(Transform node, bool active, bool includeInactive, bool firstOnly, List<T> result)
        {
            GameObject go = node.gameObjectField;
            if (go.destroyed || (!active && !includeInactive))
            {
                return false;
            }
            foreach (Component component in go.components)
            {
                if (component is T found && !component.destroyed)
                {
                    result.Add(found);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in node.children)
            {
                if (Collect(child, active && child.gameObjectField.activeSelfField, includeInactive, firstOnly, result))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The first T on this object or an ancestor that is active in the hierarchy.</summary>
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transformField; !(t is null); t = t.parentField)
            {
                GameObject go = t.gameObjectField;
                if (includeInactive || go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method (any access; with the argument if it takes one) on every
        /// MonoBehaviour of this object, enabled or not. Used by the physics stand-in for collision messages.</summary>
        internal void SendMessageInternal(string methodName, object arg)
        {
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.destroyed)
                {
                    Messages.Send(behaviour, methodName, arg);
                }
            }
        }
    }
}
