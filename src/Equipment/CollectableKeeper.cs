using Common.Managers;

namespace Equipment
{
    /// <summary>
    /// Keeps the gathered resources of the world, each with its time until it grows back, as saved
    /// background timers of the TimerManager, so the time runs on across restarts.
    /// </summary>
    public class CollectableKeeper
    {
        /// <summary>
        /// Seconds until the resource grows back; more than 0 while it is gathered.
        /// </summary>
        public float GetTimeLeft(string resourceId)
        {
            return Manager.Get<TimerManager>().GetTimeLeft(GetTimerKey(resourceId));
        }

        /// <summary>
        /// Marks the resource gathered for the given seconds.
        /// </summary>
        public void Collect(string resourceId, float growTime)
        {
            Manager.Get<TimerManager>().SetTimer(GetTimerKey(resourceId), growTime, true, true);
            // The map shows when the resources gathered last grow back.
            Manager.Get<TimerManager>().SetTimer("refresh.resources.global", growTime, true, true);
        }

        private static string GetTimerKey(string resourceId)
        {
            return "collectable." + resourceId;
        }
    }
}
