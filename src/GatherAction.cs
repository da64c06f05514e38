/*
 * Runs one timed gather on a collectable: movement and gameplay buttons are switched off, the
 * button's Animator is sped up to match the gather time, and a coroutine hosted on ItemManager
 * waits that long, ends the interaction and restores controls. Calls made in the meantime are
 * ignored until the coroutine clears isPerforming.
 */
using System.Collections;
using Common.Managers;
using Equipment;
using Menu;
using UnityEngine;

public class GatherAction
{
    private bool isPerforming;

    public void PerformAction(GameObject button, CollectableInteractable interactable, PlayerController controller)
    {
        if (isPerforming)
        {
            return;
        }
        isPerforming = true;

        controller.EnableMovement(false);
        EnableGameplayButtons(false);

        float time = Manager.Get<ItemManager>().GetGatherTime(interactable.collectable);
        // Speed is the reciprocal of the gather time, so a 2-second gather plays the animation at
        // 0.5.
        button.GetComponent<Animator>().SetFloat("Speed", 1 / time);
        button.GetComponent<Animator>().SetTrigger("StartGathering");
        Manager.Get<ItemManager>().StartCoroutine(WaitAndCallback(time, interactable, controller));
    }

    public void EnableGameplayButtons(bool enabled)
    {
        var state = Manager.Get<StateMachineManager>().currentState as GameplayState;
        if (state == null)
        {
            return;
        }
        
        state.EnableButtons(enabled);
    }

    public IEnumerator WaitAndCallback(float time, CollectableInteractable interactable, PlayerController controller)
    {
        interactable.OnInteractionStart();
        yield return new WaitForSeconds(time + 0.02f);
        if (interactable.OnInteractionEnd())
        {
            controller.ClearRaycaster();
        }
        isPerforming = false;

        controller.EnableMovement(true);

        // Buttons come back 0.1 s of real time after movement, and Time.timeScale does not affect
        // that delay.
        yield return new WaitForSecondsRealtime(0.1f);
        EnableGameplayButtons(true);
    }
}
