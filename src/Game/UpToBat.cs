/*
 * Keeps a batter inside the batter's box. The constructor marks the runner as batting. Each tick,
 * user or AI alike, adds the batter controller's displacement to the transform position. The
 * result is then clamped to a box around the position chosen by handedness.
 */
using Game;
using GameFramework;
using UnityEngine;

namespace Game
{
	public class UpToBat : RunnerAction 
    {
        #region Construction

        public UpToBat(Runner runner, eDefensePosition playLocation, RunnerController runnerController)
            : base(runner, playLocation, runnerController)
        {
            this.Runner.IsBatting = true;
        }

        #endregion

        #region Public Interface

        public override eActionType ActionType
        {
            get { return eActionType.UpToBat; }
        }

        #endregion

        #region RunnerAction overrides

        protected override void ExecuteAI_Impl(float deltaTime)
        {
            Move();
        }

        protected override void ExecuteUser_Impl(float deltaTime)
        {
            Move();
        }

        #endregion

        #region Private/Protected Methods

        private void Move()
        {
            Vector3 pos = this.Runner.transform.position;
            Vector3 pos2 = pos + this.Runner.BatterController.Displacement;

            Vector3 pos3 = LimitPostionToBoxes(pos2);


            this.Runner.transform.position = pos3;
        }

        /// <summary>
        /// Right-handed batters are measured from LeftBoxPosition and others from RightBoxPosition.
        /// The offset from there is projected onto Forward and Right, and each part is clamped
        /// separately. Only those two projections survive, so any other part of the offset is
        /// dropped.
        /// </summary>
        private Vector3 LimitPostionToBoxes(Vector3 expectedPosition)
        {
            BatterBoxes boxes = ManagerSingleton<BallGameModel>.Instance.BatterBoxes;
            Vector3 startPos = this.Runner.BattingRighHanded ? boxes.LeftBoxPosition : boxes.RightBoxPosition;
            Vector3 displ = expectedPosition - startPos;
            Vector3 forwardComponent = Vector3.Project(displ, boxes.Forward);
            Vector3 rightComponent = Vector3.Project(displ, boxes.Right);


            // The clamps are ±kExtents.y along Forward and ±kExtents.x along Right. With an extent
            // of 0.5, a forward part of length 0.8 is scaled to 0.5 and keeps its direction.
            Vector3 limitedDispl = startPos + Limit(forwardComponent, boxes.kExtents.y) + Limit(rightComponent, boxes.kExtents.x);
            return limitedDispl;
        }

        /// <summary>
        /// Returns the vector unchanged when it is shorter than magnitude. Otherwise it rescales
        /// the vector to exactly that length in the same direction, comparing squared lengths to
        /// skip a square root.
        /// </summary>
        private static Vector3 Limit(Vector3 vector, float magnitude) 
		{
            if (vector.sqrMagnitude < magnitude * magnitude)
                return vector;

            return (vector / vector.magnitude) * magnitude;
		}
        #endregion

	}
}
