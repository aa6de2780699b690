/*
 * Tracks touch swipes that start inside an NGUI widget and reports them through four callbacks.
 * Each Update walks the current touches. A touch beginning inside the widget opens a SwipeContext
 * keyed by finger id, movement reports progress, and ending or cancelling reports the result and
 * drops the context. In Single mode only one swipe is tracked at a time. Start creates the list
 * that Update searches.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

/// <summary>
/// Start and end positions are kept in screen pixels, taken straight from the touch.
/// </summary>
public class SwipeContext
{
    public int SwipeId;
    public Vector2 StartPos;
    public Vector2 EndPos;

    public SwipeContext(int id, Vector2 startPos)
    {
        SwipeId = id;
        StartPos = startPos;
        EndPos = startPos;
    }
}

public class UISwipeMonitor : MonoBehaviour
{
    /// <summary>
    /// Callbacks start as empty lambdas so they can be called without null checks; each one
    /// receives the monitor, the finger id and the touch's screen position.
    /// </summary>
    public System.Action<UISwipeMonitor, int, Vector2> OnSwipeStarted = (b, id, pos) => { };
    public System.Action<UISwipeMonitor, int, Vector2> OnSwipeEnded = (b, id, pos) => { };
    public System.Action<UISwipeMonitor, int, Vector2> OnSwipeMoved = (b, id, pos) => { };
    public System.Action<UISwipeMonitor, int, Vector2> OnSwipeCanceled = (b, id, pos) => { };

    [SerializeField] private UIWidget mSwipeWidget;
    [SerializeField] private eSwipeMonitorType mSwipeMonitorType;
    [SerializeField] private eSwipeDirection mSwipeDirection = eSwipeDirection.Vertical;
    [SerializeField] private float mSwipeDeadZone = 2.0f;

    private List<SwipeContext> mSwipes;

    // Use this for initialization
    private void Start()
    {
        mSwipes = new List<SwipeContext>();
    }

    // Update is called once per frame
    private void Update()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            // The touch is converted into the widget's local space only for the bounds test at
            // touch start; everything stored or reported uses screen coordinates.
            Vector3 wp = UICamera.currentCamera.ScreenToWorldPoint(Input.touches[i].position.ToVector3XY());
            wp = mSwipeWidget.transform.InverseTransformPoint(wp);
            var activeSwipe = mSwipes.Find(s => s.SwipeId == Input.touches[i].fingerId);

            switch (Input.touches[i].phase)
            {
                case TouchPhase.Began:
                    if (mSwipeWidget.CalculateBounds().Contains(wp))
                    {
                        // Multi accepts every new touch inside the widget; Single accepts one only
                        // when no swipe is open.
                        if (mSwipeMonitorType == eSwipeMonitorType.Multi || (mSwipeMonitorType == eSwipeMonitorType.Single && mSwipes.Count == 0))
                        {
                            mSwipes.Add(new SwipeContext(Input.touches[i].fingerId, Input.touches[i].position));
                            OnSwipeStarted(this, Input.touches[i].fingerId, Input.touches[i].position);
                        }
                    }
                    break;

                case TouchPhase.Ended:
                    if (activeSwipe != null)
                    {
                        activeSwipe.EndPos = Input.touches[i].position;
                        // OnSwipeEnded fires only if the movement along the chosen axis reaches
                        // the dead zone. With the default of 2, a vertical swipe from y 100 to
                        // 101.5 ends silently, but its context is still removed.
                        if (mSwipeDirection == eSwipeDirection.Vertical)
                        {
                            if (Mathf.Abs(activeSwipe.EndPos.y - activeSwipe.StartPos.y) >= mSwipeDeadZone)
                            {
                                OnSwipeEnded(this, Input.touches[i].fingerId, Input.touches[i].position);
                            }
                        }
                        else if (mSwipeDirection == eSwipeDirection.Horizontal)
                        {
                            if (Mathf.Abs(activeSwipe.EndPos.x - activeSwipe.StartPos.x) >= mSwipeDeadZone)
                            {
                                OnSwipeEnded(this, Input.touches[i].fingerId, Input.touches[i].position);
                            }
                        }
                        else //Both
                        {
                            // Squared distances avoid a square root: an end 3 pixels across and 1
                            // up gives 10, which passes a dead zone of 2 (squared, 4).
                            if (activeSwipe.EndPos.SqrDistanceTo(activeSwipe.StartPos) >= mSwipeDeadZone * mSwipeDeadZone)
                            {
                                OnSwipeEnded(this, Input.touches[i].fingerId, Input.touches[i].position);
                            }
                        }
                        mSwipes.Remove(activeSwipe);
                    }
                    break;

                case TouchPhase.Canceled:
                    if (activeSwipe != null)
                    {
                        OnSwipeCanceled(this, Input.touches[i].fingerId, Input.touches[i].position);
                        mSwipes.Remove(activeSwipe);
                    }
                    break;

                case TouchPhase.Moved:
                    if (activeSwipe != null)
                    {
                        OnSwipeMoved(this, Input.touches[i].fingerId, Input.touches[i].position);
                    }
                    break;
            }
        }
    }
}
