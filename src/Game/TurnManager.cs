/*
 * Drives a hard-turn animation for an agent through three phases kept in two flags. A turn is
 * triggered once the animation is requested, playing once the animator reports the hard-turn tag,
 * and cleared when that tag stops. UpdateTurns is called every update and returns true while a
 * turn is triggered or playing. Root motion is switched on for the playing phase and off at its
 * end. Reset clears both flags and the override.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class TurnManager
    {
        private class TurnAnimData
        {
            public string Name;
            public float MinTurnAngle;
            public float MaxTurnAngle;
            public float ActualTurnAngle;
            public float MinIncomingSpeed;
            public float MaxIncomingSpeed;
            public bool CanBeCanceled;
        }

        /// <summary>
        /// Two angle ranges, positive and negative 140 to 180, each split by incoming speed at 0.1.
        /// A speed of exactly 0.1 matches the Run row first, and speeds above 100 match no row.
        /// </summary>
        private static TurnAnimData[] TurnAnims = { 
            new TurnAnimData {  Name = "Turn180_Run", MinTurnAngle= 140.0f, MaxTurnAngle= 180.0f, ActualTurnAngle= 180.0f, MinIncomingSpeed = 0.1f, MaxIncomingSpeed= 100.0f, CanBeCanceled = false },
            new TurnAnimData {  Name = "Turn180_Stand", MinTurnAngle= 140.0f, MaxTurnAngle= 180.0f, ActualTurnAngle= 180.0f, MinIncomingSpeed = 0.0f, MaxIncomingSpeed= 0.1f, CanBeCanceled = false },
            new TurnAnimData {  Name = "Turn180_Run", MinTurnAngle= -180.0f, MaxTurnAngle= -140.0f, ActualTurnAngle= 180.0f, MinIncomingSpeed = 0.1f, MaxIncomingSpeed= 100.0f, CanBeCanceled = false },
            new TurnAnimData {  Name = "Turn180_Stand", MinTurnAngle= -180.0f, MaxTurnAngle= -140.0f, ActualTurnAngle= 180.0f, MinIncomingSpeed = 0.0f, MaxIncomingSpeed= 0.1f, CanBeCanceled = false }
        };

        private RBIAgent _agent;

        private bool _turnTriggered = false;
        private bool _turnPlaying = false;
        public bool OverrideDisableTurns { get; set; }

        private const float SkipTurnCheckAngleThreshold = 999.0f;

        public TurnManager(MovementManager movementManager)
        {
            OverrideDisableTurns = false;
        }

        public void Reset()
        {
            _turnTriggered = false;
            _turnPlaying = false;
            OverrideDisableTurns = false;
        }

        private bool FindTurn(float angleInDegrees, float normalizedSpeed, out TurnAnimData turnAnimData)
        {
            turnAnimData = null;
            for (int i = 0; i < TurnAnims.Length; i++)
            {
                if (angleInDegrees >= TurnAnims[i].MinTurnAngle && angleInDegrees <= TurnAnims[i].MaxTurnAngle &&
                    normalizedSpeed >= TurnAnims[i].MinIncomingSpeed && normalizedSpeed <= TurnAnims[i].MaxIncomingSpeed)
                {
                    turnAnimData = TurnAnims[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only magnitudes of at least 999 degrees count, so an angle such as 170 returns false and
        /// UpdateTurns stops before FindTurn.
        /// </summary>
        public bool HardTurnNeeded(float turnAngle)
        {
            if (Mathf.Abs(turnAngle) < SkipTurnCheckAngleThreshold)
            {
                return false;
            }
            return true;
        }

        public float GetTimeToTurn(Vector2 direction)
        {
            return 0.0f;
        }

        public bool UpdateTurns(RBIAgent agent, float turnAngle, float deltaTime)
        {
            _agent = agent;
            // With OverrideDisableTurns set, no phase advances and false is returned, leaving the
            // flags as they were.
            if (OverrideDisableTurns)
            {
                return false;
            }
            
            // The angle is examined only while no turn is triggered; once triggered, later angles
            // are ignored until the turn ends.
            if (!_turnTriggered)
            {
                if (turnAngle == 0.0f)
                {
                    return false;
                }

                if(!HardTurnNeeded(turnAngle))
                {
                    return false;
                }
                
                TurnAnimData turnData;
                bool canTurn = FindTurn(turnAngle, _agent.MovingSpeed, out turnData);
                if (canTurn)
                {
                    _turnTriggered = true;
                    _agent.PlayAnim(DefAnimHelper.AnimType.HardTurn);
                    // Every row has ActualTurnAngle 180, so the animator receives the magnitude;
                    // for example -160 is sent as 160.
                    if (turnData.ActualTurnAngle == 180.0f)
                    {
                        _agent.Mecanim.SetFloat(DefAnimHelper.TurnAngleHash, Mathf.Abs(turnAngle));
                    }
                    else
                    {
                        _agent.Mecanim.SetFloat(DefAnimHelper.TurnAngleHash, turnAngle);
                    }
                }
            }
            else if (_turnTriggered && !_turnPlaying)
            {
                // Waits for the animator to actually enter a state tagged as a hard turn before
                // enabling root motion.
                if (_agent.IsAnimPlaying(DefAnimHelper.HardTurnTagHash))
                {
                    _turnPlaying = true;
                    _agent.Mecanim.applyRootMotion = true; 
                }
                
                if(!_turnTriggered && !_turnPlaying && turnAngle > 0.0f)
                {
                    Debug.LogError("Anim is not playing and turn is incomplete (issue 1749 still exist)");
                }
            }
            else if (_turnPlaying)
            {
                // Once the tagged state stops playing, the turn ends and a new one can be
                // triggered on the next call.
                if (!_agent.IsAnimPlaying(DefAnimHelper.HardTurnTagHash))  
                {
                    _turnTriggered = false;
                    _turnPlaying = false;
                    _agent.Mecanim.applyRootMotion = false; 
                }
            }

            return (_turnTriggered || _turnPlaying);
        }
    }
}
