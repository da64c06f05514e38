namespace Menu
{
    using System;
    using Common.Managers.States;
    using UnityEngine;

    /// <summary>
    /// Class GetForAdPopupState.
    /// Implements the <see cref="LowPolyState{GetForAdPopupStateConnector}" />
    /// </summary>
    /// <seealso cref="LowPolyState{GetForAdPopupStateConnector}" />
    public class GetForAdPopupState : LowPolyState<GetForAdPopupStateConnector>
    {
        /// <summary>
        /// Starts the state.
        /// </summary>
        /// <param name="startParameter">The start parameter.</param>
        public override void StartState(StartParameter startParameter)
        {
            base.StartState(startParameter);
            connector.Init(startParameter as GetForAdPopupStartParameter);
        }

        public class GetForAdPopupStartParameter : StartParameter
        {
            public string mainString;
            public string headerString;
            public string watchAdString;
            public Sprite iconSprite;
            public Action onAdWatched;
        }
    }
}
