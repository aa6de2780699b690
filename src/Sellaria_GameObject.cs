/*
 * A base MonoBehaviour that caches the object's Transform in Awake and wraps it with helpers for
 * position, rotation, scale and facing. Update, FixedUpdate and LateUpdate return early while
 * GameFlowManager reports paused. That early return ends only the base method. Unity collision and
 * trigger messages forward to public virtual Handle methods for subclasses to override. A subclass
 * overriding Awake must call base.Awake before using Transform, which is null until then.
 */
using UnityEngine;
public class Sellaria_GameObject : MonoBehaviour
{
	protected Transform __transform;

    public bool mb_Debug = false;
	protected bool mb_IsQuitting = false;

	// Use this for initialization
	protected virtual void Awake()
	{
		// Every helper below reads this cached value, so calling one before Awake throws a
		// NullReferenceException.
		Transform = gameObject.transform;
	}
		
	// Use this for initialization
	protected virtual void Start()
	{

	}
	

	protected virtual void OnDestroy()
	{
	}

	virtual public void Destroy()
	{
		// Because an argument is passed, this resolves to UnityEngine.Object.Destroy rather than
		// to this parameterless method. Unity defers the actual destruction until the end of the
		// frame.
		Destroy(gameObject);
	}
	
	protected Transform Transform
	{
		get
		{
			return __transform;
		}

		private set
		{
			__transform = value;
		}
	}

	virtual public void Sellaria_Reset()
	{
	}


	// Update is called once per frame
	protected virtual void Update ()
	{
        // The return ends only this method. An override that calls base.Update keeps running, so
        // it must check for pause itself, as Zone_Camera does.
        if(GameFlowManager.IsPaused())
            return;
	}
	
	protected virtual void FixedUpdate()
	{
        if(GameFlowManager.IsPaused())
            return;
	}

	protected virtual void LateUpdate()
	{
        if(GameFlowManager.IsPaused())
            return;
	}


	#region Position, Rotation and Scale
	public Transform GetTransform() { return Transform; }

	public void SetTransform( Transform ao_Transform) 
	{ 
		 // World position and rotation are copied, but scale is taken as localScale. Under a
		 // different parent, the resulting world scale can differ.
		 SetPosition(ao_Transform.position); 
		 SetRotation(ao_Transform.rotation);
		 SetScale(ao_Transform.localScale); 
	}

	public Vector3 GetTransform_Forward() { return Transform.forward; }
	
	public Quaternion GetTransform_Rotation() { return Transform.rotation; }
	
	public Vector3 GetTransform_Up() { return Transform.up; }
	public Vector3 GetTransform_Right() { return Transform.right; }
	
	public Vector3 GetTransform_Scale() { return Transform.localScale; }
	public void SetScale(Vector3 av3_Scale) { Transform.localScale = av3_Scale; }

	public Vector3 GetPosition() { return Transform.position; }
	/// <summary>
	/// Projects the position onto the ground plane through VectorTools, dropping the height.
	/// </summary>
	public Vector2 GetXZPosition() { return VectorTools.Vector3ToXZVector2(Transform.position); }
	public void SetPosition(Vector3 av3_Position) { Transform.position = av3_Position; }
	public void SetPosition_XZ(Vector3 av3_Position) 
	{
		// Keeps the current height. With a current y of 2, a target of (5,0,3) becomes (5,2,3).
		av3_Position.y = Transform.position.y;
		SetPosition(av3_Position);
	}
	public void SetPosition_XZ(Vector2 av2_Position)
	{
		Vector3 lv3_Position = VectorTools.XZVector2ToVector3(av2_Position);
		lv3_Position.y = Transform.position.y;
		SetPosition(lv3_Position);
	}

	public void FaceTarget(Sellaria_GameObject o_Target)
	{
		Vector3 lv3_DirectionToTarget = o_Target.GetPosition() - GetPosition();
		Vector3 lv3_Forward = Transform.forward;
		// The y of the current forward is kept while x and z come from the direction to the
		// target. Forward (0,0.5,1) with direction (3,10,4) becomes (3,0.5,4). The zero check
		// skips assignment when the target is straight above or below and forward has no y.
		lv3_Forward.x = lv3_DirectionToTarget.x;
		lv3_Forward.z = lv3_DirectionToTarget.z;

		if(lv3_Forward != Vector3.zero)
			Transform.forward = lv3_Forward;
	}

	public void FaceTarget(Vector3 av3_Target)
	{
		Vector3 lv3_DirectionToTarget = av3_Target - GetPosition();
		Vector3 lv3_Forward = Transform.forward;
		lv3_Forward.x = lv3_DirectionToTarget.x;
		lv3_Forward.z = lv3_DirectionToTarget.z;
		
		if (lv3_Forward != Vector3.zero)
			Transform.forward = lv3_Forward;
	}

