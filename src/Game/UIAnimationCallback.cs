/*
 * Relays an animation end up the hierarchy on the next Update. OnAnimationEnd stores the id and
 * raises a flag. Update then clears the flag and sends OnAnimationCallback with that id to this
 * object and its ancestors.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
//-----------------------------------------------------------------------
public class UIAnimationCallback : MonoBehaviour
{
    private int _animationId;
    private bool _isFinished = false;

    //-----------------------------------------------------------------------
    // Internal Functions
    //-----------------------------------------------------------------------

    void OnAnimationEnd(int animationId)
    {
        // If two ends arrive before one Update, only the last id is sent.
        _animationId = animationId;
        _isFinished = true;
    }

    void Start()
    {
        _isFinished = false;
    }

    void Update()
    {
        if (_isFinished)
        {
            _isFinished = false;
            // DontRequireReceiver avoids an error when no ancestor handles the message.
            gameObject.SendMessageUpwards("OnAnimationCallback", _animationId, SendMessageOptions.DontRequireReceiver);
        }
    }
}

}
