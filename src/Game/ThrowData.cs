/*
 * Holds the decided parameters of one throw for other code to read: target, destination, type,
 * distance class, receiver, timing, and the catch and throw animations. Values can only be set
 * through the full constructor, and the private setters keep them fixed afterwards.
 */
using UnityEngine;

namespace Game
{
    public class ThrowData
    {
        /// <summary>
        /// leadingThrowCatchTime is passed before isLeadingThrow. Every argument is stored as
        /// given, with no checks between them.
        /// </summary>
        public ThrowData(Vector2 throwTarget, eThrowLocation throwLocation, eThrowType throwType, Fielder.eThrowDistance throwDistanceType, 
                         Baseball.eThrowTargetType throwTargetType, Fielder receiver, bool outcomeIsClose, bool forcedOut, float leadingThrowCatchTime, bool isLeadingThrow,
                         AnimationData.Data catchAnimData, AnimationData.Data throwAnimData)
        {
            ThrowTarget = throwTarget;
            ThrowLocation = throwLocation;
            ThrowType = throwType;
            ThrowDistanceType = throwDistanceType;
            ThrowTargetType = throwTargetType;
            Receiver = receiver;
            OutcomeIsClose = outcomeIsClose;
            ForcedOut = forcedOut;
            IsLeadingThrow = isLeadingThrow;
            LeadingThrowCatchTime = leadingThrowCatchTime;
            CatchAnimData = catchAnimData;
            ThrowAnimData = throwAnimData;
        }
        /// <summary>
        /// Every property keeps its type's default value, for example a zero ThrowTarget, false
        /// flags and a catch time of 0.
        /// </summary>
        public ThrowData()
        {

        }

        public Vector2 ThrowTarget { get; private set; }
        public eThrowLocation ThrowLocation { get; private set; }
        public eThrowType ThrowType { get; private set; }
        public Fielder.eThrowDistance ThrowDistanceType { get; private set; }
        public Baseball.eThrowTargetType ThrowTargetType { get; private set; }
        public Fielder Receiver { get; private set; }
        public bool IsLeadingThrow { get; private set; }
        public bool OutcomeIsClose { get; private set; }
        public bool ForcedOut { get; private set; }
        public float LeadingThrowCatchTime { get; private set; }
        public AnimationData.Data CatchAnimData { get; private set; }
        public AnimationData.Data ThrowAnimData { get; private set; }
    }
}
