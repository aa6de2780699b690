/*
 * Inspector-set camera settings for a zone, each exposed through a getter. The settings are an
 * offset, a transition time defaulting to 1, a field of view and a
 * Sellaria_Camera.CameraBoundaries value. The lifecycle overrides add nothing beyond calling their
 * base versions.
 */
using UnityEngine;

public class Zone_Camera : Sellaria_GameObject 
{
	public Vector3	mv3_CameraOffset;
	public float 	mf_TransitionTime = 1.0f;
	public float	mf_FOV;

	public Sellaria_Camera.CameraBoundaries mo_CameraBoundaries;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start() 
    {
        base.Start();
    }


	protected override void OnDestroy() 
	{
	    base.OnDestroy();
	}

	public Vector3 GetOffset() { return mv3_CameraOffset; }
	public float GetFOV() { return mf_FOV; }
	public float GetTransitionTime() { return mf_TransitionTime; }

	public Sellaria_Camera.CameraBoundaries GetCameraBoundaries() { return mo_CameraBoundaries; }
	
	protected override void Update() 
	{
	    base.Update();
        // This repeats the pause check because base.Update's early return does not stop this
        // method. Nothing follows it yet.
        if(GameFlowManager.IsPaused())
            return;
	}
	
	protected override void FixedUpdate()
	{
	    base.FixedUpdate();
        if(GameFlowManager.IsPaused())
            return;
	}

	/// <summary>
	/// The base handler is replaced with an empty body, so trigger-stay events on this zone do
	/// nothing.
	/// </summary>
	public override void HandleOnTriggerStay(Collider other)
	{
	}

}
