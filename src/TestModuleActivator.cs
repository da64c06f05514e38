/*
 * Test keys: T turns on terrain editing. E turns off structure, furniture and terrain editing and
 * then pushes the catalog menu state.
 */
using UnityEngine;
using Menu;

public class TestModuleActivator : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            TerrainEditingModule.ActivateMode();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            StructurePlacerModule.DisableMode();
            FurniturePlacingModule.DisableMode();
            TerrainEditingModule.DeactivateMode();
            Common.Managers.Manager.Get<Common.Managers.StateMachineManager>().PushState<Menu.CatalogState>();
        }
    }
}
