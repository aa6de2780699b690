/*
 * Base for runner states: Awake caches the Runner from the owning RunnerStateMachine, and Baseball
 * reads the game model's ball.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	[RequireComponent( typeof(RunnerStateMachine) )]
	public class RunnerState : State
	{
		protected Runner Runner { get; set; }

		protected Baseball Baseball
		{
			get
			{
				return ManagerSingleton<BallGameModel>.Instance.Baseball;
			}
		}

		protected virtual void Awake()
		{
			Runner = (GetSM() as RunnerStateMachine).Runner;
		} 
	}	
}
