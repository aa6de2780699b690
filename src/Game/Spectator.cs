/*
 * Serializable inspector data for one crowd member. It holds the member's gender and three
 * stop-motion animations for cheering, cheering while seated and sitting, all exposed read-only.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class Spectator
    {
        [SerializeField]
        private StopMotionAnimation _cheer;
        [SerializeField]
        private StopMotionAnimation _cheerSit;
        [SerializeField]
        private StopMotionAnimation _sit;
        [SerializeField]
        private Gender _gender;

        public StopMotionAnimation Cheer { get { return _cheer; } }
        public StopMotionAnimation CheerSit { get { return _cheerSit; } }
        public StopMotionAnimation Sit { get { return _sit; } }
        public Gender Gender { get { return _gender; } }
    }
}
