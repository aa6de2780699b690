/*
 * Abstract base for pitcher controllers: holds the pitcher fielder and its field position, exposes
 * the shared baseball, and requires subclasses to create pitch data while Execute and
 * ResetControlScheme default to doing nothing.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public abstract class PitcherController : Controller
    {
        private Vector2 _pitcherPosition;

        public Vector2 PitcherPosition
        {
            get { return _pitcherPosition; }
            set { _pitcherPosition = value; }
        }

        public Fielder Pitcher { get; private set; }

        public Baseball Baseball
        {
            get { return ManagerSingleton<BallGameModel>.Instance.Baseball; }
        }

        public enum PitcherStates
        {
            Idle,
            Pitching,
            PickOff
        }

        public PitcherController(Fielder pitcher)
        {
            Pitcher = pitcher;
            // Taken once from the model's default pitcher position with Y dropped; later moves go
            // through the setter.
            PitcherPosition = ManagerSingleton<BallGameModel>.Instance.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position.ToVector2XZ();
        }

        protected abstract PitchData CreatePitchData();

        public virtual void Execute(float deltaTime)
        {
        }

        public virtual void ResetControlScheme()
        {
        }
    }
}
