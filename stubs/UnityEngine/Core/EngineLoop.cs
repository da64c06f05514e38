// Stand-in for Unity's player loop, driven by the start program and the tests: Frame() is one frame, Init sets
// the data folder, Reset clears the whole engine state between tests, Quit sends OnApplicationQuit and saves
// PlayerPrefs as Unity does on quitting.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>The unscaled length of one frame in seconds.</summary>
        public const float FrameStep = 1f / 60f;

        /// <summary>Every GameObject not yet finished, in creation order.</summary>
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();

        /// <summary>Every MonoBehaviour not yet finished, in the order they were added.</summary>
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        /// <summary>Objects destroyed during this frame, finished at its end.</summary>
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        public static void Init(string persistentDataPath)
        {
            Application.persistentDataPath = persistentDataPath;
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
        }

        /// <summary>One frame: time advances, Start for behaviours that have not started, FixedUpdate and physics, Update,
        /// coroutines, LateUpdate, end-of-frame coroutines, then the objects destroyed meanwhile are finished.</summary>
        private static float fixedPending;

        public static void Frame()
        {
            Time.Advance(FrameStep);
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.awoken && Runs(b))
                {
                    b.started = true;
                    Messages.Invoke(b, b.messages.Start);
                }
            }
            // Unity's fixed steps: FixedUpdate, then the physics step, as often as the frame's time holds them.
            fixedPending += Time.deltaTime;
            while (fixedPending >= Time.fixedDeltaTime)
            {
                fixedPending -= Time.fixedDeltaTime;
                for (int i = 0; i < behaviours.Count; i++)
                {
                    MonoBehaviour b = behaviours[i];
                    if (b.messages.FixedUpdate != null && b.started && Runs(b))
                    {
                        Messages.Invoke(b, b.messages.FixedUpdate);
                    }
                }
                Physics.Simulate(Time.fixedDeltaTime);
            }
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.messages.Update != null && b.started && Runs(b))
                {
                    Messages.Invoke(b, b.messages.Update);
                }
            }
            CoroutineScheduler.ResumeAfterUpdate();
            count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.messages.LateUpdate != null && b.started && Runs(b))
                {
                    Messages.Invoke(b, b.messages.LateUpdate);
                }
            }
            CoroutineScheduler.ResumeAtEndOfFrame();
            FinishDestroyed();
        }

        private static bool Runs(MonoBehaviour b)
        {
            return !b.destroyed && b.enabledField && b.gameObjectField.activeInHierarchy;
        }

        /// <summary>OnDestroy and detaching for the objects destroyed since the last call.</summary>
        private static void FinishDestroyed()
        {
            if (pendingDestroy.Count == 0)
            {
                return;
            }
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                Object obj = pendingDestroy[i];
                if (obj is GameObject go)
                {
                    go.Finish();
                }
                else
                {
                    ((Component)obj).Finish(true);
                }
            }
            pendingDestroy.Clear();
            gameObjects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>Destroys every object (OnDestroy runs) and resets Time, Input, PlayerPrefs' cache, the
        /// Resources cache, coroutines and Application.isEditor.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.transform.parentField is null)
                {
                    Object.Destroy(go);
                }
            }
            FinishDestroyed();
            gameObjects.Clear();
            behaviours.Clear();
            CoroutineScheduler.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.ResetCache();
            Physics.Reset();
            fixedPending = 0f;
            Resources.ClearCache();
            Application.isEditor = false;
        }

        /// <summary>What Unity does on quitting that matters here: OnApplicationQuit, then PlayerPrefs are saved.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed)
                {
                    Messages.Send(b, "OnApplicationQuit", null);
                }
            }
            PlayerPrefs.Save();
        }
    }
}
