using Common.Managers;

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
        /// All the items of the game.
        /// </summary>
        public ItemContainer itemContrainer = new ItemContainer();

        /// <summary>
        /// How long, in seconds, gathering the collectable takes.
        /// </summary>
        public float GetGatherTime(Collectable collectable)
        {
            throw new System.NotImplementedException();
        }
    }
}
