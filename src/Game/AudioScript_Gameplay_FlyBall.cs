/*
 * Drives the fly-ball sound: Start creates a pooled reference, Play or PlayFromPlayAudioRPC stores
 * the started audio object in it, and each Update reads it back to set pitch from ball height and
 * volume from distance and height curves. Pause and Resume act on the object cached by the latest
 * Update, so they do nothing until an Update has run after Play.
 */
using UnityEngine;

namespace Game
{
	public class AudioScript_Gameplay_FlyBall : MonoBehaviour
	{
		[SerializeField]
		private string audioID; /// The string identifying an audio in given sound bank

		[SerializeField]
		private float minPitch = 1.0f;

		[SerializeField]
		private float pitchSlope = 0.05f;

		[SerializeField]
		private float minHeight= 0.0f;
		public float MinHeight
		{
			get{return this.minHeight;}
		}
		[SerializeField]
		private float maxHeight;
		
		[SerializeField]
		private AnimationCurve distanceVolCurve;
		
		[SerializeField]
		private AnimationCurve heightVolCurve;
		
		[SerializeField]
		private float distanceScale;
		
		[SerializeField]
		private float heightScale;

		private AudioObject audioObject;
		private PoolableReference<AudioObject> flyballReference;

		/// <summary>
		/// Must run before Play, PlayFromPlayAudioRPC or Update, since each of them dereferences
		/// flyballReference.
		/// </summary>
		public void Start()
		{
			flyballReference = new PoolableReference<AudioObject>();
		}

		public void Play()
		{
			flyballReference.Set(ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(this.audioID, this.GetType().Name));
		}		

		public void PlayFromPlayAudioRPC()
		{
			flyballReference.Set(ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(this.audioID, this.GetType().Name, Vector3.zero, 1.0f, true, true));
		}

		public bool Playing
		{
			get { return AudioController.IsPlaying(this.audioID); }
		}

		public void Pause()
		{
			if(this.audioObject != null)
			{
				this.audioObject.Pause();
			}
		}

		public void Resume()
		{
			if(this.audioObject != null)
			{
				this.audioObject.Unpause();
			}
		}

		public void Update()
		{
			this.audioObject = this.flyballReference.Get();
			if(this.audioObject != null && ManagerSingleton<BallGameModel>.Instance.Baseball != null)
			{
				// Height is clamped to the range 0 to maxHeight, so a maxHeight left at 0 keeps
				// pitch fixed at minPitch.
				float ballY = Mathf.Clamp(ManagerSingleton<BallGameModel>.Instance.Baseball.transform.position.y,0.0f,this.maxHeight);
				// Pitch rises linearly with height: with minPitch 1.0 and pitchSlope 0.05, a ball
				// at 20 units gives 1.0 + 0.05 * 20 = 2.0, provided maxHeight is at least 20.
				this.audioObject.pitch = this.minPitch + this.pitchSlope * ballY;
				
				float xzDistance = Vector3.Distance(SimMathConstants.HomePlatePosition,ManagerSingleton<BallGameModel>.Instance.Baseball.GetGroundPosition());
				
				// Volume is the product of the two curve lookups, so either lookup returning zero
				// silences the sound.
				this.audioObject.volumeItem = ManagerSingleton<AudioScripts>.Instance.ApplyCurve(this.distanceVolCurve,xzDistance,true,this.distanceScale) * ManagerSingleton<AudioScripts>.Instance.ApplyCurve(this.heightVolCurve,ballY,true,this.heightScale);
			}
		}

		public void Stop(float fade = 0.0f)
		{
			ManagerSingleton<AudioScripts>.Instance.StopAudioScript(this.audioID, this.GetType().Name, fade);
			this.audioObject = null;
		}
		
		public void Destroy()
		{
			this.audioObject = null;
			this.flyballReference.Reset();
			this.flyballReference = null;
		}
	}
}
