namespace Equipment
{
    /// <summary>
    /// Keeps the gathered resources of the world, each with its time until it grows back.
    /// </summary>
    public class CollectableKeeper
    {
        /// <summary>
        /// Seconds until the resource grows back; more than 0 while it is gathered.
        /// </summary>
        public float GetTimeLeft(string resourceId)
        {
            throw new System.NotImplementedException();
        }
    }
}
