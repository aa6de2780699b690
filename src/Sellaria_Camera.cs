/*
 * Drives the main camera's field of view, a stored offset and a set of per-axis bounds, and eases
 * them toward a camera zone's values. StartTransition snapshots the current values and the zone's
 * targets, restarts a Chrono and raises the transition flag. Each unpaused Update then calls
 * UpdateTransition, which samples the chrono and writes eased FOV, offset and X/Y bound values,
 * then feeds the chrono the frame's delta time. Once the reading reaches the zone's duration,
 * UpdateTransition snaps every value to its target and clears the flag.
 */
using UnityEngine;

/// <summary>
/// Behavior for the main camera
/// </summary>
public class Sellaria_Camera : Sellaria_GameObject
{
	[SerializeField]
	private Camera mo_Camera;
	
	/// <summary>
	/// Cached copy of the FOV, kept equal to the camera's by SetFOV; Awake replaces this default
	/// with the camera's own value.
	/// </summary>
	private float mf_FOV = 110.0f;
	/// <summary>
	/// Only stored and returned by GetOffset; nothing here applies it to the transform.
	/// </summary>
	private Vector3 mv3_Offset;
	
	/// <summary>
	/// Snapshot fields filled by StartTransition and read by UpdateTransition for the whole
	/// transition.
	/// </summary>
	private float mf_TransitionTime;
	private Chrono mo_TransitionChrono = new Chrono ();
	private bool mb_Transitionning = false;
	private float mf_StartFOV;
	private float mf_TargetFOV;
	private Vector3 mv3_StartOffset;
	private Vector3 mv3_TargetOffset;

	/// <summary>
	/// Each bound pairs a flag saying whether it is in use with its value.
	/// </summary>
	[System.Serializable]
	public class CameraBoundaries
	{
		public bool 	mb_YMinimum;		
		public float 	mf_YMinimum;

		public bool 	mb_YMaximum;
		public float 	mf_YMaximum;

		public bool 	mb_XMinimum;
		public float 	mf_XMinimum;
		
		public bool 	mb_XMaximum;
		public float 	mf_XMaximum;

		public bool 	mb_ZMinimum;
		public float 	mf_ZMinimum;
		
		public bool 	mb_ZMaximum;
		public float 	mf_ZMaximum;
		
		public void Copy(Sellaria_Camera.CameraBoundaries ao_OtherCameraBoundaries)
		{
			mb_YMinimum = ao_OtherCameraBoundaries.mb_YMinimum;
			mf_YMinimum = ao_OtherCameraBoundaries.mf_YMinimum;
			mb_YMaximum = ao_OtherCameraBoundaries.mb_YMaximum;
			mf_YMaximum = ao_OtherCameraBoundaries.mf_YMaximum;
			
			mb_XMinimum = ao_OtherCameraBoundaries.mb_XMinimum;
			mf_XMinimum = ao_OtherCameraBoundaries.mf_XMinimum;
			mb_XMaximum = ao_OtherCameraBoundaries.mb_XMaximum;
			mf_XMaximum = ao_OtherCameraBoundaries.mf_XMaximum;

			mb_ZMinimum = ao_OtherCameraBoundaries.mb_ZMinimum;
			mf_ZMinimum = ao_OtherCameraBoundaries.mf_ZMinimum;
			mb_ZMaximum = ao_OtherCameraBoundaries.mb_ZMaximum;
			mf_ZMaximum = ao_OtherCameraBoundaries.mf_ZMaximum;
			}
	}
	
	public CameraBoundaries mo_CameraBoundaries;
	/// <summary>
	/// Separate instances, so Copy writes values into them instead of aliasing the live or zone
	/// boundaries.
	/// </summary>
	private CameraBoundaries mo_StartCameraBoundaries = new CameraBoundaries ();
	private CameraBoundaries mo_TargetCameraBoundaries = new CameraBoundaries ();

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();

		// Falls back to the Camera on this GameObject when none was assigned in the inspector;
		// SetFOV below needs it non-null.
		if (mo_Camera == null) {
			mo_Camera = GetComponent<Camera>();
		}
		// Seeds mf_FOV from the camera, so the first transition starts from the FOV actually
		// shown.
		SetFOV (mo_Camera.fieldOfView);
		SetOffset (Vector3.zero);
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	/// <summary>
	/// Gets the camera.
	/// </summary>
	/// <value>The camera.</value>
	public Camera po_Camera
	{
		get
		{
			return mo_Camera;
		}
		set
		{
			mo_Camera = value;
		}
	}	

