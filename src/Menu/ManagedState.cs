/*
 * Menu state for managing built placeables: its connector is filled on start and refreshed on each
 * update. Freezing brings the view to the front with its event eater on; unfreezing sends it back,
 * reloads the placeables and restores the time scale.
 */
using UnityEngine;
using Common.Managers.States;
using Common.Managers;

namespace Menu {
    public class ManagedState : LowPolyState<ManagedStateConnector> {

        public override void StartState(StartParameter startParameter)
        {
            base.StartState(startParameter);
            connector.Init(Manager.Get<PlaceableManager>().GetBuiltPlaceables());

            ShowAdOrRateUs("manage_open");
        }

        public override void FreezeState()
        {
            transform.SetAsLastSibling();
            connector.EnableEventEater(true);
        }

        public override void UnfreezeState()
        {
            transform.SetAsFirstSibling();
            // Reloads the list, which may have changed while another state was on top.
            connector.Init(Manager.Get<PlaceableManager>().GetBuiltPlaceables());
            connector.EnableEventEater(false);
            Time.timeScale = GetTimescaleValue();
        }

        public override void UpdateState()
        {
            base.UpdateState();
            connector.Refresh();
        }
    }
}
