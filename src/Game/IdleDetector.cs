/*
 * Reports when no input has been seen for a delay. Update is meant to be called each frame and
 * records the time of any key input. It then sets Idle, which fires OnIdleStarted or OnIdleEnded
 * only when the value changes.
 */
using UnityEngine;
using GameFramework.Math.Float;

namespace Game 
{
	public class IdleDetector 
	{
		public event System.Action OnIdleStarted = () => {};
		public event System.Action OnIdleEnded = () => {};
		
		[SerializeField]
		private float _delay = 30.0f;

		private bool _idle;
		private float _lastInputTime;

        public IdleDetector( float delay ) {
			Clear();
		}
		
		static float _cheatDelay = 0;
		
		public bool Idle {
			get {
				return _idle;
			}
			
			protected set {
				if ( Idle != value ) {
					_idle = value;
					if ( Idle ) {
						OnIdleStarted();
					} else {
						OnIdleEnded();
					}
				}
			}
		}
		
		public void Update() {
			if ( InputManagerAbstractionLayer.Instance.anyKey ) {
				
				_cheatDelay = 0;
				_lastInputTime = Time.time;
			}
			Idle = Time.time - _lastInputTime >= _delay;
		}
		
		/// <summary>
		/// Steps the shared cheat delay through 0, 30, 60, 120, 180 and 240, then holds at 300. Any
		/// input in Update resets it to 0, and Clear copies it into _delay.
		/// </summary>
		public void UpdateCheatDelay()
		{
			if(_cheatDelay.AreEqual(0, 0.001f)){
				_cheatDelay = 30.0f;
			}else if(_cheatDelay.AreEqual(30.0f, 0.001f)){
				_cheatDelay = 60.0f;
			}else if(_cheatDelay.AreEqual(60.0f, 0.001f)){
				_cheatDelay = 120.0f;
			}else if(_cheatDelay.AreEqual(120.0f, 0.001f)){
				_cheatDelay = 180.0f;
			}else if(_cheatDelay.AreEqual(180.0f, 0.001f)){
				_cheatDelay = 240.0f;
			}else{
				_cheatDelay = 300.0f;
			}
		}

		public void Clear() {
			_lastInputTime = Time.time;
			_idle = false;
			_delay = _cheatDelay;
		}
		
	}
}
