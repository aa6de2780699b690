using System.ComponentModel;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Turns the baseball mesh so its spin matches its flight, rolling, bounces and fence hits. The
    /// stored state takes its starting values only from Reset, because the DefaultValue attributes
    /// do not initialise anything.
    /// </summary>
    public class BallSpinner
    {
        // Original state that we try to return to while idle
        public void Reset()
        {
            // A random orientation keeps each new ball from looking identical to the last.
            Baseball.Mesh.transform.rotation = Random.rotation;
            SpinAxis = null;
            LastFenceEventChecked = -1;
            // Negative infinity lets the first ballistic segment after the first bounce count as a
            // new bounce.
            LastCollisionTime = float.NegativeInfinity;
        }

        /// <summary>
        /// The order matters. The velocity is read first because the fence and bounce checks use
        /// it, and UpdateSpinAxis runs last so that a rolling ball overrides any axis those checks
        /// set.
        /// </summary>
        public void Execute(float time)
        {
            // Early out (nothing to do)
            if (Baseball.Trajectory == null || Baseball.Trajectory.HasStopped(time))
            {
                return;
            }

            // Calculate the relative velocity to spin proportionally
            Velocity = Baseball.Trajectory.GetTangentialVelocity(time);

            // Process the fence events
            FenceCheck(time);

            // Determine if the baseball is about to go through a bounce (updates the spin axis)
            BounceCheck(time);

            // Update the spin axis while rolling, or set one if there is none yet
            UpdateSpinAxis(time);

            // Rotate the baseball about its spin-axis
            float factor = Baseball.Trajectory.IsRolling(time) ? (Velocity.magnitude * Time.deltaTime / Baseball.Constants.Circumference) : (Baseball.Constants.NormalSpinFactor * Time.deltaTime);

            // SpinAxis always has a value here, because UpdateSpinAxis fills it when it is null.
            Baseball.Mesh.transform.RotateAround(Baseball.Mesh.transform.position, SpinAxis.Value, factor);
        }

        /// <summary>
        /// Rolling uses the right side of the horizontal velocity, while the first free-flight axis
        /// uses the left side, so the two give opposite spin directions.
        /// </summary>
        void UpdateSpinAxis(float time)
        {
            // While rolling our axis always follows the horizontal plane
            if (Baseball.Trajectory.IsRolling(time))
            {
                SpinAxis = (Velocity.ToVector2XZ().Right()).ToVector3XZ();
            }

            // Until we have a value, roll axis based on the current velocity direction
            if (!SpinAxis.HasValue)
            {
                SpinAxis = (Velocity.ToVector2XZ().Left()).ToVector3XZ();
            }
        }
            
        void OnFenceCollision(FenceEvent fenceEvent)
        {
            // Spin axis is perpendicular to the fence normal and the velocity
            Vector3 spin = Vector3.Cross(fenceEvent.Normal, Velocity);
            SpinAxis = spin;

            // Track we are bouncing off a fence
            LastCollisionTime = fenceEvent.Time;

            // Track the fence check
            LastFenceEventChecked++;
        }

        /// <summary>
        /// Handles at most one pending fence event per frame, in index order, once the time reaches
        /// that event.
        /// </summary>
        void FenceCheck(float time)
        {
            // check if there is a fence event pending
            FenceEvent fenceEvent = Baseball.Trajectory.GetFenceEvent(LastFenceEventChecked + 1);

            // If there is a fence event process it
            if (fenceEvent != null && time >= fenceEvent.Time)
            {
                // if ball bounced off fence then set the spin axis
                if (fenceEvent.Collide)
                {
                    OnFenceCollision(fenceEvent);
                }
                else
                {
                    // Track the fence check
                    LastFenceEventChecked++;
                }
            }
        }

        /// <summary>
        /// Acts only on a new ballistic segment that starts after the first bounce and after the
        /// last fence collision, so a fence bounce keeps its own axis.
        /// </summary>
        void BounceCheck(float time)
        {
            if (!Baseball.Trajectory.IsBallistic(time))
            {
                return;
            }

            BaseballSubTrajectory subTrajectory = Baseball.Trajectory.GetSubTrajectory(time);

            // if this is a new bounce set the spin axis
            if (LastCollisionTime < subTrajectory.StartTime && Baseball.Trajectory.FirstBounceTime <= subTrajectory.StartTime)
            {
                SpinAxis = Velocity.ToVector2XZ().Right().ToVector3XZ();
            }

        }

        #region Pitching
        /// <summary>
        /// The slow-ball type uses SlowSpinFactor and every other pitch uses NormalSpinFactor; both
        /// are scaled by the frame time.
        /// </summary>
        public void ExecutePitch()
        {
            // Calculate a factor to spin proportionally to the number of turns per second
            float factor = (Baseball.PitchData.Type == PitchSpeedType.Slow) ? Baseball.Constants.SlowSpinFactor * Time.deltaTime : Baseball.Constants.NormalSpinFactor * Time.deltaTime;

            // if spin axis has never been set, roll from left (as viewed from the mound)
            if (!SpinAxis.HasValue)
            {
                // The axis is set only once and then kept, so later pitches reuse it until Reset
                // clears it.
                SpinAxis = (BallGameModel.Instance.BatterBoxes.Forward.ToVector2XZ().Right()).ToVector3XZ();
            }

            // Debug spin axes
            Debug.DrawLine(Baseball.Mesh.transform.position - SpinAxis.Value, Baseball.Mesh.transform.position + SpinAxis.Value, Color.black);

            Baseball.Mesh.transform.RotateAround(Baseball.Mesh.transform.position, SpinAxis.Value, factor);
        }
        #endregion

        #region Properties
        ///<summary>The Baseball this spinner is applied to</summary>
        Baseball Baseball { get { return BallGameModel.Instance.Baseball; } }

        ///<summary>The axis the baseball spins around</summary>
        [DefaultValue(null)]
        Vector3? SpinAxis { get; set; }

        [DefaultValue(-1)]
        int LastFenceEventChecked { get; set; }

        [DefaultValue(float.NegativeInfinity)]
        float LastCollisionTime { get; set; }

        Vector3 Velocity { get; set; }

        #endregion

    }
}
