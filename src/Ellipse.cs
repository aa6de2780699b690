/*
 * Models an ellipse lying in the plane of two world-space axis vectors around a center.
 * SetEllipseValues places the foci on the X axis and caches eccentricity and semi-minor axis,
 * which every query then reads. Points are handled in a 2D local frame measured in lengths of the
 * axis vectors: TransformToLocalSpace enters it, the angle and snapping methods work inside it,
 * and TransformToWorldSpace leaves it. All angles are in degrees.
 */
using UnityEngine;

public class Ellipse {
	public Ellipse(Vector3 av3_center, Vector3 av3_XAxis, Vector3 av3_YAxis, float af_FocalToCenterDistance, float af_SemiMajorAxis) {
		this.SetEllipseValues(av3_center, av3_XAxis, av3_YAxis, af_FocalToCenterDistance, af_SemiMajorAxis);
	}


	public float GetSemiMajorAxis() 
		{ return this.mf_SemiMajorAxis; }

	public float GetSemiMinorAxis() 
		{ return this.mf_SemiMinorAxis; }

	public float GetEccentricity() 
		{ return this.mf_Eccentricity; }

	public Vector3 GetFocalPointOne() 
		{ return this.mv3_FocalPoint1; }

	public Vector3 GetFocalPointTwo() 
		{ return this.mv3_FocalPoint2; }

	public void SetEllipseValues(Vector3 av3_center, Vector3 av3_XAxis, Vector3 av3_YAxis, float af_FocalToCenterDistance, float af_SemiMajorAxis) {
		this.mv3_LocalXAxis = av3_XAxis;
		this.mv3_LocalYAxis = av3_YAxis;
		this.mv3_Center = av3_center;

		Vector3 v3_FocalDir = this.mv3_LocalXAxis.normalized;
		// The foci sit on either side of the center along the unit X direction, so
		// af_FocalToCenterDistance is a world distance.
		this.mv3_FocalPoint1 = this.mv3_Center - v3_FocalDir * af_FocalToCenterDistance;
		this.mv3_FocalPoint2 = this.mv3_Center + v3_FocalDir * af_FocalToCenterDistance;

		this.mf_SemiMajorAxis = af_SemiMajorAxis;

		// In local units the focal gap is 2c divided by the X axis length, so with a unit X axis e
		// = c / a: for c = 3 and a = 5, e = 0.6 and the next line gives b = 5 * sqrt(1 - 0.36) =
		// 4.
		this.mf_Eccentricity = (Vector2.Distance(this.TransformToLocalSpace(this.mv3_FocalPoint1), this.TransformToLocalSpace(this.mv3_FocalPoint2)) / (2.0f * this.mf_SemiMajorAxis));
		this.mf_SemiMinorAxis = this.mf_SemiMajorAxis * Mathf.Sqrt(1.0f - Mathf.Pow(this.mf_Eccentricity, 2.0f));
	}


	/// <summary>
	/// Points on the boundary count as inside; with a = 5 and b = 4 the local point (5, 0) sums to
	/// exactly 1.
	/// </summary>
	public bool IsPointInside(Vector2 av2_LocalPoint) 
		{ return (Mathf.Pow(av2_LocalPoint.x / this.mf_SemiMajorAxis, 2) + Mathf.Pow(av2_LocalPoint.y / this.mf_SemiMinorAxis, 2) <= 1.0f); }


	public Vector2 TransformToLocalSpace(Vector3 av3_WorldPoint) {
		Vector3 v3_DiffFromCenter = av3_WorldPoint - this.mv3_Center;
		// Each component is a separate projection onto one axis, so this undoes
		// TransformToWorldSpace only when the axes are perpendicular, and any offset out of their
		// plane is dropped.
		Vector3 v3_xComponent = Vector3.Project(v3_DiffFromCenter, this.mv3_LocalXAxis);
		Vector3 v3_yComponent = Vector3.Project(v3_DiffFromCenter, this.mv3_LocalYAxis);
		
		Vector2 v2_LocalPoint;
		v2_LocalPoint.x = v3_xComponent.magnitude / this.mv3_LocalXAxis.magnitude;
		if (Vector3.Dot(v3_xComponent, this.mv3_LocalXAxis) < 0) v2_LocalPoint.x = -v2_LocalPoint.x;
		v2_LocalPoint.y = v3_yComponent.magnitude / this.mv3_LocalYAxis.magnitude;
		if (Vector3.Dot(v3_yComponent, this.mv3_LocalYAxis) < 0) v2_LocalPoint.y = -v2_LocalPoint.y;
		
		return v2_LocalPoint;
	}


	public Vector3 TransformToWorldSpace(Vector2 av2_LocalPoint) 
		{ return this.mv3_Center + av2_LocalPoint.x * this.mv3_LocalXAxis + av2_LocalPoint.y * this.mv3_LocalYAxis; }


