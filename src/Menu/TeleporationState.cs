/*
 * Counts a teleport's length down in unscaled time, so a paused or slowed world does not stretch
 * it, then calls the finishing action once.
 */
namespace Menu
{
    using System;
    using Common.Managers.States;
    using UnityEngine;

    /// <summary>
    /// The teleport transition: plays for the given seconds of real time, then calls back.
    /// </summary>
    public class TeleporationState : State
    {
        public class TeleportationStartParameter : StartParameter
        {
            public Action onFinished;
            public float seconds;

            public TeleportationStartParameter(Action onFinished, float seconds)
            {
                this.onFinished = onFinished;
                this.seconds = seconds;
            }
        }

        private TeleportationStartParameter param;
        private float timeLeft;

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            // The parameter must be a TeleportationStartParameter; with anything else, param is
            // null and reading seconds throws.
            param = parameter as TeleportationStartParameter;
            timeLeft = param.seconds;
            Debug.Log("teleporting for " + param.seconds + " s");
        }

        public override void UpdateState()
        {
            base.UpdateState();
            timeLeft -= Time.unscaledDeltaTime;
            if (param != null && timeLeft <= 0f)
            {
                // param is cleared before the call, so no later update calls the action again.
                TeleportationStartParameter finished = param;
                param = null;
                finished.onFinished();
            }
        }
    }
}
