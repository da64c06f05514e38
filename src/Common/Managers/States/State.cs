using UnityEngine;

namespace Common.Managers.States
{
    /// <summary>
    /// Base of the states the <see cref="StateMachineManager"/> drives. A state is a component in
    /// the scene; the manager calls these hooks.
    /// </summary>
    public class State : MonoBehaviour
    {
        /// <summary>
        /// Called when the state becomes active, set or pushed.
        /// </summary>
        public virtual void StartState(StartParameter parameter)
        {
        }

        /// <summary>
        /// Called when the state is replaced or popped.
        /// </summary>
        public virtual void FinishState()
        {
        }

        /// <summary>
        /// Called every frame while the state is on top.
        /// </summary>
        public virtual void UpdateState()
        {
        }

        /// <summary>
        /// Called when another state is pushed over this one.
        /// </summary>
        public virtual void FreezeState()
        {
        }

        /// <summary>
        /// Called when this state is on top again.
        /// </summary>
        public virtual void UnfreezeState()
        {
        }
    }
}