	/// <summary>
	/// Gets the offset.
	/// </summary>
	/// <returns>The offset.</returns>
	public Vector3 GetOffset()
	{
		return mv3_Offset;
	}

	/// <summary>
	/// Sets the offset.
	/// </summary>
	/// <param name="av3_Offset">Offset.</param>
	private void SetOffset(Vector3 av3_Offset)
	{
		mv3_Offset = av3_Offset;
	}

	/// <summary>
	/// Gets the field of view.
	/// </summary>
	/// <returns>The field of view.</returns>
	private float GetFOV()
	{
		return mf_FOV;
	}

	/// <summary>
	/// Sets the field of view.
	/// </summary>
	/// <param name="af_FOV">Af F.</param>
	private void SetFOV(float af_FOV)
	{
		mf_FOV = af_FOV;

		// Writes through po_Camera, so after the setter swaps cameras, later FOV changes go to the
		// new camera; the swap alone doesn't reapply mf_FOV.
		po_Camera.fieldOfView = mf_FOV;
	}

	/// <summary>
	/// Determines whether this instance is transitionning.
	/// </summary>
	/// <returns><c>true</c> if this instance is transitionning; otherwise, <c>false</c>.</returns>
	private bool IsTransitionning()
	{
		return mb_Transitionning;
	}

	
	/// <summary>
	/// Gets the current camera boundaries.
	/// </summary>
	/// <returns>The camera boundaries.</returns>
	public CameraBoundaries GetCameraBoundaries()
	{
		// Returns the live instance, so changes made by callers affect this camera directly.
		return mo_CameraBoundaries;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update()
	{
		base.Update ();
		
		// Sits after base.Update, so the base still runs while paused, but UpdateTransition and
		// its chrono feed are skipped.
		if (GameFlowManager.IsPaused ()) {return;}
		
		if (IsTransitionning ()) {
			UpdateTransition(Time.deltaTime);
		}
	}

	/// <summary>
	/// Fixeds the update.
	/// </summary>
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (GameFlowManager.IsPaused ()) {return;}
	}


	/// <summary>
	/// Starts the transition.
	/// </summary>
	/// <param name="ao_CameraZone">Ao camera zone.</param>
	public void StartTransition(Zone_Camera ao_CameraZone)
	{	
		mo_TransitionChrono.Reset ();
		mo_TransitionChrono.Start ();
		
		// A duration at or below the chrono's first reading makes the first UpdateTransition take
		// the snap branch at once.
		mf_TransitionTime = ao_CameraZone.GetTransitionTime ();
		
		// Store info we need in order to interpolate 
		mf_StartFOV = GetFOV ();
		// Copied by value so the substitutions below don't alter the live boundaries.
		mo_StartCameraBoundaries.Copy (GetCameraBoundaries ());
		mv3_StartOffset = GetOffset ();
		
		// Sets new camera values
		mo_TargetCameraBoundaries.Copy(ao_CameraZone.GetCameraBoundaries ());
		mf_TargetFOV = ao_CameraZone.GetFOV ();
		mv3_TargetOffset = ao_CameraZone.GetOffset ();

		// Unused start boundaries begin at the current position
		mo_StartCameraBoundaries.mf_XMaximum = mo_StartCameraBoundaries.mb_XMaximum ? mo_StartCameraBoundaries.mf_XMaximum : GetPosition ().x;
		// For example, with mb_XMinimum false and the camera at x = 12, the start X minimum
		// becomes 12, so that bound slides from 12 to the target value. Z bounds get no such
		// substitution.
		mo_StartCameraBoundaries.mf_XMinimum = mo_StartCameraBoundaries.mb_XMinimum ? mo_StartCameraBoundaries.mf_XMinimum : GetPosition ().x;
		mo_StartCameraBoundaries.mf_YMaximum = mo_StartCameraBoundaries.mb_YMaximum ? mo_StartCameraBoundaries.mf_YMaximum : GetPosition ().y;
		mo_StartCameraBoundaries.mf_YMinimum = mo_StartCameraBoundaries.mb_YMinimum ? mo_StartCameraBoundaries.mf_YMinimum : GetPosition ().y;

		// Boundaries in use are those of the target
		mo_CameraBoundaries.mb_XMaximum = mo_TargetCameraBoundaries.mb_XMaximum;
		// Only the X and Y flags switch now; Z flags and values stay unchanged until the final
		// Copy.
		mo_CameraBoundaries.mb_XMinimum = mo_TargetCameraBoundaries.mb_XMinimum;
		mo_CameraBoundaries.mb_YMaximum = mo_TargetCameraBoundaries.mb_YMaximum;
		mo_CameraBoundaries.mb_YMinimum = mo_TargetCameraBoundaries.mb_YMinimum;
		
		// Update starts calling UpdateTransition from the next frame.
		mb_Transitionning = true;
	}
	
