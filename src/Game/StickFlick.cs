/*
 * Tracks which quadrant one device's stick or d-pad points at, and when it entered that quadrant,
 * so callers can ask whether a given quadrant was reached within a recent time window. Update must
 * run each frame to refresh Quadrant. Its setter stamps StartTime with Time.time on every change
 * to a non-None quadrant and resets it to kInvalidTime on None.
 */
using UnityEngine;

namespace Game
{
public class StickFlick
{
    #region Members
    private const float kInvalidTime = -1.0f;
    private int _device;
    private InputUtils.eInputQuadrant _quadrant;
    #endregion Members

    #region Accessors
    public float StartTime
    {
        get;
        private set;
    }

    public InputUtils.eInputQuadrant Quadrant
    { 
        get { return _quadrant; }
        private set 
        {
            if (_quadrant != value)
            {
                _quadrant = value;
                if (value != InputUtils.eInputQuadrant.None)
                {
                    this.StartTime = Time.time;
                }
                else
                {
                    this.StartTime = kInvalidTime;
                }
            }
        }
    }
    #endregion Accessors

    #region Constructors
    public StickFlick(int device)
    {
        _device = device;
    }
    #endregion Constructors
          
    #region Instance Methods
    public bool HasFlicked(float duration, InputUtils.eInputQuadrant quadrant)
    {
        // For example, entering Up at time 10 with duration 0.2 reports true until just before
        // 10.2 and false from then on.
        return (StartTime != kInvalidTime) && ((Time.time - duration) < StartTime) && (_quadrant == quadrant);
    }

    public void Update()
    {
        this.Quadrant = InputUtils.GetInputQuadrant(_device, false, false);
    }
    #endregion Instance Methods
}
}
