using System;
using System.Collections.Generic;
using Common.Managers.States;
using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Drives a stack of states. The states are components in the scene; the top one is the
    /// current state and gets UpdateState every frame. A pushed state freezes the one below it,
    /// and popping it unfreezes that one again.
    /// </summary>
    public class StateMachineManager : Manager
    {
        /// <summary>
        /// The state stack; the last entry is the top.
        /// </summary>
        private readonly List<State> stack = new List<State>();

        /// <summary>
        /// The active (top) state, or null when the stack is empty.
        /// </summary>
        public State currentState
        {
            get { return stack.Count > 0 ? stack[stack.Count - 1] : null; }
        }

        /// <summary>
        /// Finishes the top state and replaces it with T, started with the given parameter.
        /// </summary>
        public void SetState<T>(StartParameter parameter = null) where T : State
        {
            State state = GetStateInstance(typeof(T));
            if (stack.Count > 0)
            {
                State top = currentState;
                stack.RemoveAt(stack.Count - 1);
                top.FinishState();
            }

            stack.Add(state);
            state.StartState(parameter);
        }

        /// <summary>
        /// Freezes the top state and starts T on top of it.
        /// </summary>
        public void PushState<T>(StartParameter parameter = null) where T : State
        {
            PushState(typeof(T), parameter);
        }

        /// <summary>
        /// Freezes the top state and starts the state of the given type on top of it.
        /// </summary>
        public void PushState(Type stateType, StartParameter parameter)
        {
            State state = GetStateInstance(stateType);
            if (stack.Count > 0)
            {
                currentState.FreezeState();
            }

            stack.Add(state);
            state.StartState(parameter);
        }

        /// <summary>
        /// Finishes the top state and unfreezes the one below it.
        /// </summary>
        public void PopState()
        {
            State top = currentState;
            stack.RemoveAt(stack.Count - 1);
            top.FinishState();

            if (stack.Count > 0)
            {
                currentState.UnfreezeState();
            }
        }

        /// <summary>
        /// Finishes the states above the topmost T; then T, on top again, is unfrozen.
        /// </summary>
        public void PopStatesUntil<T>() where T : State
        {
            int index = stack.FindLastIndex(state => state is T);
            if (index < 0)
            {
                throw new InvalidOperationException(typeof(T).Name + " is not on the state stack");
            }

            if (index == stack.Count - 1)
            {
                return;
            }

            while (stack.Count - 1 > index)
            {
                State top = currentState;
                stack.RemoveAt(stack.Count - 1);
                top.FinishState();
            }

            currentState.UnfreezeState();
        }

        /// <summary>
        /// Returns the scene instance of state T, whether it is on the stack or not.
        /// </summary>
        public T GetStateInstance<T>() where T : State
        {
            return (T)GetStateInstance(typeof(T));
        }

        private State GetStateInstance(Type stateType)
        {
            foreach (State state in FindObjectsOfType<State>())
            {
                if (stateType.IsInstanceOfType(state))
                {
                    return state;
                }
            }

            throw new InvalidOperationException("No " + stateType.Name + " in the scene");
        }

        private void Update()
        {
            if (stack.Count > 0)
            {
                currentState.UpdateState();
            }
        }
    }
}
