/*
 * Turns BallGameModel gameplay events into sound effects played through the AudioScripts
 * singleton. Awake subscribes every handler and Dispose removes the same set. Dispose is not a
 * Unity message, so something must call it to unsubscribe. _model reads the singleton on each
 * access, so Awake and Dispose each use whatever instance exists at that moment.
 */
using System;
using UnityEngine;

namespace Game
{
	public class GameplaySound : MonoBehaviour, IDisposable
	{
		private BallGameModel _model { get { return ManagerSingleton<BallGameModel>.Instance; } }

		public void Awake()
		{
			_model.OnBallCaught += OnBallCaught;
			_model.OnPitchCaught += OnPitchCaught;
			_model.OnBallHit += OnBallHit;
			_model.AddOnBallPitched(OnBallPitched);
			_model.AddOnBallThrown(OnBallThrown);
			_model.OnCatchFailed += OnCatchFailed;
		}

		public void Dispose()
		{
			_model.OnBallCaught -= OnBallCaught;
			_model.OnPitchCaught -= OnPitchCaught;
			_model.OnBallHit -= OnBallHit;
			_model.RemoveOnBallPitched(OnBallPitched);
			_model.RemoveOnBallThrown(OnBallThrown);
			_model.OnCatchFailed -= OnCatchFailed;
		}

        public void OnCatchFailed(Fielder failedCatcher, bool isError, bool isStunned, bool ballTouched)
        {
            // The fence bounce plays only when the ball was touched, and it receives the ball's
            // current speed.
            if(ballTouched)
            {
                ManagerSingleton<AudioScripts>.Instance.GameplayBallBounceFence.Play(_model.Baseball.Velocity.magnitude);
            }
        }

		private void OnPitchCaught()
		{
			ManagerSingleton<AudioScripts>.Instance.GameplayCatcherCatchSound.Play();
		}

		private void OnBallCaught(Fielder fielder)
		{
			ManagerSingleton<AudioScripts>.Instance.GameplayFielderCatchSound.Play();
		}

		private void OnBallHit(eHitType hitType, eDefensePosition bestCatcher)
		{
			// Bunts get their own sound; every other hit type passes the ball's speed and the
			// IsNoDoubter flag to the swing-hit sound.
			switch (hitType)
			{
				case eHitType.Bunt:
					ManagerSingleton<AudioScripts>.Instance.GameplayBatterBuntSound.Play();
					break;

                default:
                    ManagerSingleton<AudioScripts>.Instance.GameplayBatterSwingHitSound.Play(_model.Baseball.Velocity.magnitude, _model.IsNoDoubter);
                    break;
			}
		}

        private void OnBallPitched()
        {
            ManagerSingleton<AudioScripts>.Instance.GameplayPitcherThrowSound.Play();
        }

		private void OnBallThrown(eThrowLocation throwLocation, eThrowType throwType)
		{
			ManagerSingleton<AudioScripts>.Instance.GameplayFielderThrowSound.Play();
		}
	}
}
