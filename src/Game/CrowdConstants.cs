using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Mood constants applied to spectator entries.
    /// </summary>
    [Serializable]
    public class MoodConstants
    {
        /// <summary>
        /// Each event carries separate home and away distributions so the two crowds can react
        /// differently.
        /// </summary>
        [SerializeField]
        private MoodEvent _moodEvent;
        [SerializeField]
        private SpectatorMoodDistribution _homeEventDistribution;
        [SerializeField]
        private SpectatorMoodDistribution _awayEventDistribution;

        public MoodEvent MoodEvent { get { return _moodEvent; } }
        public SpectatorMoodDistribution HomeEventDistribution { get { return _homeEventDistribution; } }
        public SpectatorMoodDistribution AwayEventDistribution { get { return _awayEventDistribution; } }
    }

    /// <summary>
    /// Manages the distribution of types of spectator reactions for a given spectator-mood event.
    /// </summary>
    [Serializable]
    public class SpectatorMoodDistribution
    {
        /// <summary>
        /// These are relative cheer amounts; nothing here makes them sum to one.
        /// </summary>
        [SerializeField]
        private float _sittingCheer;
        [SerializeField]
        private float _standingCheer;

        public float SittingCheer { get { return _sittingCheer; } }
        public float StandingCheer { get { return _standingCheer; } }
    }

    /// <summary>
    /// Class that contains crowd constants.
    /// </summary>
    public class CrowdConstants : ScriptableObject
    {
        #region Variables

        /// <summary>
        /// Crowd elements scaling as Vector3.
        /// </summary>
        [SerializeField]
        private Vector3 _scale;
        
        /// <summary>
        /// If true, crowd avatars will cast shadows.
        /// </summary>
        [SerializeField]
        private bool _castShadows;

        /// <summary>
        /// If true, crowd avatars will receive shadows.
        /// </summary>
        [SerializeField]
        private bool _receiveShadows;

        /// <summary>
        /// Example: 0.035 leaves about 3.5 seats empty per hundred.
        /// </summary>
        [SerializeField]
        private float _emptySeatProbability = 0.035f;

        /// <summary>
        /// Weight used for the probability for spectators to have a local team color.
        /// </summary>
        [SerializeField]
        private float _localColorWeight = 5f;

        /// <summary>
        /// Weight used for the probability for spectators to have a color that isn't a local team color.
        /// </summary>
        [SerializeField]
        private float _otherColorWeight = 1f;
        
        /// <summary>
        /// The number of materials per block on which we base the color.
        /// </summary>
        [SerializeField]
        private int _materialDivision = 8;
        
        /// <summary>
        /// The index of the material where the local team colors start.
        /// </summary>
        [SerializeField]
        private int _localColorStartIndex = 6;

        /// <summary>
        /// The maximum amount of visible crowd members that are not using batching.
        /// This is a toggle that allows us to increase or decrease crowd quality on certain devices.
        /// </summary>
        [SerializeField]
        private int _maxVisibleCrowdMemberCount;

        /// <summary>
        /// The maximum amount of delay applied to a spectator's animation. This is used to prevent them from
        /// all animating at the same time.
        /// </summary>
        [SerializeField]
        private float _maxDelay = 0.5f;

        /// <summary>
        /// Constant representing the mood constants.
        /// </summary>
        [SerializeField]
        private List<MoodConstants> _moodConstants;

        #endregion

        #region Properties

        public Vector3 Scale { get { return _scale; } }
        public float EmptySeatProbability { get { return _emptySeatProbability; } }
        public float LocalColorWeight { get { return _localColorWeight; } }
        public float OtherColorWeight { get { return _otherColorWeight; } }
        public int MaterialDivision { get { return _materialDivision; } }
        public int LocalColorStartIndex { get { return _localColorStartIndex; } }
        public int MaxVisibleCrowdMemberCount { get { return _maxVisibleCrowdMemberCount; } }
        public bool CastShadows { get { return _castShadows; } }
        public bool ReceiveShadows { get { return _receiveShadows; } }

        /// <summary>
        /// Generates a random delay for the spectator animation.
        /// </summary>
        /// <returns></returns>
        public float GetRandomDelay()
        {
            // Uniform delay between 0 and the maximum, assuming NextFloat returns values in 0 to
            // 1. It uses the simulation's shared generator, so calls advance its sequence.
            return _maxDelay * ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat();
        }

        public List<MoodConstants> MoodConstants { get { return _moodConstants; } }
        #endregion
    }
}
