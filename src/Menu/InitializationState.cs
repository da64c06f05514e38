/*
 * Starts a world and hands over to gameplay: InitializationState makes the Gameplay scene active,
 * passes world settings from an InitializationStateStartParam to
 * WorldSupervisor.InitializeWorldCreation, then moves to GameplayState within the same StartState
 * call.
 */
namespace Menu
{
    using Common.Managers;
    using Common.Managers.States;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Carries the world config, sector asset, name and player start position, which StartState
    /// forwards unchanged.
    /// </summary>
    public class InitializationStateStartParam : StartParameter
    {
        public WorldCreatorConfig worldConfig;
        public WorldGenerator.SectorAsset sectorAsset;
        public string worldName;
        public Vector3 startingPlayerPosition;

        public InitializationStateStartParam(WorldCreatorConfig worldConfig,
            WorldGenerator.SectorAsset sectorAsset,
            string worldName,
            Vector3 startingPlayerPosition)
        {
            this.worldConfig = worldConfig;
            this.sectorAsset = sectorAsset;
            this.worldName = worldName;
            this.startingPlayerPosition = startingPlayerPosition;
        }
    }

    /// <summary>
    /// Class InitializationState.
    /// Implements the <see cref="LowPolyState{InitializationStateConnector}" />
    /// </summary>
    /// <seealso cref="LowPolyState{InitializationStateConnector}" />
    public class InitializationState : LowPolyState<InitializationStateConnector>
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="InitializationState"/> shows banner.
        /// </summary>
        /// <value><c>true</c> if shows banner; otherwise, <c>false</c>.</value>
        protected override bool ShowsBanner
        {
            get { return true; }
        }

        /// <summary>
        /// Starts the state.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            // Unity puts newly created objects into the active scene, so this call comes before
            // world creation.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("Gameplay"));

            var startParam = parameter as InitializationStateStartParam;

            // A missing parameter, or one of another type, arrives as null, and creation then gets
            // null for all four arguments.
            if (startParam == null)
            {
                WorldSupervisor.instance.InitializeWorldCreation(null, null, null, null);
            }
            else
            {
                WorldSupervisor.instance.InitializeWorldCreation(startParam.worldConfig,
                    startParam.sectorAsset, startParam.worldName, startParam.startingPlayerPosition);
            }

            // Called last, so GameplayState starts only after world creation has been set up.
            Manager.Get<StateMachineManager>().SetState<GameplayState>(new GameplayStateStartParameter());
        }
    }
}
