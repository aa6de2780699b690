/*
 * Plays umpire voice lines from BallGameModel events: a strikeout sound for strikeout outs and a
 * walk sound for walk offense events, with all other out and event types ignored. Awake subscribes
 * to both events; Dispose, which Unity does not call on its own, unsubscribes them.
 */
using System;
using UnityEngine;

namespace Game
{
    public class UmpireVO : MonoBehaviour, IDisposable
    {
        BallGameModel _model { get { return ManagerSingleton<BallGameModel>.Instance; } }

        public void Awake()
        {
            _model.OnOut += OnOut;
            _model.OnOffenseEvent += OnOffenseEvent;
        }

        public void Dispose()
        {
            _model.OnOut -= OnOut;
            _model.OnOffenseEvent -= OnOffenseEvent;
        }

        private void OnOut(Runner runner, eOutType outType, int playOutCount)
		{
            if(outType == eOutType.StrikeOut)
			{
                ManagerSingleton<AudioScripts>.Instance.VoUmpireStrikeoutSound.Play();
            }
		}

        private void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
		{
            if(offenseEvent == eOffenseEvent.Walk)
			{
                ManagerSingleton<AudioScripts>.Instance.VoUmpireWalkSound.Play();
            }
		}
    }
}
