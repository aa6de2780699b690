/*
 * Gives the camera the ball's current position as a target, read from the ball each time Position
 * is accessed. Destroy drops the ball reference, which turns Valid false.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Follows the ball.
	/// </summary>
	public class BallCameraTarget : ICameraTarget
	{
		private Baseball _ball;

		public BallCameraTarget(Baseball ball)
		{
			_ball = ball;
		}

		public Vector3 Position
		{
			get { return _ball.GetPosition(); }
		}

		public bool Valid
		{
			get { return _ball != null; }
		}

		public void Destroy()
		{
			_ball = null;
		}
	}
}
