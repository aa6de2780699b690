using System;
using UnityEngine;

/// <summary>
/// This class contains the double curve constants that are used in the ball trajectory class.
/// </summary>
[Serializable]
public class DoubleCurveConstants
{
    [SerializeField]
    private float _minCurveRating;
    [SerializeField]
    private float _doubleCurveChance;
    [SerializeField]
    private float _curveMultiplier;
    /// <summary>
    /// A count of segments; zero unless set in serialized data.
    /// </summary>
    [SerializeField]
    private int _curveSegments;

    /// <summary>
    /// Initializes a new instance of the <see cref="DoubleCurveConstants"/> class.
    /// </summary>
    public DoubleCurveConstants( float minCurveRating )
    {
        _minCurveRating = minCurveRating;
    }

    public float MinCurveRating
    {
        get { return _minCurveRating; }
    }

    public float DoubleCurveChance
    {
        get { return _doubleCurveChance; }
    }

    public float CurveMultiplier
    {
        get { return _curveMultiplier; }
    }

    public int CurveSegments
    {
        get { return _curveSegments; }
    }
}
