// Stand-in for UnityEngine.Behaviour: a component that can be enabled or disabled. A disabled MonoBehaviour
// gets no Start, Update or LateUpdate; enabling an awake one on an active object calls its OnEnable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                EnabledChanged();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledField && !(gameObjectField is null) && gameObjectField.activeInHierarchy; }
        }

        internal virtual void EnabledChanged()
        {
        }
    }
}
