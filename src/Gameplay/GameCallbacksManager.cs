using System.Collections.Generic;
using Common.Managers;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Tells the registered listeners when the game saves: the frequent save comes every
    /// frequentSaveInterval seconds of real time.
    /// </summary>
    public class GameCallbacksManager : Manager
    {
        public float frequentSaveInterval = 30f;

        private readonly List<IGameCallbacksListener> listeners = new List<IGameCallbacksListener>();
        private float timeSinceFrequentSave;

        public void RegisterListener(IGameCallbacksListener listener)
        {
            listeners.Add(listener);
        }

        private void Update()
        {
            timeSinceFrequentSave += Time.unscaledDeltaTime;
            if (timeSinceFrequentSave < frequentSaveInterval)
            {
                return;
            }

            timeSinceFrequentSave = 0f;
            foreach (IGameCallbacksListener listener in listeners)
            {
                listener.OnGameSavedFrequent();
            }
        }
    }
}
