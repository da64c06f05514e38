/*
 * Movement buttons for the gameplay screen. Walking and debug flying change the player's movement
 * type directly and then refresh the gameplay state; debug flying also sets the promo flight timer
 * to 300. Normal flying opens the promo popup instead.
 */
using UnityEngine;
using Common.Managers;
using Common.GameUI;
using PlayerMovement;
using Equipment;
using Logic.Events;



public class MovementButtons
{
    private Menu.GameplayState state;

    public MovementButtons(Menu.GameplayState state)
    {
        this.state = state;
    }

    public void OnDebugFly()
	{
        Manager.Get<TimerManager>().SetTimer("Timer_Flight_Promo", 300);
        WorldSupervisor.instance.GetPlayerScript().ChangeMovementType(MovementModeInformation.GetSimpleType(MovementMode.Flying));
        state.TryToUpdateFromPlayer();
    }

    public void OnFly()
    {
        Manager.Get<Common.Managers.StateMachineManager>().PushState<Menu.PromoPopupState>();
    }

    public void OnWalk()
    {
        WorldSupervisor.instance.GetPlayerScript().ChangeMovementType(MovementModeInformation.GetSimpleType(MovementMode.Walking));
        state.TryToUpdateFromPlayer();
    }

    /// <summary>
    /// Moves toMove to the world point under a screen point on area's plane.
    /// </summary>
    public void OnAnalogTouch(RectTransform area, RectTransform toMove, Vector2 point)
    {
        Vector3 output;
        Debug.LogError(point);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(area, point, null, out output);
        toMove.position = output;
    }
}
