/*
 * Holds tuning data for field wedges, such as first-bounce distance, minimum wedge angle, wedge
 * list and colors, plus static geometry helpers for rotating editor directions into field space,
 * measuring full-circle angles and crossing a trajectory with the first-bounce circle.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

namespace Game
{
	public class WedgeEditorContext : ScriptableObject
	{
		[SerializeField]
		private bool _debugFieldWedges;
		[SerializeField]
		private float _firstBounceDistance;
		[SerializeField]
		private float _minWedgeAngle;
		[SerializeField]
		private int _maxNumOfWedges;
		[SerializeField]
		private List<Wedge> _wedges;
		[SerializeField]
		private Color[] _colors;

		#region properties 
		public bool DebugFieldWedges 
		{
			get { return _debugFieldWedges; }
			set { _debugFieldWedges = value; }
		}
		
		public float FirstBounceDistance 
		{
			get { return _firstBounceDistance; }
			set { _firstBounceDistance = value; }
		}
		
		public float MinWedgeAngle 
		{
			get { return _minWedgeAngle; }
			set { _minWedgeAngle = value;}
		}
		
		public float MaxNumOfWedges 
		{
			get { return _maxNumOfWedges; }
		}
		
		public List<Wedge> Wedges
		{
			get { return _wedges; }
			set { _wedges = value; }
		}
		
		public Color[] Colors 
		{
			get {return _colors; }
		}
		#endregion
		
		#region static methods
		/// <summary>
		/// Rotates 135 degrees counterclockwise; for example (1, 0) becomes about (-0.707, 0.707).
		/// </summary>
		public static Vector2 EditorToFieldVectorConversion(Vector2 direction)
		{
			float angleInRadians = 135.0f * Mathf.Deg2Rad;
			float cos = Mathf.Cos(angleInRadians);
			float sin = Mathf.Sin(angleInRadians);		
			
			float x = direction.x;
			float y = direction.y;
			direction.x =  cos * x - sin * y;
			direction.y = sin * x + cos* y;			
			
			return direction;
		}
		
		/// <summary>
		/// Vector2.Angle gives only 0 to 180; a negative cross-product z means to lies clockwise
		/// from from, so the angle is mirrored to give 0 to 360 counterclockwise. Example: (1, 0)
		/// to (0, -1) gives 90, z is -1, result 270.
		/// </summary>
		public static float GetProperAngle(Vector2 from, Vector2 to)
		{
			float angle = Vector2.Angle(from, to);
			if(Vector3.Cross(from, to).z < 0.0) {
				angle = 360 - angle;
			}
			return angle;
		}
		
		/// <summary>
		/// Solves a t² + b t + c = 0 for P = firstBouncePoint + t(endPoint - firstBouncePoint)
		/// against an origin-centred circle whose radius comes from the BallGameModel singleton's
		/// WedgeEditorContext; with no real root it returns Vector2.zero.
		/// </summary>
		public static Vector2 GetTrajBounceDistanceIntersection(Vector2 firstBouncePoint, Vector2 endPoint)
		{
			float r =  ManagerSingleton<BallGameModel>.Instance.WedgeEditorContext.FirstBounceDistance;
			Vector2 center = new Vector2(0.0f, 0.0f);          
			Vector2 result = Vector2.zero;
			float dx = endPoint.x - firstBouncePoint.x;
			float dy = endPoint.y - firstBouncePoint.y;
			float a = dx * dx + dy * dy;
			float b = 2 * (dx * (firstBouncePoint.x - center.x) + dy * (firstBouncePoint.y - center.y));
			float c = (firstBouncePoint.x - center.x) * (firstBouncePoint.x - center.x) + 
						(firstBouncePoint.y - center.y) * (firstBouncePoint.y - center.y) - r*r;

			float t = 0.0f;
			float determinate = b * b - 4 * a * c;
			//if the determinate is zero we have a tangent so 1 solution for ray & circle intersection
			if(determinate == 0) 
			{
				t = -b / (2 * a);

				Vector2 p = new Vector2(firstBouncePoint.x + t*dx, firstBouncePoint.y + t*dy);
				result = p;
			}
			else if(determinate > 0)
			{
				t = (-b + Mathf.Sqrt(determinate)) / (2 * a);
				Vector2 pOne = new Vector2(firstBouncePoint.x + t*dx, firstBouncePoint.y + t*dy);
				
				t = (-b - Mathf.Sqrt(determinate)) / (2 * a);
				Vector2 pTwo = new Vector2(firstBouncePoint.x + t*dx, firstBouncePoint.y + t*dy);
				
				float distanceOne = (pOne - endPoint).sqrMagnitude;
				float distanceTwo = (pTwo - endPoint).sqrMagnitude;
				
				// t is not limited to 0..1, so the crossing nearer endPoint is kept. Example:
				// (0,0) to (10,0) with radius 5 gives (5,0) and (-5,0); (5,0) wins.
				result = distanceOne < distanceTwo ? pOne : pTwo;
			}

			return result;
		}
		#endregion
	}
}
