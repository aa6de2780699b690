/*
 * Drives the stadium crowd's background noise from the game state, and reacts to play events with
 * short loudness spikes and one-shot crowd sounds. On each simulation logic tick, Execute builds a
 * target intensity and eases the current intensity toward it at speeds taken from curves. It then
 * maps that intensity through curves onto the volumes and pitch of three looping crowd beds, which
 * are started at the intro. When no spikes are active, the target is a floor (built from runners,
 * count, outs, inning and score) plus a slow sine sway; while spikes are active, it is a frozen
 * level raised by those spikes. Game-model callbacks add spikes to a shared list and set flags,
 * such as the pending hit result and ball-fell-in-play, which later callbacks or the tick read and
 * clear. A rally audio category fades in during half-innings and out between them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using GameFramework;

namespace Game
{
    /// <summary>
    /// This class handles the overall volume of the crowd relevant ot the state of the game.
    /// </summary>
    public class CrowdVO : MonoBehaviour
    {
        #region Constant Members

        /// <summary>
        /// Seconds after a runner reaches a base during which a non-steal safe call still earns a
        /// cheer in OnSafeCall.
        /// </summary>
        private const float _kCrowdSafeReactionMaxDelay = 3f;
        /// <summary>
        /// Active runner count, batter excluded, that ComputeCrowdNoiseLevel treats as bases
        /// loaded.
        /// </summary>
        private const int _kRunnersOnBaseLoaded = 3;
        private const int _kActiveRunnersOnBaseEmptied = 0;

        // How frequent the crowd audio can change "pitch"
        private const float CROWD_VOLUME_RATE = 0.2f;

        // Base crowd noise and amplitude of the underlying crowd volume fluctuation.
        private const float CROWD_FLOOR_VARIATION = 5.0f;

        // These are max crowd values
        private const float CROWD_INTENSITY_MAX = 100f;

        // Multiplier applied to spikes in favour of the away team
        private const float AWAY_CROWD_MODIFIER = 0.618f;

        /// <summary>
        /// ComputeCrowdNoiseLevel adds the bonuses below to the base noise; a lone runner on first
        /// adds this amount.
        /// </summary>
        private const float CROWD_MOD_RUNNER_FIRST = 5;

        /// <summary>
        /// Added for two runners on base, or for a lone runner on second or third.
        /// </summary>
        private const float CROWD_MOD_RUNNER_SCORING_POSITION = 15;

        /// <summary>
        /// Added when three runners are on base.
        /// </summary>
        private const float CROWD_MOD_BASES_LOADED = 30;

        /// <summary>
        /// Multiplied by the current out count and added on two strikes, so it adds 0, 5 or 10 for
        /// 0, 1 or 2 outs.
        /// </summary>
        private const float CROWD_MOD_FULL_STRIKES = 5;

        /// <summary>
        /// Added whenever the count shows three balls.
        /// </summary>
        private const float CROWD_MOD_FULL_BALLS = 5;

        /// <summary>
        /// Distance from home plate, in world units, beyond which a ball that fell in play counts
        /// as outfield and triggers a high spike.
        /// </summary>
        private const float CROWD_MOD_INFIELD_DIST = 42f;

        #endregion Constant Members

        #region Exposed Members

        /// <summary>
        /// Name of the AudioController category used as the rally category. Execute reads that
        /// category's volume every tick, so this must match an existing category name.
        /// </summary>
        [SerializeField]
        private string _categoryID;
        /// <summary>
        /// When set, DebugAudio writes the crowd's event decisions to the Unity log.
        /// </summary>
        [SerializeField]
        private bool DebugCrowdAudio = false;

        #endregion Exposed Members

        #region Private Members

        /// <summary>
        /// Faded toward the UI category volume during a half-inning and toward zero between
        /// half-innings.
        /// </summary>
        private AudioCategory _rallyCategory;
        /// <summary>
        /// Set by OnHalfInningChanged and cleared by OnHalfInningOver. While false, the rally fades
        /// out and intensity easing runs four times faster.
        /// </summary>
        private bool _duringInning = true;

        /// <summary>
        /// Volume change per second for the rally fade; at 1, a fade from 0 to a UI volume of 0.8
        /// takes 0.8 seconds.
        /// </summary>
        private float _rallyFadeTime = 1f;

        /// <summary>
        /// Never exceeds 100, because it only eases toward a target clamped at CROWD_INTENSITY_MAX;
        /// this value feeds the bed curves.
        /// </summary>
        [SerializeField]
        private float crowdIntensity; // Current Crowd Noise Level, sent OUT to be played by move Crowd Lows/Med/High
        /// <summary>
        /// Rebuilt every tick by UpdateCrowdBedIntensity and clamped between the current sine sway
        /// and 100.
        /// </summary>
        [SerializeField]
        private float crowdIntensityTarget;
        /// <summary>
        /// Also the starting point MoveTowards eases from; SetCrowdIntensity sets it equal to
        /// crowdIntensity at the end of each call.
        /// </summary>
        private float crowdIntensityLast; // Previous frame intensity, used to determine if target is above or below current level
        private float crowdTargetSpeed; // The computed rising/falling speed of intensity
        /// <summary>
        /// A spike stays listed until more than its lifetime, in audio-clock seconds, has passed
        /// since ApplyCrowdSpike stamped it.
        /// </summary>
        private List<CrowdSpike> activeCrowdSpikes; // All currently active Crowd Spikes
        /// <summary>
        /// Rebuilt from zero every tick, and stays zero when no spikes are active.
        /// </summary>
        [SerializeField]
        private float crowdSpikeTotal; // Total volume increase from all active spikes
        /// <summary>
        /// Recomputed from scratch every tick by ComputeCrowdNoiseLevel.
        /// </summary>
        private float crowdIntensityFloor; // Lowest Intensity Possible at current Game State
        /// <summary>
        /// Holds the sine sway, between minus and plus CROWD_FLOOR_VARIATION, that is added to the
        /// floor when no spikes are active; it also serves as the target's lower bound.
        /// </summary>
        private float crowdIntensityFloorMod; // Mit and Min Crowd Intensity Value on each Empty Base states
        /// <summary>
        /// True once the spike for the current no-doubter has fired. It is cleared only when the
        /// model stops reporting a no-doubter, so each no-doubter spikes once.
        /// </summary>
        private bool noDoubtHR = false; // Track initial no doubt HR call for proper spike timing
        /// <summary>
        /// Set by OnBallFellInPlay and cleared by the tick once the ball lands beyond
        /// CROWD_MOD_INFIELD_DIST. Foul and play-reset handling also clear it.
        /// </summary>
        private bool ballFellInPlay = false;
        /// <summary>
        /// Last offense event of the current play, kept so OnPlayReset can play the matching
        /// single, double or triple cheer when the play ends. Outs and fouls reset it to None.
        /// </summary>
        private eOffenseEvent prevOffensivePlayResult;
        /// <summary>
        /// Captured from crowdIntensity when spikes start and reset to 0 once the list empties, so
        /// a value of 0 means "not yet captured".
        /// </summary>
        private float crowdIntensityFreeze = 0; // The level we will come back to after the spikes have faded
        #endregion Private Members

        #region Curves

        /// <summary>
        /// The four bed curves map crowdIntensity, passed to ApplyCurve together with
        /// CROWD_INTENSITY_MAX, to per-bed volume targets and a medium-bed pitch target.
        /// </summary>
        [SerializeField]
        private AnimationCurve lowCrowdBedVol; // Defines starting audio amount and how it progresses
        [SerializeField]
        private AnimationCurve medCrowdBedVol; // Defines starting audio amount and how it progresses
        [SerializeField]
        private AnimationCurve highCrowdBedVol; // Defines starting audio amount and how it progresses
        [SerializeField]
        private AnimationCurve medCrowdBedPitch; // Defines starting audio amount and how it progresses

        /// <summary>
        /// Evaluated at the gap between the current and target intensity, giving the largest step
        /// per tick while rising.
        /// </summary>
        [SerializeField]
        private AnimationCurve crowdIntensityRise; // Rising Speed of Crowd Bed Intensity
        /// <summary>
        /// Same role as the rise curve, but used when the target is below the current intensity.
        /// </summary>
        [SerializeField]
        private AnimationCurve crowdIntensityFalloff; // Falloff Speed of Crowd Bed Intensity

        /// <summary>
        /// Evaluated at the current inning; its result is multiplied by the score-difference curve
        /// and added to the floor.
        /// </summary>
        [SerializeField]
        private AnimationCurve InningModifier;
        /// <summary>
        /// Evaluated at home runs minus away runs, so a positive input means the home team leads.
        /// </summary>
        [SerializeField]
        private AnimationCurve ScoreDiffModifier;

        #endregion Curves

        #region Crowd Bed Objects

        /// <summary>
        /// Per-tick targets that each bed object moves toward by at most CROWD_VOLUME_RATE per
        /// tick.
        /// </summary>
        private float lowVolTarget; // Computed from lowCrowdVol, MoveTowards target.
        private float medVolTarget; // Computed from medCrowdVol
        private float highVolTarget; // Computed from highCrowdVol
        private float medPitchTarget;

        /// <summary>
        /// Pooled handles filled by OnIntroStarted and reset in OnDestroy; the AudioObject fields
        /// below cache what they returned.
        /// </summary>
        private PoolableReference<AudioObject> lowBedReference;
        private PoolableReference<AudioObject> medBedReference;
        private PoolableReference<AudioObject> highBedReference;

        /// <summary>
        /// Null until OnIntroStarted runs; UpdateCrowdBedVolumes skips any bed that is still null.
        /// </summary>
        private AudioObject lowBedObject;
        private AudioObject medBedObject;
        private AudioObject highBedObject;

        #endregion Crowd Bed Objects

        #region Spikes declaration/setup

        /// <summary>
        /// Spike presets. crowdSpikeValue is the fraction of the remaining headroom up to 100 that
        /// a spike adds, and crowdSpikeLifetime is its duration in audio-clock seconds. The two
        /// short presets are used by OnThrowBall.
        /// </summary>
        private CrowdSpike shortSpikeHighReaction = new CrowdSpike
        {
            crowdSpikeValue = 0.55f,
            crowdSpikeLifetime = 2
        };

        private CrowdSpike shortSpikeMedReaction = new CrowdSpike
        {
            crowdSpikeValue = 0.34f,
            crowdSpikeLifetime = 2
        };

        /// <summary>
        /// Takes all remaining headroom for eight seconds; used for a no-doubt home run.
        /// </summary>
        private CrowdSpike maximumReaction = new CrowdSpike
        {
            crowdSpikeValue = 1.0f,
            crowdSpikeLifetime = 8
        };

        /// <summary>
        /// Applied on every home run reported by OnOffenseEvent.
        /// </summary>
        private CrowdSpike highestReaction = new CrowdSpike
        {
            crowdSpikeValue = 0.89f,
            crowdSpikeLifetime = 8
        };

        private CrowdSpike highReaction = new CrowdSpike
        {
            crowdSpikeValue = 0.55f,
            crowdSpikeLifetime = 5
        };

        private CrowdSpike medHighReaction = new CrowdSpike
        {
            crowdSpikeValue = 0.34f,
            crowdSpikeLifetime = 5
        };

        private CrowdSpike medLowReaction = new CrowdSpike
        {
            crowdSpikeValue = 0.21f,
            crowdSpikeLifetime = 3
        };

        private CrowdSpike lowReaction = new CrowdSpike
        {
            crowdSpikeValue = 0.13f,
            crowdSpikeLifetime = 3
        };

        /// <summary>
        /// Smallest preset, used for pickoff throws.
        /// </summary>
        private CrowdSpike lowestReaction = new CrowdSpike
        {
            crowdSpikeValue = 0.08f,
            crowdSpikeLifetime = 2
        };

        #endregion Spikes declaration/setup

        /// <summary>
        /// Fetches the game model singleton on every access instead of caching it.
        /// </summary>
        private BallGameModel _model
        {
            get { return ManagerSingleton<BallGameModel>.Instance; }
        }

        /// <summary>
        /// MonoBehaviour method called when the script instance is being loaded.
        /// </summary>
        public void Awake()
        {
            // Execute reads and writes this category's Volume every tick, so the lookup by
            // _categoryID has to find a match.
            _rallyCategory = Array.Find(
                SingletonMonoBehaviour<AudioController>.Instance.AudioCategories,
                x => x.Name == _categoryID);

            // Created here because OnIntroStarted fills the handles and the first tick already
            // counts the spike list.
            lowBedReference = new PoolableReference<AudioObject>();
            medBedReference = new PoolableReference<AudioObject>();
            highBedReference = new PoolableReference<AudioObject>();
            activeCrowdSpikes = new List<CrowdSpike>();

            // Execute is driven by the simulation's logic tick, which supplies its deltaTime,
            // rather than by Unity's Update.
            ManagerSingleton<SimulationManager>.Instance.OnLogic += Execute;
            ManagerSingleton<SimulationManager>.Instance.OnPauseChanged += OnPauseChanged;

            // Every subscription here has a matching removal in OnDestroy; keep the two lists in
            // step when adding or removing events.
            _model.OnIntroStarted += OnIntroStarted;
            _model.OnBallCaught += OnBallCaught;
            _model.OnPitchResult += OnPitchResult;
            _model.OnBallDead += OnBallDead;
            _model.OnBallHit += OnBallHit;
            _model.OnOffenseEvent += OnOffenseEvent;
            _model.OnOut += OnOut;
            _model.OnPickOffIntent += OnPickOffIntent;
            _model.OnCatchFailed += OnBallCatchFailed;
            _model.OnStealAttempt += OnStealAttempt;
            _model.OnSafeCall += OnSafeCall;
            _model.OnRunScored += OnRunScored;
            _model.OnPlayReset += OnPlayReset;
            _model.OnRestoreInProgressGame += OnRestoreInProgressGame;
            _model.OnHalfInningOver += OnHalfInningOver;
            _model.OnHalfInningChanged += OnHalfInningChanged;
            // Strike-count and throw callbacks are registered through the model's add methods
            // instead of events, and removed the same way.
            _model.AddStrikeCountDelegate(OnStrikeCount);
            _model.OnBallFellInPlay += OnBallFellInPlay;
            _model.AddOnBallThrown(OnThrowBall);
        }

        /// <summary>
        /// (Unity) Function called when when the script instance is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            // Skips unsubscribing and the bed cleanup when the model singleton is no longer valid.
            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                _model.OnIntroStarted -= OnIntroStarted;
                _model.OnBallCaught -= OnBallCaught;
                _model.OnPitchResult -= OnPitchResult;
                _model.OnBallDead -= OnBallDead;
                _model.OnBallHit -= OnBallHit;
                _model.OnOffenseEvent -= OnOffenseEvent;
                _model.OnOut -= OnOut;
                _model.OnPickOffIntent -= OnPickOffIntent;
                _model.OnCatchFailed -= OnBallCatchFailed;
                _model.OnStealAttempt -= OnStealAttempt;
                _model.OnSafeCall -= OnSafeCall;
                _model.OnRunScored -= OnRunScored;
                _model.OnPlayReset -= OnPlayReset;
                _model.OnRestoreInProgressGame -= OnRestoreInProgressGame;
                _model.OnHalfInningOver -= OnHalfInningOver;
                _model.OnHalfInningChanged -= OnHalfInningChanged;
                _model.RemoveStrikeCountDelegate(OnStrikeCount);
                _model.OnBallFellInPlay -= OnBallFellInPlay;
                _model.RemoveOnBallThrown(OnThrowBall);

                // Releases the pooled bed handles, then drops the cached objects and the spike
                // list.
                lowBedReference.Reset();
                medBedReference.Reset();
                highBedReference.Reset();

                lowBedObject = null;
                medBedObject = null;
                highBedObject = null;

                lowBedReference = null;
                medBedReference = null;
                highBedReference = null;
                activeCrowdSpikes.Clear();
                activeCrowdSpikes = null;
            }

            // Checked separately, so the tick and pause subscriptions are removed even when the
            // model is gone.
            if (ManagerSingleton<SimulationManager>.IsValid())
            {
                ManagerSingleton<SimulationManager>.Instance.OnLogic -= Execute;
                ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;
            }
        }

        public void Execute(float deltaTime)
        {
            // Order matters within a tick: build the target, ease the intensity toward it, then
            // set the beds from the new intensity.
            UpdateCrowdBedIntensity();
            SetCrowdIntensity();
            UpdateCrowdBedVolumes();
            // During an inning the rally volume climbs at _rallyFadeTime per second up to the
            // current UI category volume; between innings it falls to zero at the same rate.
            if (_duringInning && _rallyCategory.Volume < AudioController.GetCategoryVolume("UI"))
            {
                _rallyCategory.Volume += _rallyFadeTime * deltaTime;
                // Clamping stops a large deltaTime from overshooting the UI volume.
                _rallyCategory.Volume = Mathf.Min(AudioController.GetCategoryVolume("UI"), _rallyCategory.Volume);
            }
            else if (!_duringInning && _rallyCategory.Volume > 0f)
            {
                _rallyCategory.Volume -= _rallyFadeTime * deltaTime;
                _rallyCategory.Volume = Mathf.Max(0f, _rallyCategory.Volume);
            }
            // Play is called on every tick for as long as the ball state stays None.
            if (_model.Baseball.CurrentState == Baseball.BallState.None)
                ManagerSingleton<AudioScripts>.Instance.VoStadiumGuySound.Play();
        }

        /// <summary>
        /// Compute the Crowd Bed Intensity target per frame.
        /// </summary>
        private void UpdateCrowdBedIntensity()
        {
            // The floor is rebuilt every tick, so changes to runners, count, outs or score take
            // effect right away.
            crowdIntensityFloor = ComputeCrowdNoiseLevel();   // Crowd Bed Normal Intensity Value
            // Taking the sine of Time.time / 2 gives a period of about 12.6 seconds and a range of
            // -5 to 5.
            crowdIntensityFloorMod = Mathf.Sin(Time.time / 2f) * CROWD_FLOOR_VARIATION;     // Underlying Crowd Intensity Variation

            // if no doubt hr
            if (!noDoubtHR && _model.IsNoDoubter)
            {
                // Passing !IsHomeTeamPitching makes isPositive true when the home team bats. When
                // the away team bats, the spike value is scaled by AWAY_CROWD_MODIFIER.
                ApplyCrowdSpike(maximumReaction, !_model.IsHomeTeamPitching());
                noDoubtHR = true;
            }
            else if (_model.IsNoDoubter == false)
            {
                // Re-arms the one-shot spike for the next no-doubter.
                noDoubtHR = false;
            }

            if (ballFellInPlay)
            {
                // Tested on every tick after the ball fell, so the spike fires on the first tick
                // its ground position lies beyond the infield distance. A ball that stays inside
                // fires nothing until the flag is cleared elsewhere.
                if (Vector3.Distance(SimMathConstants.HomePlatePosition, _model.Baseball.GetGroundPosition()) > CROWD_MOD_INFIELD_DIST)
                {
                    DebugAudio("BallFellInPlay & is in Outfield");
                    ApplyCrowdSpike(highReaction, !_model.IsHomeTeamPitching());
                    ballFellInPlay = false;
                }
            }

            // The total is summed fresh each tick, so expired spikes stop contributing as soon as
            // they leave the list.
            crowdSpikeTotal = 0f;       // Reset Total Crowd Spike Count per frame

            // We see if we have any active Spikes
            if (activeCrowdSpikes.Count > 0)
            {

                // Set freeze point
                if (crowdIntensityFreeze == 0)
                {
                    // Spikes build on the intensity at the moment they began rather than on the
                    // moving floor, so neither the floor nor the sway affects the target while any
                    // spike is active.
                    crowdIntensityFreeze = crowdIntensity;
                }

                // Each Active Crowd Spike computation
                for (int i = 0; i < activeCrowdSpikes.Count; i++)
                {
                    // Each spike takes its fraction of what remains between 100 and the frozen
                    // level plus the spikes already summed. Example: with freeze 20 and spikes
                    // 0.55 then 0.34, the first adds 80 x 0.55 = 44, the second (100 - 64) x 0.34
                    // = 12.24, for a target of 76.24. Because every value is at most 1, the sum
                    // never passes 100.
                    crowdSpikeTotal += ((CROWD_INTENSITY_MAX - (crowdIntensityFreeze + crowdSpikeTotal)) * activeCrowdSpikes[i].crowdSpikeValue);      // Add the current spike intensity value
                }                

                // Compute the total crowd bed + active Spikes
                crowdIntensityTarget = crowdIntensityFreeze + crowdSpikeTotal;

                // Remove expired crowd spikes. AudioSettings.dspTime is Unity's global AudioClock. all AudioClips/AudioSources use this clock for its timescaling.
                for (int i = activeCrowdSpikes.Count - 1; i >= 0; i--)
                {
                    // Expiry runs after the target is built, so a spike still counts in the tick
                    // it expires. Iterating backwards keeps RemoveAt from skipping entries.
                    if (AudioSettings.dspTime - activeCrowdSpikes[i].crowdSpikeTimestamp > activeCrowdSpikes[i].crowdSpikeLifetime)
                    {
                        activeCrowdSpikes.RemoveAt(i);
                    }
                }
            }
            else
            {
                // Relax the Crowd
                crowdIntensityFreeze = 0f;
                // With no spikes, the target is the game-state floor plus the sine sway.
                crowdIntensityTarget = crowdIntensityFloor + crowdIntensityFloorMod;
            }
            
            // Cap limits
            if (crowdIntensityTarget >= CROWD_INTENSITY_MAX)
            {
                // Clamps the target to CROWD_INTENSITY_MAX.
                crowdIntensityTarget = CROWD_INTENSITY_MAX;
            }
            else if (crowdIntensityTarget < crowdIntensityFloorMod)
            {
                // The lower bound is the sway value itself, which can be as low as -5.
                crowdIntensityTarget = crowdIntensityFloorMod;
            }
        }

        /// <summary>
        /// Send crowd nosie intensity to set crowd bed volumes.
        /// </summary>
        private void SetCrowdIntensity()
        {

            // The gap between the last intensity and the target; the chosen curve turns it into
            // this tick's largest allowed step.
            float tempDif = Mathf.Abs(crowdIntensityLast - crowdIntensityTarget);           // Difference between previous intenisty and target
            if (crowdIntensityTarget < crowdIntensityLast)
            {
                // Falling uses the falloff curve, and rising or holding steady uses the rise
                // curve, so each direction can have its own speed.
                crowdTargetSpeed = ManagerSingleton<AudioScripts>.Instance.ApplyCurve(crowdIntensityFalloff, tempDif);   // Compute falloff speed
            }
            else
            {
                crowdTargetSpeed = ManagerSingleton<AudioScripts>.Instance.ApplyCurve(crowdIntensityRise, tempDif);      // Compute rising speed
            }

            if (!_duringInning)
            {
                // Between half-innings the crowd moves toward its target four times faster.
                crowdTargetSpeed *= 4.0f;
            }

            // The step is applied once per call and is not scaled by deltaTime, so the easing
            // speed depends on how often the logic tick runs.
            crowdIntensity = Mathf.MoveTowards(crowdIntensityLast, crowdIntensityTarget, crowdTargetSpeed); // Move Crowd Intensity accordingly
            crowdIntensityLast = crowdIntensity; // Set last crowd intensity

        }

        /// <summary>
        /// Use the Crowd Level to set volumes of the 3 looped crowd tracks
        /// </summary>
        private void UpdateCrowdBedVolumes()
        {

            // Compute crowd volumes
            lowVolTarget = ManagerSingleton<AudioScripts>.Instance.ApplyCurve(lowCrowdBedVol, crowdIntensity, true, CROWD_INTENSITY_MAX);
            // Each curve receives the current intensity along with the 100 maximum, and its result
            // becomes that bed's target for this tick.
            medVolTarget = ManagerSingleton<AudioScripts>.Instance.ApplyCurve(medCrowdBedVol, crowdIntensity, true, CROWD_INTENSITY_MAX);
            highVolTarget = ManagerSingleton<AudioScripts>.Instance.ApplyCurve(highCrowdBedVol, crowdIntensity, true, CROWD_INTENSITY_MAX);
            medPitchTarget = ManagerSingleton<AudioScripts>.Instance.ApplyCurve(medCrowdBedPitch, crowdIntensity, true, CROWD_INTENSITY_MAX);
            
            // apply crowd volumes
            if (lowBedObject != null)
                lowBedObject.volumeItem = Mathf.MoveTowards(lowBedObject.volumeItem, lowVolTarget, CROWD_VOLUME_RATE);
            // Each bed's volume, and the medium bed's pitch, changes by at most CROWD_VOLUME_RATE
            // per tick, which smooths sudden jumps in intensity.
            if (medBedObject != null)
            {
                medBedObject.volumeItem = Mathf.MoveTowards(medBedObject.volumeItem, medVolTarget, CROWD_VOLUME_RATE);
                medBedObject.pitch = Mathf.MoveTowards(medBedObject.pitch, medPitchTarget, CROWD_VOLUME_RATE);
            }
            if (highBedObject != null)
                highBedObject.volumeItem = Mathf.MoveTowards(highBedObject.volumeItem, highVolTarget, CROWD_VOLUME_RATE);

        }

        /// <summary>
        /// Crowd Spike accumulation
        /// </summary>
        /// <param name="crowdSpike"></param>
        /// <param name="isPositive"></param>
        private void ApplyCrowdSpike(CrowdSpike crowdSpike, bool isPositive = true)
        {
            // The spike passed in is stamped with the audio clock before it is added. Callers that
            // omit isPositive get no away scaling.
            crowdSpike.crowdSpikeTimestamp = AudioSettings.dspTime;     // Set the Audio Clock Time stamp

            if (!isPositive)
            {
                // Example: highReaction becomes 0.55 x 0.618, about 0.34, for the away side.
                crowdSpike.crowdSpikeValue *= AWAY_CROWD_MODIFIER;      // Apply Away Crowd Modifier
            }

            // Repeats are allowed; applying the same preset twice adds two entries, and both count
            // in the tick sum.
            activeCrowdSpikes.Add(crowdSpike);                          // Accumulate spike

        }

        /// <summary>
        /// Crowd Spike clear
        /// </summary>
        private void ResetCrowdSpike()
        {
            // Drops every spike at once. With the list empty, the next tick resets the freeze
            // point and returns to the floor.
            activeCrowdSpikes.Clear();
        }

        /// <summary>
        /// Callback on pause
        /// </summary>
        /// <param name="pause"></param>
        /// <param name="comeFromPauseMenu"></param>
        public void OnPauseChanged(bool pause, bool comeFromPauseMenu)
        {
            // Apply Crowd Attenuation
            ManagerSingleton<AudioScripts>.Instance.SetCrowdAttenuation();

            // Crowd attenuation is applied on every pause change; crowd sounds are stopped only
            // when the game is being quit.
            if (ManagerSingleton<BallGameModel>.Instance != null)
            {
                if (ManagerSingleton<BallGameModel>.Instance.GameOverType == BallGameModel.eGameOverType.QuitGame)
                {
                    // Every playing crowd-category audio fades out over 1 second, then the rally
                    // music stops.
                    List<AudioObject> listCrowdAudios = AudioController.GetPlayingAudioObjectsInCategory("Crowd", false);
                    foreach (AudioObject currentCrowd in listCrowdAudios)
                    {
                        currentCrowd.Stop(1f);
                    }
                    ManagerSingleton<AudioScripts>.Instance.CrowdMusicRally.Stop();
                }
            }
        }

        private RunnerCollection runnersForNoiseComputation;
        private GameFramework.ListExtension.Filter<Runner> activeRunnersWithoutBatter;
        private Runner firstRunner;

        /// <summary>
        /// Compute the Crowd Intensity at the start of each cycle.
        /// </summary>
        /// <returns>float</returns>
        private float ComputeCrowdNoiseLevel()
        {
            // Example: bases loaded with two strikes, two outs and three balls gives 5 + 30 + 10 +
            // 5 = 50, before the inning and score curve product is added.
            float totalNoise = 0;
            totalNoise += CROWD_FLOOR_VARIATION; // Base Crowd Noise

            runnersForNoiseComputation = _model.RunnerCollection;

            // if we have runners on base
            if (runnersForNoiseComputation != null)
            {
                // Counts runners on base with the batter excluded; with no runner collection, only
                // the base noise, curve product and count terms apply.
                activeRunnersWithoutBatter = runnersForNoiseComputation.ActiveRunnersWithoutBatter;                
                int activeRunnerCount = activeRunnersWithoutBatter.Count;
                if (activeRunnerCount > 0)
                {
                    // if base loaded
                    if (activeRunnerCount == _kRunnersOnBaseLoaded)
                    {
                        // Three runners add the largest bonus.
                        totalNoise += CROWD_MOD_BASES_LOADED;
                    }
                    // two runners on base
                    else if (activeRunnerCount == 2)
                    {
                        // Two runners add the scoring-position bonus whatever their bases.
                        totalNoise += CROWD_MOD_RUNNER_SCORING_POSITION;
                    }
                    // single runner on base
                    else
                    {
                        // With a single runner, its starting base decides the bonus; any base type
                        // other than first, second or third adds nothing.
                        firstRunner = activeRunnersWithoutBatter.First();
                        switch (firstRunner.StartBase.BaseType)
                        {
                            case eBaseType.ke_FirstBase:
                                totalNoise += CROWD_MOD_RUNNER_FIRST;
                                break;
                            case eBaseType.ke_SecondBase:
                            case eBaseType.ke_ThirdBase:
                                totalNoise += CROWD_MOD_RUNNER_SCORING_POSITION;
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Cleared so the field does not keep the runner between ticks.
                firstRunner = null;
            }
            
            // Inning curve times score-difference curve, so if either curve returns zero this term
            // drops out.
            totalNoise += ManagerSingleton<AudioScripts>.Instance.ApplyCurve(InningModifier, (float)_model.Inning) * ManagerSingleton<AudioScripts>.Instance.ApplyCurve(ScoreDiffModifier, (float)(_model.Score.GetTotalTeamRuns(TeamSide.Home) - _model.Score.GetTotalTeamRuns(TeamSide.Away)));
            
            if (_model.CurrentAtBat != null)
            {                
                // On two strikes, the bonus grows with outs: 0 with none out, 10 with two out.
                totalNoise += _model.CurrentAtBat.Strikes == 2 ? CROWD_MOD_FULL_STRIKES * _model.Outs : 0;
                // Three balls add a flat 5 whatever the outs.
                totalNoise += _model.CurrentAtBat.Balls == 3 ? CROWD_MOD_FULL_BALLS : 0;
            }
            
            return totalNoise;
        }

        #region Delegate Callbacks

        /**
         * Play Game Start Sound
         */
        private void OnIntroStarted()
        {
            // Starts the game-start sound and the three crowd beds, and caches each bed object;
            // until this runs, UpdateCrowdBedVolumes changes nothing.
            ManagerSingleton<AudioScripts>.Instance.CrowdStartGameSound.Play();
            lowBedReference.Set(ManagerSingleton<AudioScripts>.Instance.CrowdDefaultLowSound.Play());
            medBedReference.Set(ManagerSingleton<AudioScripts>.Instance.CrowdDefaultMediumSound.Play());
            highBedReference.Set(ManagerSingleton<AudioScripts>.Instance.CrowdDefaultStrongSound.Play());
            lowBedObject = lowBedReference.Get();
            medBedObject = medBedReference.Get();
            highBedObject = highBedReference.Get();
        }

        /// <summary>
        /// Callback when catcher catches the ball. 
        /// </summary>
        /// <param name="fielder"></param>
        private void OnBallCaught(Fielder fielder)
        {
            // A null catch data plays nothing. Standing and reaching catches get the normal catch
            // sound, and jumping, diving or wall catches the special one. A wall catch whose type
            // is General or Reaching takes the first branch.
            CatchData lastCatchData = fielder.FielderBT.GetCatchData();

            // Catch type
            if (lastCatchData != null) 
            {
                // Reaching or standing catch
                if (lastCatchData.Type == eCatchType.General || lastCatchData.Type == eCatchType.Reaching)
                {
                    DebugAudio("Ball caught standing or reaching");
                    ManagerSingleton<AudioScripts>.Instance.CrowdCatchSuccessSound.Play(_model.IsHomeTeamPitching());
                    
                } // Jumping or diving catch
                else if(lastCatchData.Type == eCatchType.Jumping || lastCatchData.Type == eCatchType.Diving || lastCatchData.IsWallCatch)
                {
                    DebugAudio("Ball caught Jumping/Diving");
                    ManagerSingleton<AudioScripts>.Instance.CrowdCatchSuccessSpecialSound.Play(_model.IsHomeTeamPitching());
                }
            }
        }

        /// <summary>
        /// Callback when ball is hit by Batter
        /// </summary>
        /// <param name="hitType"></param>
        /// <param name="bestCatcher"></param>
        private void OnBallHit(eHitType hitType, eDefensePosition bestCatcher)
        {
            DebugAudio("Ball Hit " + hitType.ToString());

            // isFoul holds the negation of TrajectoryIsConsiderFoul, so the per-type switch runs
            // when that call returns false, and medLowReaction covers every other hit. Hit types
            // missing from the switch add no spike, and every spike here uses the default
            // isPositive.
            bool isFoul = !ManagerSingleton<BallGameModel>.Instance.Baseball.TrajectoryIsConsiderFoul();

            if (isFoul)
            {
                switch (hitType)
                {
                    case eHitType.Bunt:
                        ApplyCrowdSpike(medLowReaction);
                        break;
                    case eHitType.LineDrive:
                        ApplyCrowdSpike(medHighReaction);
                        break;
                    case eHitType.PopUp:
                        ApplyCrowdSpike(medLowReaction);
                        break;
                    case eHitType.SlowGroundBall:
                        ApplyCrowdSpike(medLowReaction);
                        break;
                    case eHitType.FlyBall:
                        ApplyCrowdSpike(medHighReaction);
                        break;
                    case eHitType.FastGroundBall:
                        ApplyCrowdSpike(medLowReaction);
                        break;
                }
            }
            else
            {
                // Applied whenever TrajectoryIsConsiderFoul returns true.
                ApplyCrowdSpike(medLowReaction);
            }
        }

        /// <summary>
        /// Callback per strike
        /// </summary>
        /// <param name="change"></param>
        /// <param name="foul"></param>
        private void OnStrikeCount(eStrikeCountChange change, bool foul, PitchData pitchData)
        {
            // Foul Strike
            switch (change)
            {
                case eStrikeCountChange.None:
                case eStrikeCountChange.Strike:
                    // A foul on a strike or an unchanged count resets the same state as a foul
                    // pitch result: it clears spikes, the pending hit result and the ball-fell
                    // flag, and fades the fly-ball sound out over 1 second.
                    if (foul)
                    {
                        ManagerSingleton<AudioScripts>.Instance.CrowdFoulBallSound.Play(_model.IsHomeTeamPitching());
                        ResetCrowdSpike();
                        prevOffensivePlayResult = eOffenseEvent.None;
                        ballFellInPlay = false;
                        ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop(1.0f);
                    }
                    break;
            }
        }

        /**
         * Fires on each Pitch based on the result of the Pitch.
         */
        private void OnPitchResult(PlayResult result)
        {
            // Play Sound on Result
            switch (result)
            {
                // Keep this reset in line with OnStrikeCount's foul handling, since both respond
                // to fouls.
                case PlayResult.Foul:
                    ManagerSingleton<AudioScripts>.Instance.CrowdFoulBallSound.Play(_model.IsHomeTeamPitching());
                    ResetCrowdSpike();
                    prevOffensivePlayResult = eOffenseEvent.None;
                    ballFellInPlay = false;
                    ManagerSingleton<AudioScripts>.Instance.GameplayFlyBall.Stop(1.0f);
                    break;
                case PlayResult.Ball:
                    // Reads the ball count from the current at-bat. Up to 3 plays the ball sound;
                    // more plays the walk sound with a small spike for the batting side.
                    if (_model.CurrentAtBat.Balls <= 3)
                    {
                        DebugAudio("Pitch Caught resulting to : Ball");
                        ManagerSingleton<AudioScripts>.Instance.CrowdBallSound.Play(!_model.IsHomeTeamPitching());
                    }
                    else
                    {
                        DebugAudio("Pitch Caught resulting to : Walk");
                        ManagerSingleton<AudioScripts>.Instance.CrowdWalkSound.Play(!_model.IsHomeTeamPitching());
                        ApplyCrowdSpike(lowReaction, !_model.IsHomeTeamPitching());
                    }
                    break;
                case PlayResult.Strike:
                    // A strike count up to 2 plays the strike sound. Anything higher is a
                    // strikeout, with a separate sound when the batter bunted.
                    if (_model.CurrentAtBat.Strikes <= 2)
                    {
                        DebugAudio("Pitch Caught resulting to : Strike");
                        ManagerSingleton<AudioScripts>.Instance.CrowdStrikeSound.Play(_model.IsHomeTeamPitching());
                    }
                    else
                    {
                        if (_model.WasBallBunted)
                        {
                            DebugAudio("Pitch Caught resulting to : Strike out while bunting");
                            ManagerSingleton<AudioScripts>.Instance.CrowdFoulBunt2StrikeOutSound.Play(_model.IsHomeTeamPitching());
                        }
                        else
                        {
                            DebugAudio("Pitch Caught resulting to : Strike out");
                            ManagerSingleton<AudioScripts>.Instance.CrowdStrikeOutSound.Play(_model.IsHomeTeamPitching());
                        }
                        // A strikeout spike favours the fielding side.
                        ApplyCrowdSpike(medLowReaction, _model.IsHomeTeamPitching());
                    }
                    break;
                
                default:
                    break;
            }
        }

        /// <summary>
        /// Callback fires if batter is hit by pitch
        /// </summary>
        /// <param name="type"></param>
        private void OnBallDead(eDeadBallType type)
        {
            // The hit-by-pitch sound is given the fielding flag, while the spike favours the
            // batting side.
            if (type == eDeadBallType.HitByPitch)
            {                
                DebugAudio("Ball Dead resulting to : Hit by Pitch");
                ManagerSingleton<AudioScripts>.Instance.CrowdHitByPitchSound.Play(_model.IsHomeTeamPitching());
                ApplyCrowdSpike(medLowReaction, !_model.IsHomeTeamPitching());
            }
        }

        private void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
        {
            // Stored so OnPlayReset can cheer the hit when the play ends. OnOut resets it, so a
            // play that ends in an out plays no hit cheer.
            prevOffensivePlayResult = offenseEvent;

            switch (offenseEvent)
            {
                case eOffenseEvent.Single:
                    DebugAudio("Offense Event : Single");
                    // Singles, doubles and triples only spike here; their crowd sound waits for
                    // OnPlayReset.
                    ApplyCrowdSpike(lowReaction, !_model.IsHomeTeamPitching());
                    break;
                case eOffenseEvent.Double:
                    DebugAudio("Offense Event : Double");
                    ApplyCrowdSpike(medLowReaction, !_model.IsHomeTeamPitching());
                    break;
                case eOffenseEvent.Triple:
                    DebugAudio("Offense Event : Triple");
                    ApplyCrowdSpike(medHighReaction, !_model.IsHomeTeamPitching());
                    break;
                case eOffenseEvent.GroundRuleDouble:
                    DebugAudio("Offense Event : Ground Rule Double");
                    ManagerSingleton<AudioScripts>.Instance.CrowdGroundRuleDoubleSound.Play(!_model.IsHomeTeamPitching());
                    // A ground-rule double plays its sound right away, unlike the other base hits.
                    ApplyCrowdSpike(highReaction, !_model.IsHomeTeamPitching());
                    break;
                case eOffenseEvent.HomeRun:
                    // Every home run spikes before the sound is chosen. If the ball is still live,
                    // the inside-the-park sound plays; otherwise the number of runners reported on
                    // base decides between a grand slam and a plain home run.
                    ApplyCrowdSpike(highestReaction, !_model.IsHomeTeamPitching());
                    // Inside The Park Home Run
                    if (!ManagerSingleton<BallGameModel>.Instance.IsBallDead)
                    {
                        DebugAudio("Offense Event : Home Run - Inside park");
                        ManagerSingleton<AudioScripts>.Instance.CrowdHomeRunInsideParkSound.Play(!_model.IsHomeTeamPitching());
                    }
                    else
                    {
                        // Three or more reported runners select the grand slam sound.
                        if (runnersOnBase >= 3)
                        {
                            DebugAudio("Offense Event : Grand Slam");
                            ManagerSingleton<AudioScripts>.Instance.CrowdGrandSlamSound.Play(!_model.IsHomeTeamPitching());
                        }
                        else
                        {
                            DebugAudio("Offense Event : Home Run");
                            ManagerSingleton<AudioScripts>.Instance.CrowdHomeRunSound.Play(!_model.IsHomeTeamPitching());
                        }
                    }
                    break;

                default:
                    break;
            }
        }
        
        /**
         * Handle Crowd Noise on Batter Out.
         */
        private void OnOut(Runner runner, eOutType outType, int playOutCount)
        {
            // Strikeouts skip this block because OnPitchResult already reacted to them, but the
            // third-out check below still runs for them.
            if (outType != eOutType.StrikeOut)
            {
                if (_model.StealAttemptOngoing)
                {
                    DebugAudio("Out on Caught Stealing");
                    ManagerSingleton<AudioScripts>.Instance.CrowdCaughtStealingSound.Play(_model.IsHomeTeamPitching());
                    // Caught stealing takes priority over the play's out count.
                    ApplyCrowdSpike(medHighReaction, _model.IsHomeTeamPitching());
                }
                else
                {
                    // A playOutCount outside 1 to 3 plays no out sound and adds no spike.
                    switch (playOutCount)
                    {
                        case 1:
                            DebugAudio("Out : Single Play");
                            ManagerSingleton<AudioScripts>.Instance.CrowdOutSound.Play(_model.IsHomeTeamPitching());
                            ApplyCrowdSpike(medLowReaction, _model.IsHomeTeamPitching());
                            break;
                        case 2:
                            DebugAudio("Out : Double Play");
                            ManagerSingleton<AudioScripts>.Instance.CrowdDoublePlaySound.Play(_model.IsHomeTeamPitching());
                            ApplyCrowdSpike(medHighReaction, _model.IsHomeTeamPitching());
                            break;
                        case 3:
                            DebugAudio("Out : Triple Play");
                            ManagerSingleton<AudioScripts>.Instance.CrowdTriplePlaySound.Play(_model.IsHomeTeamPitching());
                            ApplyCrowdSpike(highReaction, _model.IsHomeTeamPitching());
                            break;
                    }
                }
            }

            // if we get the Third Out. last Out on the Half Inning. 3rd Out
            if (ManagerSingleton<BallGameModel>.Instance.Outs == BallGameModel.kOutPerInningSide)
            {
                // Plays whenever the model's out count equals the per-side limit, whatever the out
                // type.
                DebugAudio("Third Out");
                ManagerSingleton<AudioScripts>.Instance.CrowdThirdOutSound.Play(_model.IsHomeTeamPitching());
            }

            // Clears the pending hit result, so OnPlayReset will not cheer a single, double or
            // triple after an out.
            prevOffensivePlayResult = eOffenseEvent.None;
        }

        /// <summary>
        /// Callback when the player throws to a certain base to pick off a runner on base.
        /// If offensive team has no runners on, this is not fired off at all.
        /// </summary>
        /// <param name="loc"></param>
        private void OnPickOffIntent(eThrowLocation loc)
        {
            // Fires only for an intended pickoff throw, with the smallest spike, favouring the
            // fielding side.
            DebugAudio("PickOff Attempt");
            ManagerSingleton<AudioScripts>.Instance.CrowdPickoffAttemptSound.Play(_model.IsHomeTeamPitching());
            ApplyCrowdSpike(lowestReaction, _model.IsHomeTeamPitching());
        }

        /// <summary>
        /// On Catch Fail
        /// </summary>
        /// <param name="failedCatcher"></param>
        /// <param name="isStunned"></param>
        private void OnBallCatchFailed(Fielder failedCatcher, bool isError, bool isStunned, bool ballTouched)
        {                      
            // An error plays a sound for the batting side, and a touched but missed ball plays the
            // catch-fail sound for the fielding side. An untouched miss that is not an error plays
            // nothing; no branch adds a spike.
            if (isError)
            {
                DebugAudio("Catch Error");
                ManagerSingleton<AudioScripts>.Instance.CrowdErrorSound.Play(!_model.IsHomeTeamPitching());
            }
            else if (ballTouched) // we didn't catch the ball
            {
                DebugAudio("Catch Deflection");
                ManagerSingleton<AudioScripts>.Instance.CrowdCatchFailSound.Play(_model.IsHomeTeamPitching());
            }
        }

        /// <summary>
        /// Callback when batter starts to steal on base
        /// </summary>
        /// <param name="theBase"></param>
        /// <param name="runner"></param>
        private void OnStealAttempt(eBaseType theBase, Runner runner)
        {
            DebugAudio("Steal Attempt");
            // The steal sound is played with no side argument. The spike grows with the target
            // base and favours the fielding side; steals of other bases add no spike.
            ManagerSingleton<AudioScripts>.Instance.CrowdStealAttemptSound.Play();

            switch (theBase)
            {
                case eBaseType.ke_SecondBase:
                    ApplyCrowdSpike(lowReaction, _model.IsHomeTeamPitching());
                    break;
                case eBaseType.ke_ThirdBase:
                    ApplyCrowdSpike(medLowReaction, _model.IsHomeTeamPitching());
                    break;
                case eBaseType.ke_HomePlate:
                    ApplyCrowdSpike(medHighReaction, _model.IsHomeTeamPitching());
                    break;
            }
        }

        /// <summary>
        /// Call back fires when... we have a runner that has reached a base successfully... either from a
        /// steal attempt
        /// or tagup from a hit ball
        /// </summary>
        /// <param name="runner"></param>
        /// <param name="baseType"></param>
        private void OnSafeCall(Runner runner, eBaseType baseType)
        {
            // During a steal, reaching home gets the high spike and any other base a medium-low
            // spike, both for the batting side.
            if (_model.StealAttemptOngoing)
            {
                if (baseType == eBaseType.ke_HomePlate)
                {
                    DebugAudio("Safe on steal of home plate");
                    ManagerSingleton<AudioScripts>.Instance.CrowdStolenBaseHomeSound.Play(!_model.IsHomeTeamPitching());
                    ApplyCrowdSpike(highReaction, !_model.IsHomeTeamPitching());
                }
                else
                {
                    DebugAudio("Safe on steal of " + baseType.ToString());
                    ManagerSingleton<AudioScripts>.Instance.CrowdStolenBaseSound.Play(!_model.IsHomeTeamPitching());
                    ApplyCrowdSpike(medLowReaction, !_model.IsHomeTeamPitching());
                }
            }
            else
            {
                // && binds tighter than ||, so this reads as either of two cases. One is a
                // non-null runner reaching a base other than home within 3 seconds of the current
                // play time. The other is a run at home while the model flags a close-play run.
                // Example: a base reached at play time 10.0 with the call at 12.5 leaves a 2.5 gap
                // and cheers; at 13.5 the gap is 3.5 and nothing plays.
                if (runner != null && baseType != eBaseType.ke_HomePlate && ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - runner.CurrentBaseReachedTime < _kCrowdSafeReactionMaxDelay
                    || baseType == eBaseType.ke_HomePlate && ManagerSingleton<BallGameModel>.Instance.ClosePlayRunHasScored )
                {
                    // New base is tagged safe with simple audio, not base specific
                    DebugAudio("Safe on " + baseType.ToString());
                    ManagerSingleton<AudioScripts>.Instance.CrowdSafeSound.Play(!_model.IsHomeTeamPitching());
                    ApplyCrowdSpike(medLowReaction, !_model.IsHomeTeamPitching());
                }
            }
        }

        private void OnHalfInningChanged()
        {
            // Lets the rally category fade back in and restores normal easing speed.
            _duringInning = true;
        }

        private void OnHalfInningOver()
        {
            // Ending a half-inning also runs the play reset without clearing spikes, so a pending
            // hit cheer still plays.
            _duringInning = false;
            OnPlayReset(false, false);
        }

        private void OnBallFellInPlay()
        {
            // Read by UpdateCrowdBedIntensity on later ticks, once the ball lands beyond the
            // infield distance.
            ballFellInPlay = true;
        }

        /// <summary>
        /// Ball thrown
        /// </summary>
        /// <param name="throwLocation"></param>
        /// <param name="throwType"></param>
        private void OnThrowBall (eThrowLocation throwLocation, eThrowType throwType)
        {
            // Adds one spike per matching runner, so two runners bound for the base thrown to add
            // two spikes. Runners already safe or stealing are ignored, and the spikes use the
            // default isPositive.
            foreach (Runner runner in _model.RunnerCollection.ActiveRunners)
            {
                if (runner.TargetBaseType == throwLocation && !runner.IsSafeAtCurrentBase && !runner.IsStealing)
                {
                    DebugAudio("Trying to throw out runner at " + throwLocation);
                    switch (throwLocation)
                    {
                        case eThrowLocation.ke_FirstBase:
                            ApplyCrowdSpike(shortSpikeMedReaction);
                            break;
                        case eThrowLocation.ke_SecondBase:
                            ApplyCrowdSpike(shortSpikeMedReaction);
                            break;
                        case eThrowLocation.ke_ThirdBase:
                        case eThrowLocation.ke_HomePlate:
                            ApplyCrowdSpike(shortSpikeHighReaction);
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Callback when fielding team is resetting before next pitch
        /// </summary>
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        {

            // New pitcher take mound, check if end of 9th or other innings, and last batter
            if (newHalfInning)
            {
                // Spikes survive ordinary play resets and are only cleared when a new half-inning
                // starts.
                ResetCrowdSpike();
            }

            // Clears any outfield check that did not fire during the play.
            ballFellInPlay = false;

            // this play, was a single double or triple, this is called at the end of that play, resetting for next play
            switch (prevOffensivePlayResult)
            {
                case eOffenseEvent.Single:
                    DebugAudio("OnPlayReset: Previous Play Result : Single");
                    ManagerSingleton<AudioScripts>.Instance.CrowdSingleSound.Play(!_model.IsHomeTeamPitching());
                    break;
                case eOffenseEvent.Double:
                    DebugAudio("OnPlayReset: Previous Play Result : Double");
                    ManagerSingleton<AudioScripts>.Instance.CrowdDoubleSound.Play(!_model.IsHomeTeamPitching());
                    break;
                case eOffenseEvent.Triple:
                    DebugAudio("OnPlayReset: Previous Play Result : Triple");
                    ManagerSingleton<AudioScripts>.Instance.CrowdTripleSound.Play(!_model.IsHomeTeamPitching());
                    break;
            }

            if (newBatter)
            {
                // Rally music starts for each new batter unless the game intro music is still
                // playing.
                if (!ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying("mu_game_intro"))
                {
                    ManagerSingleton<AudioScripts>.Instance.CrowdMusicRally.Play();
                }
            }            

            // Cleared after use, so the hit cheer plays only once per play.
            prevOffensivePlayResult = eOffenseEvent.None;
        }

        /// <summary>
        /// Restore In Progress Game
        /// </summary>
        private void OnRestoreInProgressGame()
        {
            // Treats a restored game like the end of a play, with no new half-inning or new batter
            // handling.
            OnPlayReset(false, false);
        }

        /// <summary>
        /// Callback on scored run
        /// </summary>
        /// <param name="quantity"></param>
        private void OnRunScored(int quantity)
        {
            // Zero or negative quantities do nothing. Any positive count gets one sound and one
            // spike, not one per run.
            if (quantity > 0)
            {
                DebugAudio("Run Scored " + quantity);
                ManagerSingleton<AudioScripts>.Instance.CrowdScoreRunSound.Play(!_model.IsHomeTeamPitching());
                ApplyCrowdSpike(medHighReaction, !_model.IsHomeTeamPitching());
            }
        }

        #endregion Delegate Callbacks

        /// <summary>
        /// Debbuging Crowd Audio Logs
        /// </summary>
        /// <param name="log"></param>
        private void DebugAudio(string log)
        {
            // Callers still build the log string even when this flag is off.
            if (DebugCrowdAudio)
            {
                Debug.Log("AUDIO CROWD : " + log);
            }
        }
    }
}
