/*
 * Camera buttons for the gameplay screen. Each choice starts a coroutine on the shared coroutine
 * provider: it tells the player script to change camera type, waits for two frame ends, then has
 * the gameplay state refresh from the player. First- and third-person choices are remembered so
 * the isometric toggle can return to them.
 */
using UnityEngine;
using System.Collections;
using Common.Managers;
using Common.GameUI;
using PlayerMovement;
using System.Collections.Generic;
using WorldGenerator;



public class CameraButtons
{
    private Menu.GameplayState state;
    /// <summary>
    /// Set only by the first- and third-person buttons. Until one of them is pressed it holds the
    /// enum's default value, and leaving isometric switches to that value.
    /// </summary>
    private CameraType cameraToReturn;

    public CameraButtons(Menu.GameplayState state)
    {
        this.state = state;
    }

    public void OnChangeCameraFirst()
	{
        CameraChange(CameraType.FirstPerson);
        cameraToReturn = CameraType.FirstPerson;
	}

    public void OnChangeCameraThird()
	{
        CameraChange(CameraType.ThirdPerson);
        cameraToReturn = CameraType.ThirdPerson;
	}

    /// <summary>
    /// Switches to the isometric camera, or from it back to the camera chosen last.
    /// </summary>
    public void OnChangeIsometric()
	{
        bool isometric = WorldSupervisor.instance.GetPlayerScript().currentCameraType == CameraType.Isometric;
        CameraChange(isometric ? cameraToReturn : CameraType.Isometric);
    }

    private void CameraChange(CameraType cameraType)
    {
        CorutineProvider.instance.StartCoroutine(ChangeCamera(cameraType));
    }

    IEnumerator ChangeCamera(CameraType cameraType)
    {
        WorldSupervisor.instance.GetPlayerScript().ChangeCameraType(cameraType);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        state.TryToUpdateFromPlayer();
    }
}
