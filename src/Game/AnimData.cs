/*
 * Holds one animator hash, a transition flag and a blend time, all set by the constructor and
 * read-only afterwards.
 */
using UnityEngine;

namespace Game
{
    public class AnimData
    {
        public int Hash { get; private set; }
        public bool IsTransition { get; private set; }
        public float BlendTime { get; private set; }

        public AnimData(int hash, bool isTransition = true, float blendTime = 0.0f)
        {
            Hash = hash;
            IsTransition = isTransition;
            BlendTime = blendTime;
        }
    }
}
