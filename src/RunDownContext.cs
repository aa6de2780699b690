/*
 * A ScriptableObject asset of rundown tuning values. It holds the speed loss per turn with its cap
 * and the number of turns before loss starts, the throw-point thresholds, the distance fractions
 * that trigger a rundown or a lead throw, and the extra time for combo throws. Each value is
 * serialized for the inspector and can also be set from code.
 */
using UnityEngine;

public class RunDownContext : ScriptableObject 
{
    /// <summary>
    /// The setters change the asset object itself, so a runtime change reaches every holder of the
    /// same asset instance.
    /// </summary>
    [SerializeField]
    private float _speedPenaltyPerTurn = 0.05f;
    [SerializeField]
    private float _speedLossMaximum = 0.4f;
    [SerializeField]
    private int _turnsBeforeSpeedLoss = 4;
    [SerializeField]
    private float _baseToGainThrowPoint = 0.25f;
    [SerializeField]
    private float _baseToLoseThrowPoint = 0.33f;
    [SerializeField]
    private float _distancePercentToTriggerRundown = 0.33f;
    [SerializeField]
    private float _distancePercentToTriggerLeadRundownThrow = 0.4f;
    [SerializeField]
    private float _timeAddedToComboThrows = 0.6f;

    public float SpeedPenaltyPerTurn { get { return _speedPenaltyPerTurn; } set { _speedPenaltyPerTurn = value; } }
    public float SpeedLossMaximum { get { return _speedLossMaximum; } set { _speedLossMaximum = value; } }
    public int TurnsBeforeSpeedLoss { get { return _turnsBeforeSpeedLoss; } set { _turnsBeforeSpeedLoss = value; } }
    public float BaseToGainThrowPoint { get { return _baseToGainThrowPoint; } set { _baseToGainThrowPoint = value; } }
    public float BaseToLoseThrowPoint { get { return _baseToLoseThrowPoint; } set { _baseToLoseThrowPoint = value; } }
    public float DistancePercentToTriggerRundown { get { return _distancePercentToTriggerRundown; } set { _distancePercentToTriggerRundown = value; } }
    public float DistancePercentToTriggerLeadRundownThrow { get { return _distancePercentToTriggerLeadRundownThrow; } set { _distancePercentToTriggerLeadRundownThrow = value; } }
    public float TimeAddedToComboThrows { get { return _timeAddedToComboThrows; } set { _timeAddedToComboThrows = value; } }
}