	/// <summary>
	/// Updates the transition.
	/// </summary>
	/// <param name="af_Time">Af time.</param>
	private void UpdateTransition(float af_Time)
	{
		// The reading is sampled before the chrono is fed. With a duration of 0.5 and readings of
		// 0, 0.2, 0.4 and 0.6 on successive calls, the first three calls are eased and the fourth
		// snaps to the targets.
		if (mo_TransitionChrono.GetTime () < mf_TransitionTime) 
		{
			// Interpolate transition values
			SetFOV (Equations.EaseInOutQuad(mo_TransitionChrono.GetTime(), 
			                                mf_StartFOV, 
			                                mf_TargetFOV - mf_StartFOV, 
			                                mf_TransitionTime));
			
			Vector3 lv3_CameraOffset = GetOffset();
			lv3_CameraOffset.x = Equations.EaseInOutQuad(mo_TransitionChrono.GetTime(), 
			                                             mv3_StartOffset.x, 
			                                             mv3_TargetOffset.x - mv3_StartOffset.x, 
			                                             mf_TransitionTime);
			lv3_CameraOffset.y = Equations.EaseInOutQuad(mo_TransitionChrono.GetTime(), 
			                                             mv3_StartOffset.y, 
			                                             mv3_TargetOffset.y - mv3_StartOffset.y, 
			                                             mf_TransitionTime);
			lv3_CameraOffset.z = Equations.EaseInOutQuad(mo_TransitionChrono.GetTime(), 
			                                             mv3_StartOffset.z, 
			                                             mv3_TargetOffset.z - mv3_StartOffset.z, 
			                                             mf_TransitionTime);
			SetOffset (lv3_CameraOffset);
			
			// Bounds use EaseNone, while FOV and offset use EaseInOutQuad; all four X/Y values are
			// eased whether or not their flags are set.
			mo_CameraBoundaries.mf_XMaximum = Equations.EaseNone(mo_TransitionChrono.GetTime(), 
			                                                       mo_StartCameraBoundaries.mf_XMaximum, 
			                                                       mo_TargetCameraBoundaries.mf_XMaximum - mo_StartCameraBoundaries.mf_XMaximum, 
			                                                       mf_TransitionTime);
			mo_CameraBoundaries.mf_XMinimum = Equations.EaseNone(mo_TransitionChrono.GetTime(), 
			                                                       mo_StartCameraBoundaries.mf_XMinimum, 
			                                                       mo_TargetCameraBoundaries.mf_XMinimum - mo_StartCameraBoundaries.mf_XMinimum, 
			                                                       mf_TransitionTime);
			mo_CameraBoundaries.mf_YMaximum = Equations.EaseNone(mo_TransitionChrono.GetTime(), 
			                                                       mo_StartCameraBoundaries.mf_YMaximum, 
			                                                       mo_TargetCameraBoundaries.mf_YMaximum - mo_StartCameraBoundaries.mf_YMaximum, 
			                                                       mf_TransitionTime);
			mo_CameraBoundaries.mf_YMinimum = Equations.EaseNone(mo_TransitionChrono.GetTime(), 
			                                                       mo_StartCameraBoundaries.mf_YMinimum, 
			                                                       mo_TargetCameraBoundaries.mf_YMinimum - mo_StartCameraBoundaries.mf_YMinimum, 
			                                                       mf_TransitionTime);
			
			// This branch only runs while the reading is below the duration, so the flag stays
			// true here; only the else branch clears it.
			mb_Transitionning = (mo_TransitionChrono.GetTime() < mf_TransitionTime);
			
			// Advancing after the writes means this frame's time is first seen by the next call.
			mo_TransitionChrono.Update (af_Time);
		}
		else
		{
			// The snap gives exact targets, since the last eased sample falls short of the
			// duration; Copy also brings over the Z bounds and all six flags.
			SetFOV (mf_TargetFOV);
			SetOffset (mv3_TargetOffset);
			mo_CameraBoundaries.Copy (mo_TargetCameraBoundaries);
			
			mb_Transitionning = false;
		}
	}
	
}
