/*
 * Opens the gift popup: GiftState reads a GiftStartParam and passes its claim action and claim
 * button text to GiftStateConnector.Init.
 */
namespace Menu
{
    using System;
    using Common.Managers;
    using Common.Managers.States;
    using Common.Managers.States.UI;
    using BrarimexCommon;
    using UnityEngine;

    public class GiftStartParam : StartParameter
    {
        public Action onClaim;
        public string onClaimButton;

        public GiftStartParam(Action onClaim, string onClaimButton)
        {
            this.onClaim = onClaim;
            this.onClaimButton = onClaimButton;
        }
    }

    public class GiftState : LowPolyState<GiftStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            // Only a GiftStartParam works here, because the as cast yields null for any other
            // type.
            GiftStartParam param = parameter as GiftStartParam;
            connector.Init(param.onClaim, param.onClaimButton);
        }
    }
}