	public void UpFaceTarget(Vector3 av3_Target)
	{
		Vector3 lv3_DirectionToTarget = av3_Target - GetPosition();
		
		// Combines the current up vector's y with the target direction's x and z, then assigns the
		// result as the forward vector.
		Vector3 lv3_Up = Transform.up;
		lv3_Up.x = lv3_DirectionToTarget.x;
		lv3_Up.z = lv3_DirectionToTarget.z;

		Transform.forward = lv3_Up;
	}

	public void FaceDirection(Vector3 av3_Direction)
	{
		Transform.forward = av3_Direction;
	}

	public void TurnTowardTarget(Vector3 av3_Target, Vector3 av3_RotationAxis, float af_Degrees)
	{
		// The direction is measured from the current position. VectorTools.TurnToward computes the
		// step around the given axis, limited by the given degrees.
		Transform.forward = VectorTools.TurnToward(Transform.forward, av3_Target - GetPosition(), 
			    									av3_RotationAxis, af_Degrees);
	}

	public void TurnTowardDirection(Vector3 av3_Direction, Vector3 av3_RotationAxis, float af_Degrees)
	{
		Transform.forward = VectorTools.TurnToward(Transform.forward, av3_Direction,
			     									av3_RotationAxis,  af_Degrees );
	}

	public void SetTransform_Up(Vector3 av3_Direction)
	{
		// The direction is normalized before it is assigned.
		Transform.up = av3_Direction.normalized;
	}

	virtual public void FaceDirection_XZ(Vector3 av3_Direction)
	{
		av3_Direction.y = 0.0f;

		// The direction is flattened to horizontal first. A squared threshold of 0.0001 ignores
		// horizontal lengths below 0.01, so (0.005,1,0) leaves the facing unchanged.
		if ( av3_Direction.sqrMagnitude > 0.0001f )
			FaceDirection(av3_Direction);
	}

	/// <summary>
	/// Sets an absolute yaw about world up, discarding any pitch or roll.
	/// </summary>
	public void SetRotation(float f_Degrees) { Transform.rotation = Quaternion.AngleAxis(f_Degrees, Vector3.up); }

	public void SetRotation(Quaternion ao_Orientation) { Transform.rotation = ao_Orientation; }
	
	/// <summary>
	/// Returns the quaternion's y component, not an angle. A 90 degree yaw gives about 0.707.
	/// </summary>
	public float GetOrientation() { return Transform.rotation.y; }
	
	public Quaternion GetRotation() { return Transform.rotation; }

	public virtual void SetActive(bool ab_active) { gameObject.SetActive(ab_active); }

	#endregion


	//============================================================= Collisions/Triggers
	#region Collisions/Triggers

	protected virtual void OnCollisionEnter(Collision collision) { HandleOnCollisionEnter(collision); }
	/// <summary>
	/// Unity messages forward to the public Handle methods, so other code can also call the
	/// handlers directly.
	/// </summary>
	protected virtual void OnCollisionExit(Collision collision) { HandleOnCollisionExit(collision); }
	protected virtual void OnCollisionStay(Collision collision) { HandleOnCollisionStay(collision); }

	virtual public void HandleOnCollisionEnter(Collision collision) { }
	virtual public void HandleOnCollisionExit(Collision collision) { }
	virtual public void HandleOnCollisionStay(Collision collision) { }


	protected virtual void OnTriggerEnter(Collider other) { HandleOnTriggerEnter(other); }
	protected virtual void OnTriggerExit(Collider other) { HandleOnTriggerExit(other); }
	protected virtual void OnTriggerStay(Collider other) { HandleOnTriggerStay(other); }

	virtual public void HandleOnTriggerEnter(Collider other) { }
	virtual public void HandleOnTriggerExit(Collider other) { }
	virtual public void HandleOnTriggerStay(Collider other) { }

	#endregion //Collisions/Triggers

	//============================================================= Utility
	#region Utility
	protected void OutputString(string asz_String)
	{
		// Appends a newline to the message before logging.
		Debug.Log(string.Format("{0}\n", asz_String));
	}

	public void GameObjectDebug(string asz_debugString) 
	{
        // Logs only when mb_Debug is enabled on this instance.
        if(mb_Debug)
        {
            Debug.Log(string.Format("{0}\n", asz_debugString));
        }
	}
	
    void OnApplicationQuit() 
    {
        // Unity sends OnApplicationQuit before destroying objects at quit, so OnDestroy overrides
        // can read this flag.
        mb_IsQuitting = true;
    }
	#endregion //Utility
}
