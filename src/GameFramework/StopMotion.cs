/*
 * Plays a mesh-per-frame animation at a fixed 30 frames per second and exposes the current mesh,
 * material and pose for rendering. Execute first applies any scheduled animation change, then,
 * while not culled, advances at most one frame per call and loops. ChangeAnimation can queue an
 * optional transition that starts after a delay, with the target animation swapped in when the
 * transition reaches its end. Unculling jumps to a random frame and notifies OnCullingValueChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework
{
	// It's a very light-weight animator focus on rendering frame by frame.
	public class StopMotion : ICullable
	{
		private const float _frameRate = 30;
		
		public Action<StopMotion> OnCullingValueChange;
		
		private bool __culled;
		private Transform _transfo;
		private Material _material;
		private Vector3 _pos;
		private Quaternion _rot;
		
		private StopMotionAnimation _pendingAnimation;
		private StopMotionAnimation _transition;
		private float _delay;
		
		private int _currentFrame;
		private float _currentFrameTime;
		private float _frameDuration = 1.0f / _frameRate;
		
		public StopMotion(Vector3 pos, Quaternion rot, Material material, StopMotionAnimation startAnimation, int frame = 0, bool enabled = true)
		{
			_pos = pos;
			_rot = rot;
			_material = material;
			PlayingAnimation = startAnimation;
			
			_currentFrame = frame;
			_currentFrameTime = 0.0f;
			CrowdIndex = -1;
			__culled = false;
		}
		
		public StopMotionAnimation PlayingAnimation { get; private set; }
		public int CrowdIndex { get; set; }
		
		public void Execute(float deltaTime)
		{
			UpdateChangeAnimation(deltaTime);
			if ( !Culled && PlayingAnimation.Frames.Count > 0 )
			{
				_currentFrameTime += deltaTime;
				// Leftover time carries into the next frame; for example, with 1/30 ≈ 0.0333 s per
				// frame, a 0.05 s step advances one frame and keeps 0.0167 s.
				float delta = _currentFrameTime - _frameDuration;
				if ( delta >= 0.0f )
				{
					_currentFrameTime = delta;
					_currentFrame = _currentFrame + 1;
					if ( _currentFrame >= PlayingAnimation.Frames.Count )
					{
						// A pending animation left waiting by a transition takes over only once
						// the current loop ends.
						if ( _pendingAnimation != null && PlayingAnimation != _pendingAnimation )
						{
							PlayingAnimation = _pendingAnimation;
							_pendingAnimation = null;
						}
						_currentFrame = 0;
					}
				}
			}
		}
		
		public void ChangeAnimation(StopMotionAnimation animation, StopMotionAnimation transition = null, float delay = 0.0f)
		{
			_pendingAnimation = null;
			_transition = null;
			if ( animation != PlayingAnimation )
			{
				_pendingAnimation = animation;
				// If the transition is already playing it is not restarted, and the target is
				// applied at once.
				if ( PlayingAnimation != transition )
				{
					_transition = transition;
					_delay = delay;
				}
				else
				{
					_delay = 0.0f;
				}
				// Applies the change immediately when the delay is zero or less.
				UpdateChangeAnimation(0.0f);
			}
		}
		
		void UpdateChangeAnimation(float deltaTime)
		{
			if ( !float.IsPositiveInfinity(_delay) )
			{
				_delay -= deltaTime;
				if ( _delay <= 0.0f )
				{
					// Positive infinity marks that no change is scheduled.
					_delay = float.PositiveInfinity;
					if ( _transition != null )
					{
						// When a transition exists it plays first, and the pending animation waits
						// for Execute to swap it in at the end of the loop.
						PlayingAnimation = _transition;
						_transition = null;
					}
					else if ( _pendingAnimation != null )
					{
						PlayingAnimation = _pendingAnimation;
						_pendingAnimation = null;
					}
					_currentFrame = 0;
				}
			}
		}
		
		public bool Culled
		{
			get
			{
				return __culled;
			}

			set
			{
				if ( __culled != value )
				{
					__culled = value;
					if ( !__culled && _pendingAnimation == null )
					{
						_currentFrame = PlayingAnimation.GetRandomFrameIndex();
					}
					if ( OnCullingValueChange != null )
					{
						OnCullingValueChange(this);
					}
				}
			}
		}

		public Material Material { get { return _material; } }
		public Vector3 Position { get { return _pos; } }
		public Quaternion Rotation { get { return _rot; } }
		public Mesh CurrentMesh { get { return PlayingAnimation.Frames[_currentFrame]; } }
	}
	
	[Serializable]
	public class StopMotionAnimation
	{
		[SerializeField]
		private List<Mesh> _frames;
		[SerializeField]
		private Animator _model;
		
		public List<Mesh> Frames { get { return _frames; } }
		
		public int GetRandomFrameIndex()
		{
			return UnityEngine.Random.Range(0, _frames.Count - 1);
		}
	}
}
