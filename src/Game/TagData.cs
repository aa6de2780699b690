/*
 * Data for one tag play: whether it is a sliding, absorb or base tag, which way to face, how fast
 * to move, the runner being tagged, and the animation's event time and Id.
 */
using UnityEngine;

namespace Game
{
    public class TagData
    {
        public TagData()
        {

        }

		/// <summary>
		/// EventTime and Id are copied from the animation data when the object is created, so later
		/// changes to that data do not reach it.
		/// </summary>
		public TagData(bool isSlidingTag, bool isAbsortTag, bool isBaseTag, Vector2 faceTarget, eCatchRunSpeed moveSpeed, Runner runner, AnimationData.Data tagAnimData)
		{
			IsSlidingTag = isSlidingTag;
			IsAbsorbTag = isAbsortTag;
			FaceTarget = faceTarget;
			Runner = runner;
			MoveSpeed = moveSpeed;
			EventTime = tagAnimData.EventTime;
			IsBaseTag = isBaseTag;
			Id = tagAnimData.Id;
		}

		public bool IsSlidingTag { get; private set; }
		public bool IsAbsorbTag { get; private set; }
		public bool IsBaseTag { get; private set; }
        public Runner Runner { get; private set; }
		public Vector2 FaceTarget { get; private set; }
		public eCatchRunSpeed MoveSpeed { get; private set; }
		/// <summary>
		/// Unlike the other members, this is a public field and can be changed after construction.
		/// </summary>
		public float EventTime; 
		public string Id { get; private set; }
    }
}
