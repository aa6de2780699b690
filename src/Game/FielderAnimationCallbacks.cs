/*
 * Receives animation callbacks for a fielder; when a pivot completes, it stops the Animator
 * applying root motion and looks up the parent Fielder.
 */
using UnityEngine;
using GameFramework;
using BehaviorDesigner.Runtime;

namespace Game
{
    public class FielderAnimationCallbacks : MonoBehaviour
    {
        void PivotIsComplete()
        {
            GetComponent<Animator>().applyRootMotion = false;
            Fielder fielder = NGUITools.FindInParents<Fielder>(gameObject);
            if (fielder.IsFocused)
            {
            }
        }

        void TurnCancelWindowEnded()
        {
        }
    }
}
