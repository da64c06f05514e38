// Stand-in for UnityEngine.MonoBehaviour: the base of the game's scripts. The engine messages (Awake, OnEnable,
// Start, Update, LateUpdate, OnDestroy) are found by reflection (see Messages) and called by GameObject
// activation and EngineLoop.Frame; coroutines run on CoroutineScheduler and stop with their host.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        private Messages.Set messageSet;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal Messages.Set messages
        {
            get { return messageSet ?? (messageSet = Messages.For(GetType())); }
        }

        /// <summary>The object became active in the hierarchy (or the component was added to an active one).</summary>
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Invoke(this, messages.Awake);
            }
            if (enabledField && !destroyed && gameObjectField.activeInHierarchy)
            {
                Messages.Invoke(this, messages.OnEnable);
            }
        }

        internal override void EnabledChanged()
        {
            if (enabledField && awoken && !destroyed && gameObjectField.activeInHierarchy)
            {
                Messages.Invoke(this, messages.OnEnable);
            }
        }

        internal override void MarkDestroyed()
        {
            base.MarkDestroyed();
            StopAllCoroutines();
        }

        internal override void Finish(bool leaveObject)
        {
            if (finished)
            {
                return;
            }
            base.Finish(leaveObject);
            if (awoken)
            {
                Messages.Invoke(this, messages.OnDestroy);
            }
        }

        /// <summary>Runs the routine at once up to its first yield; it then resumes from the frame loop. An
        /// inactive object cannot start one (null, as in Unity).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (destroyed || !gameObjectField.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            coroutines.RemoveAll(c => c.done);
            coroutines.Add(coroutine);
            CoroutineScheduler.Start(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null)
            {
                return;
            }
            routine.Stop();
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.Stop();
            }
            coroutines.Clear();
        }
    }
}
