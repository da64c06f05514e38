/*
 * Defines the module kinds and the base class for gameplay UI panels. Subclasses receive the
 * GameplayState in Init, configure themselves from start data in OnSetActive, and may override
 * GetModelPosition. When snapToModel is set, LateUpdate anchors transformToSnapToModel to that
 * world position every frame. DisableMode and UpdateGameplayButtons are static and instance
 * helpers that reach the player and the current state.
 */
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    /// <summary>
    /// Riding has the same underlying value as MobRiding, so both names select one module.
    /// </summary>
    public enum GameplayModules {Placing, ConstructionSite, RecipeUse, MobInteraction, MobRiding, MinigameInteraction, NPCInteraction, RestockStand, StructurePlacing, FurniturePlacing, TerrainEditing, Riding = MobRiding}
    
    public class GameplayModule : MonoBehaviour
    {
        public GameplayModules moduleType;
        public RectTransform transformToSnapToModel;
        public bool snapToModel = false;
        protected GameplayState gameplay;

        public virtual void Init(GameplayState gameplay)
        {
            this.gameplay = gameplay;
        }

        public virtual void OnSetActive(ModuleStartData data)
        {
            SnapToModel();
        }

        public virtual void RefreshModule(ModuleStartData data) { }

        public virtual void OnDeactivate() {}

        public void UpdateGameplayButtons()
        {
            // Does nothing when the current state is not a GameplayState.
            GameplayState gameplayState = Manager.Get<StateMachineManager>().currentState as GameplayState;
            if (gameplayState != null) gameplayState.TryToUpdateFromPlayer();
        }

        /// <summary>
        /// Leaves the player mode that opens the given module, if the player is in it.
        /// </summary>
        protected static void DisableMode(GameplayModules module)
        {
            PlayerController player = WorldSupervisor.instance.GetPlayerScript();
            if (player.currentPlayerMode != null && player.currentPlayerMode.modulesToActivate.ContainsKey(module))
            {
                player.ChangePlayerMode(new PlayerMode());
            }
        }

        /// <summary>
        /// The base panel snaps to the world origin unless a subclass supplies a model.
        /// </summary>
        public virtual Vector3 GetModelPosition() { return Vector3.zero; }
        public virtual void LateUpdate()
        {
            SnapToModel();
        }
        
        
        public void SnapToModel()
        {
            if(snapToModel)
                SetButtonPosition(GetModelPosition(), transformToSnapToModel);
        }
        
        void SetButtonPosition(Vector3 pos, RectTransform rectTrans)
        {
            // Viewport coordinates run from 0 to 1, so they work directly as anchors; a model at
            // screen centre gives anchors of (0.5, 0.5), and the zero anchored position then puts
            // the panel exactly there.
            Vector2 viewportPoint = CameraCache.mainCamera.WorldToViewportPoint(pos);
            rectTrans.anchorMin = rectTrans.anchorMax = viewportPoint;
            rectTrans.anchoredPosition = Vector2.zero;
        }
    }
}
