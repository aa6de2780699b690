/*
 * Mutable holder for one swing: a swinging flag, the bat segment's two 2D endpoints, and the swing
 * time.
 */
using GameFramework;
using UnityEngine;


namespace Game
{
	public class SwingInfo
	{
		public bool IsSwinging;
		public Vector2 CurrentBatSegBegin;
		public Vector2 CurrentBatSegEnd;
		public float SwingTime;

		public SwingInfo()
		{
			IsSwinging = false;
			CurrentBatSegBegin = new Vector2();
			CurrentBatSegEnd = new Vector2();
		}
	}

}
