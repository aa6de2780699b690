/*
 * Predicts where a runner will be a given time ahead during a change-of-direction move. It reads
 * the displacement curve at the animation's normalized time plus that lookahead, and moves from
 * the stored start position by the scaled value.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
public class ChangeDirectionCurve : MonoBehaviour 
{
    private Runner _runner;
    private float _maxCurveTime;
    
    [SerializeField]
    private AnimationCurve _changeDirDisplacementCurve;
    [SerializeField]
    private float _maxDisplacementUnits = 0.6f;
    
	void Start () 
    {
        _runner = gameObject.GetComponent<Runner>();
        // The curve's last key sets how far ahead a prediction may reach, so the curve needs at
        // least one key.
        _maxCurveTime = _changeDirDisplacementCurve[_changeDirDisplacementCurve.keys.Length - 1].time;
	}

    /// <param name="time">How much time from now are you predicting the position for.</param>
    public bool CanGetRunnerPositionAtTime(float time, out Vector2 position)
    {
        position = Vector2.zero;

        var currentAnimState = _runner.Mecanim.GetCurrentAnimatorStateInfo(0);
        var nextAnimState = _runner.Mecanim.GetNextAnimatorStateInfo(0);

        float normTimeOffset = 0.0f;

        if (currentAnimState.tagHash == OffAnimHelper.ChangeDirectionTagHash)
        {
            // While the change-direction state is already blending into another one, no prediction
            // is made.
            if (nextAnimState.fullPathHash != 0)
            {
                return false;
            }

            normTimeOffset = currentAnimState.normalizedTime;
        }
        else if (nextAnimState.tagHash == OffAnimHelper.ChangeDirectionTagHash)
        {
            normTimeOffset = nextAnimState.normalizedTime;
        }
        else if (_runner.IsChangingDirection)
        {
            //There is no enough to evaluate the curve because the anim. finished.
            //thus evaluate from the start position zero.
            normTimeOffset = 0;
            // Once the animation has ended but the runner is still changing direction, the start
            // point resets to the current position and the curve is read from zero.
            _runner.ChangeDirectionStartPos = _runner.GetXZPosition ();
        }
        else
        {
            return false;
        }

        float x = time + normTimeOffset;
        
        if (x > _maxCurveTime)
        {
            return false;
        }

        // The direction points from the target base's center toward the runner, so positive curve
        // values push away from the base; e.g. a value of 0.5 with the default 0.6 moves 0.3
        // units.
        Vector2 dir = (_runner.GetXZPosition() - _runner.TargetBase.GetCenterOfBase().ToVector2XZ()).normalized;
        float y = _changeDirDisplacementCurve.Evaluate(x);
        position = _runner.ChangeDirectionStartPos + y * _maxDisplacementUnits * dir;
        return true;
    }
}
}
