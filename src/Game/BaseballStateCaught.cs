/*
 * Holds the baseball in a fielder's grip: entering attaches it to its owner with the bare-hand
 * flag, each frame runs transitions first and otherwise pins the ball to its parent's origin, and
 * leaving releases it.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(BaseballStateMachine))]
    public class BaseballStateCaught : State
    {
        public override bool In()
        {
            _baseball.AttachToOwner(_baseball.IsBareHandedCatch);
            return true;
        }

        public override bool Execute()
        {
            if (GetSM().ExecuteTransitions())
            {
                return true;
            }

            // After attachment the ball is parented, so zero local position keeps it at the
            // holder's anchor every frame.
            _baseball.GetTransform().localPosition = Vector3.zero;

            return base.Execute();
        }

        public override void Out()
        {
            _baseball.ReleaseFromOwner();
        }

        public void Awake()
        {
            _baseball = (GetSM() as BaseballStateMachine).Baseball;
        }

        private Baseball _baseball;
    }
}
