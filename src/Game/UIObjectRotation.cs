/*
 * Spins a target object about its local forward axis, in degrees per second, while rotation is
 * enabled and looping is on. Disabling rotation snaps the object back to the rotation captured in
 * Awake.
 */
using UnityEngine;

namespace Game
{
	public class UIObjectRotation : MonoBehaviour
	{
		[SerializeField]
		private	GameObject		_object;

		[SerializeField]
		private	float			_rotationSpeed;

		[SerializeField]
		private	float			_initialRotationAngle;

		[SerializeField]
		private	bool			_isRotatingOnStart;
		private	bool			_isRotating;

		[SerializeField]
		private	bool			_loopAnim = true;

		[SerializeField]
		private bool			_clockWise = true;
		private	float			_clockWiseFactor = 1.0f;

		private Quaternion		_initialLocalRotation;
				
		// Use this for initialization
		protected void Awake () 
		{
			// Clockwise means a negative factor, which both the initial offset and the per-frame
			// rotation use.
			if ( _clockWise )
				_clockWiseFactor = -1.0f;

			// This is captured before the initial angle is applied, so OnRotationEnable(false)
			// restores the rotation without that offset.
			_initialLocalRotation = _object.transform.localRotation;
			_isRotating = _isRotatingOnStart;
			
			if(_initialRotationAngle != 0.0f)
			{
				_object.transform.Rotate(Vector3.forward, _clockWiseFactor * _initialRotationAngle);
			}
		}
		
		// Update is called once per frame
		protected void Update ()
		{
			// When _loopAnim is off, nothing rotates per frame even while rotation is enabled.
			if ((_loopAnim == true) && 
				(_isRotating == true))
			{
				Rotate ();
			}
		}
		
		private void Rotate()
		{
			_object.transform.Rotate(Vector3.forward, _clockWiseFactor * _rotationSpeed * Time.deltaTime);
		}
		
		public void OnRotationEnable(bool aEnable)
		{
			if(aEnable == true)
			{
				_isRotating = true;
			}
			else
			{
				_isRotating = false;
				_object.transform.localRotation = _initialLocalRotation;
			}
		}		
	}
}
