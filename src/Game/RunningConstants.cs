/*
 * Holds baserunning and stealing tuning values edited as an asset, plus small serializable records
 * for steal factors and halfway-runner timing. Most members are read-only getters over inspector
 * fields. The two steal-factor methods read the current at-bat count and outs from the
 * BallGameModel singleton. They scan the configured arrays and return 0 when no entry matches.
 */
using UnityEngine;

namespace Game
{
/// <summary>
/// The steal multiplier for one ball-strike count, matched against the count encoded by
/// GetBattingCountStealFactor.
/// </summary>
[System.Serializable]
public class BattingCountStealFactor
{
    public BattingCount Count;

    public float Factor;
}

/// <summary>
/// Factors is indexed by the current number of outs, so index 0 applies when there are no outs.
/// </summary>
[System.Serializable]
public class BaseOutsStealFactor
{
    public eBaseType Base;

    public float[] Factors;
}

/// <summary>
/// Halfway-runner timing and error tuning, kept as one nested block inside RunningConstants.
/// </summary>
[System.Serializable]
public class HalfWayRunnerInfo
{
    [Tooltip("The remaining time where the runner must have reached his half way position before catch")]
    public float TimeOfArrivalBeforeCatch = 1.0f;

    [Tooltip("The remaining time during throw before which the runner must have returned to his base")]
    public float TimeOfArrivalBeforeThrow = 1.0f;

    [Tooltip("The minimum speed at which the runner will go to reach his halfway position.\nBE CAREFUL NOT SETTING A SPEED HIGHER THAN THE LOWEST POSSIBLE RUNNING SPEED.")]
    public float MinimumSpeed = 3.0f;
    
    [Tooltip("Maximum time difference between throw time to base and run to base to eligible to a chance of error")]
    public float MarginOfError = 0.15f;

    [Tooltip("Percentage of chances to trigger an error when eligible")]
    public float ErrorOfErrroPercentage = 10;
}

[System.Serializable]
public class RunningConstants : ScriptableObject
{
    #region Properties

    public float GlobalStealFrequencyFactor
    {
        get
        {
            return _globalStealFrequencyFactor;
        }
    }

    public BattingCountStealFactor[] BattingCountStealFactor
    {
        get
        {
            return _battingCountStealFactor;
        }
    }

    public BaseOutsStealFactor[] BaseOutsStealFactor
    {
        get
        {
            return _baseOutsStealFactor;
        }
    }

    /// <summary>
    /// Squared so it can be compared with squared distances without taking a square root. The
    /// default of 9.0 gives 81.
    /// </summary>
    public float SqrBallDistanceToSlide
    {
        get
        {
            return _ballDistanceToSlide * _ballDistanceToSlide;
        }
    }

    public float GlobalBaserunningSpeedFactor
    {
        get
        {
            return _globalBaserunningSpeedFactor;
        }
    }

    public float WalkSpeed
    {
        get
        {
            return _walkSpeed;
        }
    }

    #endregion

    #region serialized methods

    [SerializeField]
    private float _batterLoadSwingDelay;            //How long the player has to swing before automatic swing
                                                    //       after initiating batter load.
    [SerializeField]
    private float _touchBaseDistance;               //How close a runner must be to a base, to hit a base

    [SerializeField]
    private float _minRunningSpeed;

    [SerializeField]
    private float _maxRunningSpeed;

    [SerializeField]
    private float _maxFactorAtMaxSpeed;

    [SerializeField]
    private float _maxRangeWeight;

    [SerializeField]
    private float _minFactorAtMaxSpeed;

    [Tooltip("Halfway Runner tunable values")]
    [SerializeField]
    private HalfWayRunnerInfo _halfwayRunner;

    [SerializeField]
    private float _globalStealFrequencyFactor = 1.0f;

    /// <summary>
    /// Twelve slots fit the count encoding Balls × 3 + Strikes: balls 0–3 and strikes 0–2 give
    /// values 0 through 11.
    /// </summary>
    [SerializeField]
    private BattingCountStealFactor[] _battingCountStealFactor = new BattingCountStealFactor[12];

    /// <summary>
    /// Defaults to two entries. GetBaseOutsStealFactor scans however many entries the asset holds.
    /// </summary>
    [SerializeField]
    private BaseOutsStealFactor[] _baseOutsStealFactor = new BaseOutsStealFactor[2];

    [SerializeField]
    private float _ballDistanceToSlide = 9.0f;

    [SerializeField]
    private float _globalBaserunningSpeedFactor = 1.0f;

    [SerializeField]
    private float _walkSpeed = 6;

    [Tooltip("If a close out occurs at home. How long do we wait for the user to make a play at home before a safe call is no longer called? This timer starts after the slide is complete and the runner is now returning to the dugout.")]
    [SerializeField]
    private float _safeAtHomeCallTimeAllowed = 0.0f;

    [SerializeField]
    private float _flyBallCaughtTimePaddingValue = 0.00002f;

    #endregion

    #region Getters

    public float BatterLoadSwingDelay
    {
        get
        {
            return _batterLoadSwingDelay;
        }
    }

    public float FlyBallCaughtTimePaddingValue
    {
        get
        {
            return _flyBallCaughtTimePaddingValue;
        }
    }

    public float TouchBaseDistance
    {
        get
        {
            return _touchBaseDistance;
        }
    }

    public float MinRunningSpeed
    {
        get
        {
            return _minRunningSpeed;
        }
    }

    public float MaxRunningSpeed
    {
        get
        {
            return _maxRunningSpeed;
        }
    }

    public float MaxFactorAtMaxSpeed
    {
        get
        {
            return _maxFactorAtMaxSpeed;
        }
    }

    public float MaxRangeWeight
    {
        get
        {
            return _maxRangeWeight;
        }
    }

    public float MinFactorAtMaxSpeed
    {
        get
        {
            return _minFactorAtMaxSpeed;
        }
    }

    public HalfWayRunnerInfo HalfwayRunner
    {
        get
        {
            return _halfwayRunner;
        }
    }

    public float SafeAtHomeCallTimeAllowed
    {
        get
        {
            return _safeAtHomeCallTimeAllowed;
        }
    }

    #endregion

    /// <summary>
    /// Returns the Factor of the first entry whose Count equals the encoded current count, or 0 if
    /// none does.
    /// </summary>
    public float GetBattingCountStealFactor()
    {
        // For example, 2 balls and 1 strike give 2 × 3 + 1 = 7, which is then cast to
        // BattingCount.
        BattingCount count = (BattingCount)(int)(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls * 3 + ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes);
        foreach (BattingCountStealFactor cur in _battingCountStealFactor)
        {
            if (cur.Count == count)
            {
                return cur.Factor;
            }
        }


        return 0.0f;
    }

    /// <summary>
    /// Uses the first entry for the requested base whose Factors array is long enough for the
    /// current outs. With 2 outs and three factors it returns Factors[2]. With 3 outs that entry is
    /// skipped, and the method falls through to 0.
    /// </summary>
    public float GetBaseOutsStealFactor(eBaseType baseToSteal)
    {
        foreach (BaseOutsStealFactor cur in _baseOutsStealFactor)
        {
            // The length check keeps the Outs index inside the array instead of throwing.
            if (cur.Base == baseToSteal && ManagerSingleton<BallGameModel>.Instance.Outs < cur.Factors.Length)
            {
                return cur.Factors[ManagerSingleton<BallGameModel>.Instance.Outs];
            }
           
        }

        return 0.0f;
    }
}
}
