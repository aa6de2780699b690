/*
 * Records one predicted tag: when it lands, its kind and height, which runner it targets, and
 * where the runner and fielder are. StartTime subtracts the pre-tag animation length from Time.
 * ForceFullAnimation sets Time so that StartTime falls 0.001 before the given start, so the whole
 * animation fits.
 */
using UnityEngine;
using System;
using GameFramework;

namespace Game
{
	/// <summary>
	/// Tag info.
	/// </summary>
	public class TagInfo {
		public float Time { get; private set; }
		public eTagHeight Height { get; private set; }
		public eTagType Type { get; private set; }
		public Runner Target { get; private set; }
		
		public Vector2 TagPosition { get; private set; }
		public Vector2 FielderPosition { get; private set; }	// Has to be the TagPosition THEN [discounting] the - the tag radius is applied...
		
		public float StartTime { 
			get  { 
				// A default instance has type None and therefore an infinite start time.
				return (Type != eTagType.None) ? Time - DefAnimHelper.GetPreTagAnimationTime(Type, Height) : 
					   float.PositiveInfinity; 
			} 
		}
		
		public TagInfo() {
			Reset ();
		}
		
		public TagInfo(float time, eTagType type, Runner target, Vector2 tagPosition, Vector2 fielderPosition)
		{
			Time 			= time;
			Type 			= type;
			Target 			= target;
			TagPosition 	= tagPosition;
			FielderPosition = fielderPosition;

			// Height depends on whether the runner is sliding when the tag is built; target must
			// not be null.
			Height = (target.IsSliding) ? eTagHeight.Low : eTagHeight.Medium;
		}
		
		private void Reset () {
			Time 			= float.PositiveInfinity;
			Height 			= eTagHeight.None;
			Type 			= eTagType.None;

			Target 			= null;
			TagPosition 	= Vector2.zero;
			FielderPosition = Vector2.zero;
		}
		
		public void ForceFullAnimation (float startTime)
		{
			Time = startTime + DefAnimHelper.GetPreTagAnimationTime(Type, Height) - 0.001f;
		}
	}
}
