using UnityEngine;

/// <summary>
/// Shows an object while the player looks at this one: PlayerRaycaster calls ShowModule when
/// its ray starts hitting it and HideModule when it stops.
/// </summary>
public class ModuleOnHover : MonoBehaviour
{
    public GameObject module;

    /// <summary>
    /// The gameplay module the gameplay state opens for this object while the player looks at it.
    /// </summary>
    public Menu.GameplayModules moduleType;

    public void ShowModule()
    {
        module.SetActive(true);
    }

    public void HideModule()
    {
        module.SetActive(false);
    }
}
