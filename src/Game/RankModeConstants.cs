using UnityEngine;

namespace Game
{
/// <summary>
/// Tuning values for ranked online play.
/// </summary>
[System.Serializable]
public class RankModeConstants : ScriptableObject
{
    #region serialized methods

    [SerializeField]
    float _noRunnersOnResetDelayOnline = 1.0f;              // Non multiplayer

    [SerializeField]
    float _RunnersOnResetDelayOnline = 3.0f;                // Non multiplayer

    /// <summary>
    /// Warning starts past this pitch count and must stay below _automaticPitchLimit, e.g. 3 then
    /// 7.
    /// </summary>
    [SerializeField]
    private int _automaticPitchWarningTrigger = 3;          // The pitch count after which we start the warning

    /// <summary>
    /// Pitch count that triggers the automatic pitch.
    /// </summary>
    [SerializeField]
    private int _automaticPitchLimit = 7;                   // The pitch count at which the pitcher pitches automatically

    [SerializeField]
    private float _autopitchingWarningDisplayTime = 8.0f;   // how long the auto pitching warning lasts (in seconds)

    [SerializeField]
    private float _forfeitMessageDisplayTime = 5.0f;        // how long the forfeit message displays (in seconds)

    [SerializeField]
    private float _delayBeforeAutomaticPitch                // How long to wait for the forecast
		= 8.0f;
    #endregion

    #region Public

    public float NoRunnersOnResetDelayOnline
    {
        get
        {
            return _noRunnersOnResetDelayOnline;
        }
    }

    public float RunnersOnResetDelayOnline
    {
        get
        {
            return _RunnersOnResetDelayOnline;
        }
    }

    public int AutomaticPitchWarningTrigger
    {
        get
        {
            return _automaticPitchWarningTrigger;
        }
    }

    public int AutomaticPitchLimit
    {
        get
        {
            return _automaticPitchLimit;
        }
    }

    public float AutopitchingWarningDisplayTime
    {
        get
        {
            return _autopitchingWarningDisplayTime;
        }
    }

    public float ForfeitMessageDisplayTime
    {
        get
        {
            return _forfeitMessageDisplayTime;
        }
    }

    /// <summary>
    /// How long we wait before requesting an automatic forecast
    /// </summary>
    public float DelayBeforeAutomaticPitch
    {
        get
        {
            return _delayBeforeAutomaticPitch;
        }
    }
    #endregion
}
}
