/*
 * An ActionBase for a runner, passing the runner as the agent with no start callback and keeping
 * the given RunnerController.
 */
using UnityEngine;
using GameFramework;
using System;


namespace Game
{
	public class RunnerAction : ActionBase
	{
		public RunnerAction(Runner runner, eDefensePosition playLocation, RunnerController runnerController, System.Action onFinishedCallback = null) : base(runner, onFinishedCallback, playLocation)
		{
			this.RunnerController = runnerController;
		}

		#region Properties
		public RunnerController RunnerController
		{
			get;
			private set;
		}

		protected Runner Runner
		{
			// The cast holds because the constructor only accepts a Runner as the agent.
			get { return (Runner)Agent; }
		}
		#endregion
	}
}
