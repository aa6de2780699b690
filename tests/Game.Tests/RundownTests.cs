using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class RundownTests
	{
		/// <summary>
		/// The third baseman catching the ball on third while the runner from second is off his
		/// base starts that runner's rundown once the runner is DistancePercentToTriggerRundown of
		/// the way: the holder chases him. Short of that, the runner just gets back.
		/// </summary>
		[Fact]
		public void ACatchOnTheBaseARunnerHeadsForStartsHisRundownOnceHeIsFarEnoughOut()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run(PlayerRun.ToTheFirstPitch,
					(Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						Reflect.Set(model, "FieldingMode", true);
						Runner runner = OnField.RunnerOn(model, eBaseType.ke_SecondBase);
						Reflect.Set(runner, "__transform", runner.transform);
						Reflect.Set(runner, "OutReason", eOutType.None);
						Vector3 second = model.Bases[(int)eBaseType.ke_SecondBase].GetCenterOfBase();
						Vector3 third = model.Bases[(int)eBaseType.ke_ThirdBase].GetCenterOfBase();
						Fielder fielder = model.FielderCollection.Get(eDefensePosition.ke_ThirdBase);
						fielder.transform.position = third;
						fielder.CurrentTouchingBase = eBaseType.ke_ThirdBase;
						Reflect.Set(model.Baseball, "Owner", fielder);
						model.Baseball.AttachToOwner(false);

						runner.transform.position = Vector3.Lerp(second, third, 0.2f);
						Reflect.Call(model.FielderDispatcher, "DetectRundownOnBallCaught");
						Assert.False(runner.IsInRunDown);

						runner.transform.position = Vector3.Lerp(second, third, 0.5f);
						Reflect.Call(model.FielderDispatcher, "DetectRundownOnBallCaught");
						Assert.True(runner.IsInRunDown);
						Assert.Equal(eBaseType.ke_SecondBase, runner.runDownCoverInfo.StartBase);
						Assert.Equal(eBaseType.ke_ThirdBase, runner.runDownCoverInfo.NextBase);
						Assert.True(fielder.IsChasingInRundown);
					}));
			}
		}
	}
}
