/*
 * Plays a one-shot animation on a nearby Animator when the player interacts, can show it through a
 * temporary camera, then gives control back to the player. Interact paints the listed hand
 * renderers with the player's torso materials and starts the SetTrigger coroutine. That coroutine
 * saves the player mode, switches the state machine to EmptyState and fires the trigger. If
 * spawnsCamera is set, it also clones the main camera under cameraParentToSet and hides the main
 * camera and the player object. It then waits for the length of the first clip on layer 0 and
 * calls OnInteractionEnd, which destroys the clone and undoes each of those steps.
 */
using Common.Managers;
using Common.Managers.States;
using Common.States;
using Menu;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateAnimationInteractable : Interactable
{
    public string triggerName = "Activate";
    public bool spawnsCamera;
    public Transform cameraParentToSet;
    public Vector3 positionPivotOffset = new Vector3(0, 1, 0);
    public List<Renderer> opaqueHands = new List<Renderer>();
    public List<Renderer> handOverlays = new List<Renderer>();

    /// <summary>
    /// Clone of the main camera, created only when spawnsCamera is set; OnInteractionEnd destroys
    /// whatever it holds.
    /// </summary>
    private GameObject newCam;
    /// <summary>
    /// Mode captured before the state machine is emptied, so OnInteractionEnd can hand the same
    /// mode back to the player.
    /// </summary>
    Menu.PlayerMode playerModeToReturn;
    IEnumerator SetTrigger()
    {
        // Searches parents first, then children; with no Animator in either, the coroutine ends
        // before it changes any game or camera state.
        Animator animator = GetComponentInParent<Animator>();
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        if (animator == null)
        {
            yield break;
        }
        
        playerModeToReturn = WorldSupervisor.instance.GetPlayerScript().currentPlayerMode;
        Manager.Get<StateMachineManager>().SetState<EmptyState>();

        // The trigger is fired only after the frame in which the state machine was switched to
        // EmptyState has finished.
        yield return new WaitForEndOfFrame();

        animator.SetTrigger(triggerName);

        if (spawnsCamera)
        {
            newCam = Instantiate(CameraCache.mainCamera.gameObject);
            newCam.transform.SetParent(cameraParentToSet);
            newCam.transform.localPosition = Vector3.zero;
            newCam.transform.localRotation = Quaternion.identity;
            SkyCamera.instance.SetTarget(newCam.transform);
            CameraCache.mainCamera.gameObject.SetActive(false);
            WorldSupervisor.instance.GetPlayerObject().SetActive(false);
        }

        // One more frame end lets the Animator enter the triggered state, so the clip length read
        // below is that of the newly started clip and sets how long to wait.
        yield return new WaitForEndOfFrame();
        Debug.LogError("Waiting for " + animator.GetCurrentAnimatorClipInfo(0)[0].clip.length);
        yield return new WaitForSeconds(animator.GetCurrentAnimatorClipInfo(0)[0].clip.length);
        OnInteractionEnd();
    }

    public override void Interact()
    {
        if (opaqueHands != null)
        {
            foreach (var opaqueHand in opaqueHands)
            {
                opaqueHand.material = WorldSupervisor.instance.GetPlayerScript().playerGraphic
                    .GetMaterial(PlayerGraphic.BodyPart.Torso);
            }
        }
        if (handOverlays != null)
        {
            foreach (var handOverlay in handOverlays)
            {
                handOverlay.material = WorldSupervisor.instance.GetPlayerScript().playerGraphic
                    .GetAlphaMaterial(PlayerGraphic.BodyPart.Torso);
            }
        }
        StartCoroutine(SetTrigger());
    }

    public override bool OnInteractionStart()
    {
        return base.OnInteractionStart();
    }

    public override bool OnInteractionEnd()
    {
        Destroy(newCam);
        // Resumes GameplayState with showWait off, then reverses what SetTrigger hid: the player
        // object, the saved mode, the main camera and the sky camera's target.
        Manager.Get<StateMachineManager>().SetState<GameplayState>(new GameplayStateStartParameter(){ showWait = false});
        WorldSupervisor.instance.GetPlayerObject().SetActive(true);
        WorldSupervisor.instance.GetPlayerScript().ChangePlayerMode(playerModeToReturn);
        CameraCache.mainCamera.gameObject.SetActive(true);
        SkyCamera.instance.SetTarget(CameraCache.mainCamera.transform);
        return true;
    }

    public override bool CanInteract() { return true; }


    /// <summary>
    /// Interaction point is the pivot raised by positionPivotOffset, one unit up by default.
    /// </summary>
    public override Vector3 GetInterationsPosition()
    {
        return transform.position + positionPivotOffset;
    }

    public override string GetInteractionInfo()
    {
        return base.GetInteractionInfo();
    }
}
