/*
 * Pause menu state; starting it only runs the base state start with its connector.
 */
using UnityEngine;
using Common.Managers.States;
using Common.Managers;

namespace Menu
{
    public class PauseState : LowPolyState<PauseStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
        }
    }
}
