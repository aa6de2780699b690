/*
 * Abstract base for UI elements that take a data object through SetData and move to a position
 * either at once or with an eased tween.
 */
using UnityEngine;

namespace Game
{
    public abstract class UIRenderer<T> : MonoBehaviour
    {
        public delegate void AnimationFinished ();

        protected AnimationFinished _animFinishedCallback;

        public abstract void SetData (T obj);

        public virtual void SetPosition ( Vector3 pos, float animationDuration )
        {
            // A duration above zero tweens with ease in and out; zero or negative sets the local
            // position immediately.
            if (animationDuration > 0.0f)
            {
                TweenPosition tp = TweenPosition.Begin( gameObject, animationDuration, pos );
                tp.method = UITweener.Method.EaseInOut;
            }
            else
            {
                transform.localPosition = pos;
            }
        }
    }
}
