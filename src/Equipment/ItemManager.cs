using Common.Managers;
using PlayerGoals;

namespace Equipment
{
    /// <summary>
    /// Keeps the player's items and what can be gathered in the world.
    /// </summary>
    public class ItemManager : Manager
    {
        /// <summary>
        /// The gathered resources, each with its time until it grows back.
        /// </summary>
        public CollectableKeeper collectableKeeper = new CollectableKeeper();

        /// <summary>
        /// The items the player owns.
        /// </summary>
        public PlayerItems playerItems;

        /// <summary>
        /// What a new player starts with.
        /// </summary>
        public ItemPack startingPack;

        /// <summary>
        /// The gather goals of the districts.
        /// </summary>
        public GatherGoals playerGoals = new GatherGoals();

        /// <summary>
        /// All the items of the game.
        /// </summary>
        public ItemContainer itemContrainer = new ItemContainer();

        public override void Init()
        {
            playerItems = PlayerItems.Init(startingPack);
            playerGoals.Load();
        }

        /// <summary>
        /// How long, in seconds, gathering the collectable takes.
        /// </summary>
        public float GetGatherTime(Collectable collectable)
        {
            return collectable.gatherTime;
        }
    }
}
