/*
 * Central singleton for fielding AI: it keeps the behavior-tree manager on the same object, stores
 * per-base cover maps as Behavior Designer global variables, caches catch-animation timings and
 * picks fielders for a batted ball by field wedge. Init fetches the BehaviorManager, seeds both
 * base maps with all four bases and fills the timing arrays, so the other instance members depend
 * on it having run. Cover calls write through the dictionaries held in those globals and then
 * raise the matching events. The static wedge helpers turn a trajectory into a ground point and
 * collect the fielders whose wedges contain it.
 */
using BehaviorDesigner.Runtime;
using GameFramework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(BehaviorManager))]
    public class AIManager : ManagerSingleton<AIManager>
    {
        #region =============== GLOBALS ===============
        /// <summary>
        /// Names of Behavior Designer global variables; CoveredBases and AssignedBaseCover are
        /// turned into keys with ToString when the cover maps are stored and fetched.
        /// </summary>
        public enum GlobalVar
        {
            CoveredBases,
            AssignedBaseCover,
            RunnersInRundown
        }

        #endregion

        #region =============== EVENTS ===============

        /// <summary>
        /// Raised after the map is written, with the base and fielder that were passed in; the
        /// empty default handlers let these be invoked without a null check.
        /// </summary>
        public event Action<eBaseType, Fielder> OnBaseCovered = (a, b) => { };
        public event Action<eBaseType, Fielder> OnBaseUncovered = (a, b) => { };
        public event Action<eBaseType, Fielder> OnBaseCoverAssigned = (a, b) => { };
        public event Action<eBaseType, Fielder> OnBaseCoverUnassigned = (a, b) => { };

        #endregion EVENTS

        #region =============== MEMBERS ===============

        [SerializeField]
        AnimationData[] _animationData;

        [SerializeField]
        List<CatchFielderSelector.CatchWedge> _catchWedges = new List<CatchFielderSelector.CatchWedge>();

        List<eDefensePosition> _firstBaseWedgePositions;
        List<eDefensePosition> _secondBaseWedgePositions;
        List<eDefensePosition> _thirdBaseWedgePositions;
        List<eDefensePosition> _homeBaseWedgePositions;

        public static readonly float kWedgesStartAngle = 270f;

        BehaviorManager _btManager;

        /// <summary>
        /// Catch timings indexed by (int)eCatchType and filled once in Init; slots that get no
        /// timed data keep the default 0.
        /// </summary>
        private float[] _averageCatchTimeByType = new float[7];
        private float[] _minCatchTimeByType = new float[7];
        private float[] _maxCatchTimeByType = new float[7];

        #endregion

        #region =============== PROPERTIES ===============

        public TimingCache TimingCache { get; set; }

        public List<CatchFielderSelector.CatchWedge> CatchWedges
        {
            get { return _catchWedges; }
        }

        /// <summary>
        /// Step length matching how the BehaviorManager ticks: Manual mode takes the simulation's
        /// delta, EveryFrame takes Unity's frame delta, and any other mode takes the manager's
        /// fixed interval in seconds.
        /// </summary>
        public float DeltaTime
        {
            get
            {
                if (_btManager.UpdateInterval == UpdateIntervalType.Manual)
                    return SimulationManager.Instance.DeltaTime;
                else if (_btManager.UpdateInterval == UpdateIntervalType.EveryFrame)
                    return Time.deltaTime;
                else
                    return _btManager.UpdateIntervalSeconds;
            }
        }

        #endregion PROPERTIES

        #region =============== PUBLIC ===============

        /// <summary>
        /// None returns 0 without touching the array; other types return the average cached by
        /// Init.
        /// </summary>
        public float GetAverageAnimTime(eCatchType type)
        {
            if (type == eCatchType.None)
                return 0.0f;

            return _averageCatchTimeByType[(int)type];
        }

        public float GetMinAnimTime(eCatchType type)
        {
            if (type == eCatchType.None)
                return 0.0f;

            return _minCatchTimeByType[(int)type];
        }

        public float GetMaxAnimTime(eCatchType type)
        {
            if (type == eCatchType.None)
                return 0.0f;

            return _maxCatchTimeByType[(int)type];
        }
        #endregion PUBLIC
        #region =============== PROTECTED ===============
        /// <summary>
        /// Must run before any cover, timing or behavior call, since those read _btManager,
        /// TimingCache and the global maps set up here.
        /// </summary>
        protected override void Init()
        {
            base.Init ();
            DontDestroyOnLoad (gameObject);
            _btManager = GetComponent<BehaviorManager> ();
            // Every base starts mapped to null, meaning uncovered; the dictionary indexers used
            // later rely on these four keys being present.
            Dictionary<eBaseType, Fielder> baseFielders = new Dictionary<eBaseType, Fielder>()
            {
                {eBaseType.ke_HomePlate, null},
                {eBaseType.ke_FirstBase, null},
                {eBaseType.ke_SecondBase, null},
                {eBaseType.ke_ThirdBase, null}
            };
            SetCoveredBases(baseFielders);
            // A second dictionary instance, so that cover assignments are kept in a map apart from
            // actual coverage.
            Dictionary<eBaseType, Fielder> coveredBases = new Dictionary<eBaseType, Fielder>()
            {
                {eBaseType.ke_HomePlate, null},
                {eBaseType.ke_FirstBase, null},
                {eBaseType.ke_SecondBase, null},
                {eBaseType.ke_ThirdBase, null}
            };
            SetBaseCoverAssignment(coveredBases);

            TimingCache = new TimingCache();

            // Cache the animation times
            for (int i = 0; i < 7; ++i)
            {
                // The loop runs over casts of 0 to 6, matching the seven array slots; None is
                // skipped and keeps 0.
                eCatchType catchType = (eCatchType)i;
                if (catchType != eCatchType.None)
                {
                    // Only the right-handed table is read, so the cached timings come from
                    // right-handed catch data.
                    List<AnimationData.Data> catches = AnimationHashLookup.Instance.GetCatchTypeDataList(catchType, AnimationHashLookup.eHashTables.RightHanded);
                    int hashCount = catches.Count;

                    float totalCatchTimes = 0.0f;
                    int timedCount = 0;
                    // Min and max are seeded with infinities only when there is data; with no
                    // animations, or none with a positive event time, all three values stay 0.
                    if (hashCount > 0)
                    {
                        _minCatchTimeByType[(int)catchType] = float.PositiveInfinity;
                        _maxCatchTimeByType[(int)catchType] = float.NegativeInfinity;

                        for (int j = 0; j < hashCount; ++j)
                        {
                            // Animations without a positive event time are skipped for min, max,
                            // the sum and the divisor below.
                            if (catches[j].EventTime > 0.0f)
                            {
                                ++timedCount;
                                totalCatchTimes += catches[j].EventTime;

                                if (catches[j].EventTime < _minCatchTimeByType[(int)catchType])
                                    _minCatchTimeByType[(int)catchType] = catches[j].EventTime;

                                if (catches[j].EventTime > _maxCatchTimeByType[(int)catchType])
                                    _maxCatchTimeByType[(int)catchType] = catches[j].EventTime;
                            }
                        }

                        // Example: event times 0.4, 0.6 and 0 give 1.0 / 2 = 0.5.
                        if (timedCount > 0)
                            _averageCatchTimeByType[(int)catchType] = totalCatchTimes / (float)timedCount;
                        else
                            _minCatchTimeByType[(int)catchType] = _maxCatchTimeByType[(int)catchType] = 0.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the timing cache built in Init without replacing the cache object.
        /// </summary>
        public void ResetTimings()
        {
            TimingCache.Reset();
        }

        void OnUpdate()
        {
            TimingCache.Update();
        }

        /// <summary>
        /// Acts on every tree the BehaviorManager holds at the time of the call.
        /// </summary>
        public void EnableAllBehavior()
        {
            foreach (var tree in _btManager.BehaviorTrees)
                tree.behavior.EnableBehavior();

        }

        public void DisableAllBehavior()
        {
            foreach (var tree in _btManager.BehaviorTrees)
                tree.behavior.DisableBehavior();
        }

        /// <summary>
        /// Linear search that returns the first entry whose controller type matches, or null when
        /// none does.
        /// </summary>
        public AnimationData GetDataForController(eDefensiveAnimationControllers controllerType)
        {
            for (int i = 0; i < _animationData.Length; ++i)
            {
                if (_animationData[i].ControllerType == controllerType)
                    return _animationData[i];
            }
            return null;
        }

        /// <summary>
        /// Picks the ground point used for wedge lookup, on the XZ plane with home plate at the
        /// origin. The start is the end of the first sub-trajectory, and the end becomes the first
        /// fence contact when the ball reaches the fence. Example with FirstBounceDistance 30: a
        /// start 40 from home returns the start; a start at 20 and an end at 25 returns the end; a
        /// start at 20 and an end at 50 returns the point WedgeEditorContext computes between them.
        /// </summary>
        public static Vector2 GetTrajPosForWedge(BaseballTrajectory trajectory)
        {
            Vector2 homePos = Vector2.zero;
            Vector2 trajStart = trajectory.SubTrajectory[0].EndPosition.ToVector2XZ();
            Vector2 trajEnd = trajectory.GetEndPosition().ToVector2XZ();

            if (trajectory.FenceEventCount > 0)
                trajEnd = trajectory.FirstFenceEvent.BallPosition.ToVector2XZ();

            float difference = ManagerSingleton<BallGameModel>.Instance.WedgeEditorContext.FirstBounceDistance;
            float startMagnitude = (homePos - trajStart).magnitude;
            float endMagnitude = (homePos - trajEnd).magnitude;


            if (startMagnitude < difference)
            {
                if (endMagnitude < difference)
                    return trajEnd;
                else
                {
                    Vector2 trajPosOnWedge = WedgeEditorContext.GetTrajBounceDistanceIntersection(trajStart, trajEnd);
                    return trajPosOnWedge;
                }
            }
            else
                return trajStart;
        }

        /// <summary>
        /// On a hit the point comes from GetTrajPosForWedge; otherwise an error uses the start of
        /// the first sub-trajectory, and any other case uses the start of the sub-trajectory active
        /// at the current play time.
        /// </summary>
        public static List<Fielder> GetFielderFromWedges(BaseballTrajectory trajectory, bool onHit = true, bool wasError = false)
        {
            if (onHit)
            {
                Vector2 wedgeCalculationPosition = GetTrajPosForWedge(trajectory);
                return GetFieldersForWedgeWithPoint(wedgeCalculationPosition);
            }
            else
            {
                if (wasError)
                {
                    return GetFieldersForWedgeWithPoint(trajectory.SubTrajectory[0].StartPosition.ToVector2XZ());
                }
                else
                {
                    int subTrajStartIndex = trajectory.GetSubTrajectoryIndex(SimulationManager.Instance.CurrentPlayTime);
                    return GetFieldersForWedgeWithPoint(trajectory.SubTrajectory[subTrajStartIndex].StartPosition.ToVector2XZ());
                }
            }


        }

        /// <summary>
        /// Collects fielders from every wedge that contains the point, in wedge order and then
        /// position order, skipping duplicates when wedges overlap; no matching wedge gives an
        /// empty list.
        /// </summary>
        static List<Fielder> GetFieldersForWedgeWithPoint(Vector2 point)
        {
            List<Wedge> wedges = ManagerSingleton<BallGameModel>.Instance.WedgeEditorContext.Wedges;
            List<Fielder> fielders = new List<Fielder>(9);
            Wedge currentWedge = null;
            Fielder tempFielder = null;
            for (int wedgeCount = 0; wedgeCount < wedges.Count; ++wedgeCount)
            {
                currentWedge = wedges[wedgeCount];
                if (currentWedge.InBetween(point))
                    for (int posCount = 0; posCount < currentWedge.Positions.Count; ++posCount)
                    {
                        tempFielder = ManagerSingleton<BallGameModel>.Instance.GetFielder(currentWedge.Positions[posCount]);
                        // Contains compares by equality, so a fielder listed in two matching
                        // wedges is added once.
                        if (!fielders.Contains(tempFielder))
                            fielders.Add(tempFielder);
                    }
            }

            return fielders;
        }

        /// <summary>
        /// Maps the name to a controller type and reuses the enum overload, so an unmatched type
        /// yields null in the same way.
        /// </summary>
        public AnimationData GetDataForController(string controllerName)
        {
            eDefensiveAnimationControllers controllerType = ControllerConversionUtil.GetMapping(controllerName);
            return GetDataForController(controllerType);
        }

        /// <summary>
        /// A base counts as covered when its entry holds a fielder; a base missing from the map
        /// throws KeyNotFoundException.
        /// </summary>
        public bool IsBaseCovered(eBaseType theBase)
        {
            return GetCoveredBases()[theBase] != null;
        }

        public Fielder GetFielderCoveringBase(eBaseType theBase)
        {
            return GetCoveredBases()[theBase];
        }

        /// <summary>
        /// Overwrites any previous fielder for the base, then notifies listeners.
        /// </summary>
        public void CoverBase(eBaseType theBase, Fielder fielder)
        {
            GetCoveredBases()[theBase] = fielder;
            OnBaseCovered(theBase, fielder);
        }

        /// <summary>
        /// Wraps the dictionary in a SharedBaseFielderMap and stores it under the CoveredBases
        /// name, so behavior trees can read it as a global variable.
        /// </summary>
        void SetCoveredBases(Dictionary<eBaseType, Fielder> value)
        {
            var sharedMap = new SharedBaseFielderMap();
            sharedMap.SetValue(value);
            GlobalVariables.Instance.SetVariable(GlobalVar.CoveredBases.ToString(), sharedMap);
        }

        /// <summary>
        /// Same pattern as CoverBase, but writes the assignment map and raises OnBaseCoverAssigned.
        /// </summary>
        public void AssignCoverBase(eBaseType theBase, Fielder fielder)
        {
            GetBaseCoverAssignment()[theBase] = fielder;
            OnBaseCoverAssigned(theBase, fielder);
        }

        /// <summary>
        /// The cast assumes Init stored a SharedBaseFielderMap under this name.
        /// </summary>
        Dictionary<eBaseType, Fielder> GetCoveredBases()
        {
            var sharedMap = (SharedBaseFielderMap)GlobalVariables.Instance.GetVariable(GlobalVar.CoveredBases.ToString());
            return sharedMap.Value;
        }

        void SetBaseCoverAssignment(Dictionary<eBaseType, Fielder> value)
        {
            var sharedMap = new SharedBaseFielderMap();
            sharedMap.SetValue(value);
            GlobalVariables.Instance.SetVariable(GlobalVar.AssignedBaseCover.ToString(), sharedMap);
        }

        Dictionary<eBaseType, Fielder> GetBaseCoverAssignment()
        {
            var sharedMap = (SharedBaseFielderMap)GlobalVariables.Instance.GetVariable(GlobalVar.AssignedBaseCover.ToString());
            return sharedMap.Value;
        }

        #endregion PRIVATE
    }
}
