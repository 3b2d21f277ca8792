using System;
using UnityEngine;

namespace zendator {
    /// <summary>
    /// A named goal of target progress points. Progress is clamped to 0..target, and it is earned
    /// once.
    /// </summary>
    [Serializable]
    public class Achievement {
        public string Name;
        public float currentProgress;
        public float target = 1f;
        public int RewardPoints;
        public bool Earned;
        public Sprite IconComplete;
        public Sprite IconIncomplete;

        /// <summary>
        /// True only on the call that earns it.
        /// </summary>
        public bool AddProgress(float p) {
            return SetProgress(currentProgress + p);
        }

        public bool SetProgress(float p) {
            if(Earned)
                return false;
            currentProgress = Mathf.Clamp(p, 0f, target);
            Earned = currentProgress >= target;
            return Earned;
        }
    }
}
