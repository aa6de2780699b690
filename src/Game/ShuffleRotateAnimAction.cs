/*
 * Starts a turning shuffle. It sets IsTurning and writes +1 or -1 for the side of the fielder the
 * ball is on, with the sign flipped for left-handed fielders.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;

namespace Game
{
    [TaskCategory("Fielder/Animations")]
    [TaskDescription("Plays the shuffle anim action")]
    public class ShuffleRotateAnimAction : AbstractFielderAction
    {
        public override void OnStart()
        {						
			_fielder.Mecanim.SetBool(DefAnimHelper.IsTurning, true);
			
			// Example: ball to the right (dot > 0) on a right-hander gives 1 and on a left-hander
			// gives -1; a dot of exactly 0 counts as right.
			float dot = Vector2.Dot(_fielder.transform.right.ToVector2XZ(), (BallGameModel.Instance.Baseball.GetXZPosition() - _fielder.GetXZPosition()));
			float dir = 1;
			if (dot < 0)
			{
				dir = -dir;
			}
			
			if (!_fielder.RightHanded)
			{
				dir = -dir;
			}
			
			_fielder.Mecanim.SetInt(DefAnimHelper.iTurnAngle, (int) dir);
        }
    }

}
