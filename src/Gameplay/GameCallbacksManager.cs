using System.Collections.Generic;
using Common.Managers;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Tells the registered listeners when the game saves: the frequent save comes every
    /// frequentSaveInterval seconds of real time, the infrequent one when the player leaves the
    /// game. Gameplay has started when the gameplay state is first on top in a run.
    /// </summary>
    public class GameCallbacksManager : Manager
    {
        public float frequentSaveInterval = 30f;

        private readonly List<IGameCallbacksListener> listeners = new List<IGameCallbacksListener>();
        private float timeSinceFrequentSave;
        private bool gameplayStarted;

        public void RegisterListener(IGameCallbacksListener listener)
        {
            listeners.Add(listener);
        }

        private void Update()
        {
            if (!gameplayStarted && Get<StateMachineManager>().currentState is Menu.GameplayState)
            {
                gameplayStarted = true;
                listeners.ForEach(listener => listener.OnGameplayStarted());
            }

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

        private void OnApplicationQuit()
        {
            listeners.ForEach(listener => listener.OnGameSavedInfrequent());
        }
    }
}
