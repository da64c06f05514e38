/*
 * Tracks what the player is looking at by casting rays from the main camera each frame. A ray
 * limited to the interactable layer mask finds the object in view; its Interactable and
 * ModuleOnHover are kept as the current ones, shown or hidden when they change, and reported
 * through the two callbacks given to Init. A second ray with no layer mask, skipped while riding,
 * looks for a structure owned by "player" and asks the current gameplay state to show its pickup
 * button. Static helpers turn the mouse or a touch into a world point.
 */
using System;
using UnityEngine;

public class PlayerRaycaster : MonoBehaviour
{
    public float interactionDistance = 4f;
    public Interactable currentVisibleObject;
    public ModuleOnHover currentVisibleModule;

    /// <summary>
    /// Called with the hit's Interactable and true on every frame the masked ray hits, even when
    /// the hit object has no Interactable and the argument is null; called with null and false once
    /// when the view is cleared.
    /// </summary>
    public Action<Interactable, bool> onInteractableStatusChange;
    public Action<ModuleOnHover, bool> moduleOnHoverStatusChange;

    private float highlightCount;
    private float highlightTimeout = 0.5f;

    private float timeTohighlight => Common.Managers.Manager.Get<ModelManager>().inputSettings.GetHighlightTime();

    public Vector3 lastInteractionRayOrigin;

    /// <summary>
    /// Replaces both callbacks; until this runs they are null and VisibleCallback invokes nothing.
    /// </summary>
    public void Init(Action<Interactable, bool> onInteractableStatusChange,
        Action<ModuleOnHover, bool> moduleOnHoverStatusChange)
    {
        this.onInteractableStatusChange = onInteractableStatusChange;
        this.moduleOnHoverStatusChange = moduleOnHoverStatusChange;
    }

    private void VisibleCallback(Interactable interactable, bool visibility)
    {
        if (onInteractableStatusChange != null)
            onInteractableStatusChange.Invoke(interactable, visibility);
    }

    private void VisibleCallback(ModuleOnHover module, bool visibility)
    {
        if (moduleOnHoverStatusChange != null)
            moduleOnHoverStatusChange.Invoke(module, visibility);
    }

    private void Update()
    {
        RaycastInteractable();
        CastInteractionRay();

        // Once the timeout has run out, highlightCount is set back to zero on each later frame.
        highlightTimeout -= Time.deltaTime;
        if (highlightTimeout <= 0)
        {
            highlightCount = 0;
        }
    }

    public void RaycastInteractable()
    {
        RaycastHit hit = new RaycastHit();
        var currentInteractionDistance = interactionDistance;
        
        
        if (Physics.Raycast(CameraCache.mainCamera.transform.position, CameraCache.mainCamera.transform.forward, out hit,
            currentInteractionDistance, LayerConst.GetInteractableLayerMask()))
        {
            OnInteractableHit(hit);
        }
        else
        {
            OnInteractableNotHit();
        }
    }

    public void CastInteractionRay()
    {
        if (WorldSupervisor.instance.GetPlayerScript().currentMovementMode == PlayerMovement.MovementMode.Riding) return;
        RaycastHit hit = new RaycastHit();
        // No layer mask here, so the nearest collider of any layer within interactionDistance is
        // the one tested; a closer non-structure hides a structure behind it.
        if (Physics.Raycast(CameraCache.mainCamera.transform.position, CameraCache.mainCamera.transform.forward, out hit,
            interactionDistance))
        {
            BasicStructure s = hit.transform.gameObject.GetComponent<BasicStructure>();
            // The owner must be non-empty and equal "player" ignoring case, so "Player" also
            // passes.
            if (s != null && s.runtimeData != null && s.runtimeData.owner.IsNOTNullOrEmpty() &&
                s.runtimeData.owner.ToLower().Equals("player"))
            {
                Highlight(s);
            }
        }
    }

    void Highlight(BasicStructure structure)
    {
        if (structure.runtimeData.owner.IsNullOrEmpty())
            return;
        // Spawning structures and those carrying a CollectableInteractable never get a pickup
        // button.
        if (structure is SpawningStructure)
            return;
        if (structure.GetComponent<CollectableInteractable>() != null)
            return;
        
        Menu.GameplayState currentGameplayState = Menu.GameplayState.GetGameplayIfCurrent();
        if (currentGameplayState)
            currentGameplayState.ShowStructurePickupButton(structure);
    }

    public static Vector3 cursorWorldPosOnNCP
    {
        get
        {
            // The z given to ScreenToWorldPoint is a distance from the camera, so the point lies
            // at far-clip depth on the ray through the cursor.
            return CameraCache.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                CameraCache.mainCamera.farClipPlane));
        }
    }

    public static Vector3 TouchWorldPosOnNCP(Touch touch)
    {
        return CameraCache.mainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y,
            CameraCache.mainCamera.farClipPlane));
    }

    public Vector3 GetVectorAlongSlope()
    {
        var hit = new RaycastHit();
        Vector3 vectorAlongSlope = Vector3.zero;
        if (Physics.Raycast(transform.position, transform.forward, out hit, 2, LayerConst.GetFurnitureMask()))
        {
            // Rotating the normal 88 degrees about the right axis tips it almost into the surface:
            // a flat floor normal (0,1,0) with right along x becomes about (0, 0.035, 0.999). With
            // no furniture hit within 2 units the result stays Vector3.zero.
            vectorAlongSlope = Quaternion.AngleAxis(88, transform.right) * hit.normal;
        }

        return vectorAlongSlope;
    }


    void OnInteractableHit(RaycastHit hit)
    {
        Interactable interactable = hit.transform.gameObject.GetComponent<Interactable>();
        ModuleOnHover module = hit.transform.gameObject.GetComponent<ModuleOnHover>();

        // The new object is shown before the old one is hidden; while the same object stays in
        // view it is only updated with the new hit point.
        if (interactable != currentVisibleObject)
        {
            if (interactable != null)
            {
                interactable.OnVisible(true);
            }
            if (currentVisibleObject != null)
            {
                currentVisibleObject.OnVisible(false);
            }
        }
        else if (interactable != null)
        {
            interactable.UpdateInteractable(hit.point);
        }

        currentVisibleObject = interactable;
        VisibleCallback(interactable, true);


        // The module is tracked apart from the interactable: a hit with no ModuleOnHover hides any
        // module shown, even if an Interactable was found.
        if (module != null)
        {
            if (module != currentVisibleModule)
            {
                if (currentVisibleModule != null)
                {
                    currentVisibleModule.HideModule();
                }

                module.ShowModule();
            }

            currentVisibleModule = module;

            VisibleCallback(currentVisibleModule, true);
        }
        else
        {
            HideCurrentModule();
        }
    }

    public void ClearCurrent()
    {
        // The false callback fires only when something was visible, so repeated misses do not
        // report each frame.
        if (currentVisibleObject != null)
        {
            currentVisibleObject.OnVisible(false);
            currentVisibleObject = null;
            // The cast picks between the two VisibleCallback overloads, which a bare null would
            // leave ambiguous.
            VisibleCallback((Interactable)null, false);
        }

        HideCurrentModule();
    }

    void HideCurrentModule()
    {
        if (currentVisibleModule != null)
        {
            currentVisibleModule.HideModule();
            currentVisibleModule = null;
            VisibleCallback((ModuleOnHover)null, false);
        }
    }

    void OnInteractableNotHit()
    {
        ClearCurrent();
    }
}