	public Vector2 GetPointAtAngleFromCenter(float af_Angle) {
		// Polar form of the ellipse about its center: at 90 degrees with a = 5 and b = 4 this
		// gives 5 * 4 / 5 = 4, the point (0, 4).
		float f = (this.mf_SemiMajorAxis * this.mf_SemiMinorAxis) / Mathf.Sqrt(Mathf.Pow(this.mf_SemiMinorAxis * Mathf.Cos(Mathf.Deg2Rad * af_Angle), 2) + Mathf.Pow(this.mf_SemiMajorAxis * Mathf.Sin(Mathf.Deg2Rad * af_Angle), 2)); 
		Vector2 v2_Normal = VectorTools.Rotate(Vector2.right, af_Angle);
		return v2_Normal * f;
	}

	public Vector2 GetPointAtAngleFromFocalOne(float af_Angle) 
		{ return this.GetPointatAngleFromFocalPoint(this.TransformToLocalSpace(this.mv3_FocalPoint1), af_Angle); }

	public Vector2 GetPointAtAngleFromFocalTwo(float af_Angle) 
		{ return this.GetPointatAngleFromFocalPoint(this.TransformToLocalSpace(this.mv3_FocalPoint2), af_Angle); }
	
	private Vector2 GetPointatAngleFromFocalPoint(Vector2 av2_FocalPoint, float af_Angle) {
		Vector2 v2_Normal = VectorTools.Rotate(Vector2.right, af_Angle);
		
		// The eccentricity term takes the sign of the focus' side, so angle 0 from either focus
		// reaches the vertex at positive x: with a = 5, e = 0.6 and local foci at 3 and -3, f is
		// 3.2 / 1.6 = 2 and 3.2 / 0.4 = 8, both giving (5, 0).
		float a = (Vector2.Dot(av2_FocalPoint, Vector2.right) > 0) ? this.mf_Eccentricity : -this.mf_Eccentricity;
		float f = (this.mf_SemiMajorAxis * (1 - Mathf.Pow(this.mf_Eccentricity, 2))) / (1 + a * Mathf.Cos(Mathf.Deg2Rad * af_Angle));
		return av2_FocalPoint + v2_Normal * f;
	}


	public float GetAngleFromCenter(Vector2 av2_LocalPoint) 
		{ return this.GetAngleFromPoint(av2_LocalPoint, Vector2.zero); }

	public float GetAngleFromFocalOne(Vector2 av2_LocalPoint) 
		{ return this.GetAngleFromPoint(av2_LocalPoint, this.TransformToLocalSpace(this.mv3_FocalPoint1)); }

	public float GetAngleFromFocalTwo(Vector2 av2_LocalPoint) 
		{ return this.GetAngleFromPoint(av2_LocalPoint, this.TransformToLocalSpace(this.mv3_FocalPoint2)); }
	
	private float GetAngleFromPoint(Vector2 av2_LocalPoint, Vector2 av2_ReferencePoint) {
		// Vector2.Angle is unsigned, 0 to 180, so the sign comes from the point's own y; the foci
		// have local y of 0, so this matches the side of the offset.
		float a = Vector2.Angle(av2_LocalPoint - av2_ReferencePoint, Vector2.right);
		return av2_LocalPoint.y < 0 ? -a : a;
	}


	public Vector2 SnapPointToEllipse(Vector2 av2_LocalPoint) {
		// The result keeps the point's x/y ratio, so it stays on the line through the center and
		// the point. It lies on the same side of the center as the point.
		float a = 1 / Mathf.Sqrt(Mathf.Pow(av2_LocalPoint.x / this.mf_SemiMajorAxis, 2) + Mathf.Pow(av2_LocalPoint.y / this.mf_SemiMinorAxis, 2));

		// The factor scales the point so it lands on the curve: with a = 5 and b = 4, (10, 0) gets
		// 0.5 and becomes (5, 0); the center itself gives an infinite factor.
		Vector2 v2_Result;
		v2_Result.y = av2_LocalPoint.y * a;
		v2_Result.x = av2_LocalPoint.x * a;

		return v2_Result;
	}


	public void DebugDraw(uint s_Resolution, Color ao_Color) {
		for (uint i = 0; i < s_Resolution; ++i) {
			// The last segment ends at 360 degrees and closes the loop; a resolution of 0 draws
			// only the focal markers.
			Vector3 v3_LinePointA = this.TransformToWorldSpace(this.GetPointAtAngleFromCenter(((float) (i + 0)) / ((float) s_Resolution) * 360));
			Vector3 v3_LinePointB = this.TransformToWorldSpace(this.GetPointAtAngleFromCenter(((float) (i + 1)) / ((float) s_Resolution) * 360));
			Debug.DrawLine(v3_LinePointA, v3_LinePointB, ao_Color);
		}

		DebugTools.DrawMarkerAtPosition(this.GetFocalPointOne(), ao_Color);
		DebugTools.DrawMarkerAtPosition(this.GetFocalPointTwo(), ao_Color);
	}


	private Vector3 mv3_FocalPoint1;
	private Vector3 mv3_FocalPoint2;
	private Vector3 mv3_Center;

	private float mf_SemiMajorAxis; 
	private float mf_SemiMinorAxis; 
	private float mf_Eccentricity;

	private Vector3 mv3_LocalXAxis;
	private Vector3 mv3_LocalYAxis;
}
