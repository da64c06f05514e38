// Stand-in for UnityEngine.Animator, AnimatorClipInfo and AnimationClip: the animator stores the parameters
// and layer weights set on it; no animation plays. It reports one current clip (length 1 s) on every layer,
// so code that waits for a clip's length waits one second.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; } = 1f;
    }

    public struct AnimatorClipInfo
    {
        private readonly AnimationClip currentClip;

        internal AnimatorClipInfo(AnimationClip clip)
        {
            currentClip = clip;
        }

        public AnimationClip clip => currentClip;

        public float weight => 1f;
    }

    public sealed class Animator : Behaviour
    {
        // Parameters are runtime state: a clone made by Instantiate starts without them, as in Unity.
        [NonSerialized]
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized]
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized]
        private readonly HashSet<string> triggers = new HashSet<string>();
        [NonSerialized]
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        private AnimationClip currentClip;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        // With no state machine to consume it, a trigger stays set until ResetTrigger.
        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            float value;
            return layerWeights.TryGetValue(layerIndex, out value) ? value : (layerIndex == 0 ? 1f : 0f);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (currentClip == null)
            {
                currentClip = new AnimationClip();
            }
            return new[] { new AnimatorClipInfo(currentClip) };
        }
    }
}
