// Stand-in for UnityEngine.Events.UnityAction and UnityEvent: a list of runtime listeners that Invoke calls
// in the order they were added (persistent, inspector-set listeners do not exist here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction> calls;

        private List<UnityAction> Calls
        {
            get
            {
                if (calls == null)
                {
                    calls = new List<UnityAction>();
                }
                return calls;
            }
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        public void Invoke()
        {
            // A listener may add or remove listeners: call the ones present when Invoke started.
            foreach (UnityAction call in Calls.ToArray())
            {
                call();
            }
        }
    }
}
