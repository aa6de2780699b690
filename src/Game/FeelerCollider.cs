/*
 * Trigger-driven feeler on a box collider that measures how close a fence is. While any collider
 * overlaps the trigger, it casts a ray against the "Fence" layer from the parent's position,
 * raised to the feeler's height, toward the feeler's centre. From the hit it records the distance
 * and a steering force along the hit normal. That force grows as the fence comes inside the feeler
 * length.
 */
using UnityEngine;

namespace Game
{
	public class FeelerCollider : MonoBehaviour 
	{
		[SerializeField]
		private GameObject					_parent;
		[SerializeField]
		private BoxCollider					_feeler;
		[SerializeField]
		private bool						_debugDraw;
		[SerializeField]
		private Color						_debugColor						= Color.white;
		private int							_frameIndex;
		[SerializeField]
		private int							_checkEveryXFrame				= 1;
		private float						_feelerLenght				;
	
		private Vector3						_steerForce						= Vector3.zero;
		
		public float 						FeelerLength
		{
			get { return _feelerLenght; }
		}
		
		public bool 						Colliding				{ get; private set; }
		public float						CollisionDistance		{ get; private set; }
		public Vector3						SteerForce
		{
			get { return _steerForce; }
			private set { _steerForce = value; }
		}
	
		public System.Action 				CollisionCallback;
	
		private Vector3 					ParentPosition
		{
			get { return _parent.transform.position; }
		}
		
		private Vector3 					Position
		{
			get { return gameObject.transform.position + gameObject.transform.rotation * _feeler.center; }
		}
		
		void OnEnable()
		{
			// Feeler length is the box collider's size along local z.
			_feelerLenght					= _feeler.size.z;
			Vector3 position				= ParentPosition;
			position.y						= Position.y;
			Reset();
		}
		
		/// <summary>
		/// Calls to this method are compiled only when the DEBUG_STEERING symbol is defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_STEERING")]
		void OnUpdate()
		{
			if(_debugDraw && Colliding )
			{
				Debug.DrawRay( ParentPosition, SteerForce, _debugColor );
			}
		}
		
		public void Reset()
		{
			CollisionDistance						= float.PositiveInfinity;
			Colliding								= false;
			SteerForce								= Vector3.zero;
		}
		
		void OnTriggerEnter(Collider other)
		{
			Colliding		= true;
            RayCastDistanceFromObstacle();
            if (CollisionCallback != null)
            { 
                CollisionCallback();
            }
		}
		
		void OnTriggerStay(Collider other)
		{
			_frameIndex++;
			// Raycasts on every Nth stay callback; with _checkEveryXFrame at 3, one callback in
			// three refreshes the distance. The value must be at least 1, as integer modulo by 0
			// throws.
			_frameIndex		%= _checkEveryXFrame;
			
			if (_frameIndex == 0)
			{
				RayCastDistanceFromObstacle();
			} 
		}
		
		void OnTriggerExit(Collider other)
		{
			// Any collider leaving clears the state, even if another still overlaps the trigger.
			Reset();
		}
		
		private void RayCastDistanceFromObstacle()
		{
			RaycastHit hit;
			Vector3 temp						= ParentPosition;
			temp.y								= Position.y;
			Vector3 deltaPosition				= ( Position - temp ).normalized * _feelerLenght;
			// The ray reaches 10 units whatever the feeler length, and only colliders on the
			// "Fence" layer count.
			bool valid							= Physics.Raycast( new Ray( temp, deltaPosition.normalized ), out hit, 10, 1 << LayerMask.NameToLayer( "Fence" ) );
			
			if( valid )
			{
				CollisionDistance				= ( hit.point - temp ).magnitude;
				// Feeler length 2 with a hit at 0.5 gives a force of 1.5 along the normal; a hit
				// beyond 2 is clamped to zero force.
				float magnitude					= _feelerLenght - CollisionDistance;
				if( magnitude < 0 )
				{
					magnitude					= 0.0f;
				}
				SteerForce						= hit.normal * magnitude;
                Debug.DrawRay(hit.point, SteerForce, Color.yellow);
			}
			else
			{
                Debug.DrawRay(temp, deltaPosition, Color.red);
                // A miss clears the collision state even while the trigger still overlaps
                // something.
                Reset();
			}
		}
	}
}
