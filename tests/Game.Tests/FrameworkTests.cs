/*
 * Each test builds its inputs directly and checks one framework type through its public calls.
 * RecordingTask appends its name to a shared log on every run, so a test can read which tasks a
 * sequence ran and how often. The save tests give each options file a fresh temporary data folder,
 * then pump it through Execute until nothing is pending. The state machine tests call
 * EngineLoop.Reset, put the machine and its states as components on one GameObject, and must start
 * the machine before executing or changing state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Game;
using GameFramework;
using GameFramework.Hash;
using GameFramework.SaveGame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The framework rules the jobs rest on: the hash that validates roster files, the cubic solver
	/// behind the ball's trajectory, the task sequence that runs loading, the save files and the
	/// state machine of the players and the ball.
	/// </summary>
	[Collection("Engine")]
	public class FrameworkTests
	{
		/// <summary>
		/// Bob Jenkins' 1996 hash (lookup2, initial value 0), which the code implements: these values
		/// were computed by a separate implementation written from its published description.
		/// </summary>
		[Fact]
		public void Jenkins96GivesTheLookup2HashAlsoOfASlice()
		{
			// Inputs of 0, 1 and 30 bytes are checked, so short and longer inputs are both
			// covered.
			Assert.Equal(unchecked((int)0xbd49d10d), Jenkins96.ComputeHash(new byte[0]));
			Assert.Equal(0x29eec818, Jenkins96.ComputeHash(Encoding.ASCII.GetBytes("a")));
			Assert.Equal(0x50f2424b, Jenkins96.ComputeHash(Encoding.ASCII.GetBytes("Four score and seven years ago")));
			// The two slices come from one 27-byte array holding 0 to 26, so a wrong offset or
			// count changes the hash.
			byte[] bytes = Enumerable.Range(0, 27).Select(i => (byte)i).ToArray();
			Assert.Equal(0x72145dba, Jenkins96.ComputeHash(bytes, 4, 23));
			Assert.Equal(unchecked((int)0x99bdd9ef), Jenkins96.ComputeHash(bytes, 0, 12));
		}

		/// <summary>
		/// The root count must match exactly; a repeated expected root such as 1.0, 1.0 matches the
		/// same solved root twice, so multiplicity is checked only through that count.
		/// </summary>
		private static void AssertRoots(CubicEquation equation, params double[] expected)
		{
			List<float> roots = equation.Solve();
			Assert.Equal(expected.Length, roots.Count);
			foreach (double root in expected)
			{
				Assert.Contains(roots, r => Math.Abs(r - root) < 1e-3);
			}
		}

		[Fact]
		public void CubicEquationGivesOneDoubleOrThreeRealRoots()
		{
			// x³+x+1 has one real root; x³−3x+2 = (x−1)²(x+2) lists its double root twice;
			// 2x³−12x²+22x−12 = 2(x−1)(x−2)(x−3); x³−3x²+3x−1 = (x−1)³.
			AssertRoots(new CubicEquation(1.0, 0.0, 1.0, 1.0), -0.6823278);
			AssertRoots(new CubicEquation(1.0, 0.0, -3.0, 2.0), 1.0, 1.0, -2.0);
			AssertRoots(new CubicEquation(2.0, -12.0, 22.0, -12.0), 1.0, 2.0, 3.0);
			AssertRoots(new CubicEquation(1.0, -3.0, 3.0, -1.0), 1.0, 1.0, 1.0);
		}

		/// <summary>
		/// A discriminant just above zero, inside the solver's tolerance, is taken as a double root
		/// rather than losing every root; a triple root is found only where p and q are zero.
		/// </summary>
		[Fact]
		public void CubicEquationAtTheEdgesOfItsTolerance()
		{
			// Raising the constant from 2 to 2.0009 lifts the local minimum f(1) to 0.0009, so
			// exactly computed there is only the root near −2; any extra root returned must still
			// leave a residual under 1e-2.
			CubicEquation nearDouble = new CubicEquation(1.0, 0.0, -3.0, 2.0009);
			List<float> roots = nearDouble.Solve();
			Assert.NotEmpty(roots);
			Assert.Contains(roots, r => Math.Abs(r + 2.0) < 1e-3);
			Assert.All(roots, r => Assert.True(Math.Abs(nearDouble.Calculate((double)r)) < 1e-2));

			// Here p and q are both 2.821, so a single real root near −0.8107 is expected, not a
			// triple root.
			AssertRoots(new CubicEquation(1.0, 0.0, 2.821, 2.821), -0.8107);
		}

		/// <summary>
		/// Returns Running for its first `frames` runs, then its fixed result.
		/// </summary>
		private class RecordingTask : GameFramework.Task
		{
			private readonly string _name;
			private readonly List<string> _log;
			private readonly Status _result;
			private int _framesLeft;

			public RecordingTask(string name, List<string> log, Status result = Status.Succeeded, int frames = 0)
			{
				_name = name;
				_log = log;
				_result = result;
				_framesLeft = frames;
			}

			protected override Status DoExecute(float deltaTime)
			{
				_log.Add(_name);
				// The post-decrement makes frames = 1 give Running once: 1 > 0, then 0 > 0 is
				// false.
				return _framesLeft-- > 0 ? Status.Running : _result;
			}
		}

		[Fact]
		public void TaskSequenceRunsItsTasksInOrderAndStopsAtAFailure()
		{
			List<string> log = new List<string>();
			// First Execute: a succeeds and b is Running, so the log holds a, b. Second: b
			// succeeds on its second run and c follows in the same call, giving a, b, b, c.
			TaskSequence sequence = new TaskSequence(new RecordingTask("a", log), new RecordingTask("b", log, frames: 1), new RecordingTask("c", log));
			Assert.Equal(GameFramework.Task.Status.Running, sequence.Execute(0f));
			Assert.Equal(GameFramework.Task.Status.Succeeded, sequence.Execute(0f));
			Assert.Equal(new[] { "a", "b", "b", "c" }, log);

			log.Clear();
			// b fails, so c never runs and the sequence reports Failed.
			TaskSequence failing = new TaskSequence(new RecordingTask("a", log), new RecordingTask("b", log, GameFramework.Task.Status.Failed), new RecordingTask("c", log));
			Assert.Equal(GameFramework.Task.Status.Failed, failing.Execute(0f));
			Assert.Equal(new[] { "a", "b" }, log);

			log.Clear();
			// With the flag true, the sequence runs on past a's failure and reports Succeeded.
			TaskSequence goingOn = new TaskSequence(new List<GameFramework.Task> { new RecordingTask("a", log, GameFramework.Task.Status.Failed), new RecordingTask("b", log) }, true);
			Assert.Equal(GameFramework.Task.Status.Succeeded, goingOn.Execute(0f));
			Assert.Equal(new[] { "a", "b" }, log);
		}

		/// <summary>
		/// The options file as the session makes it, in an empty folder of its own.
		/// </summary>
		private static SaveObject<Game.SaveGame.Options, Game.Version> OptionsFile(out string folder)
		{
			EngineLoop.Reset();
			// A folder unique to each call keeps these tests from reading each other's save files.
			folder = Path.Combine(Path.GetTempPath(), "framework-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Application.SetPersistentDataPath(folder);
			return new SaveObject<Game.SaveGame.Options, Game.Version>(new Game.Version(), "Options.sav", 0, "Game", "title", "description", null, true);
		}

		private static void Run(SaveObject<Game.SaveGame.Options, Game.Version> file)
		{
			// The ten-frame cap stops the loop on a file whose operations never finish.
			for (int frame = 0; frame < 10 && file.HasPendingOperations; frame++)
			{
				file.Execute();
			}
		}

		[Fact]
		public void AFirstRunLoadsNoSaveYet()
		{
			SaveObject<Game.SaveGame.Options, Game.Version> file = OptionsFile(out string folder);
			List<Operation.eResult> results = new List<Operation.eResult>();
			file.OnLoadDone += (options, result, userData) => results.Add(result);

			file.Load();
			Run(file);

			// The new folder holds no Options.sav, so the load reports InvalidName, not Success.
			Assert.Equal(new[] { Operation.eResult.InvalidName }, results);
			Directory.Delete(folder, true);
		}

		[Fact]
		public void ASaveIssuedWhileALoadOfTheFileRunsIsWritten()
		{
			SaveObject<Game.SaveGame.Options, Game.Version> file = OptionsFile(out string folder);
			List<Operation.eResult> saves = new List<Operation.eResult>();
			file.OnSaveDone += (result, userData) => saves.Add(result);

			file.Load();
			// The save is queued before any Execute, while the load is still pending.
			file.Save(new Game.SaveGame.Options());
			Run(file);

			Assert.Equal(new[] { Operation.eResult.Success }, saves);
			Assert.True(File.Exists(Path.Combine(folder, "Options.sav")));
			Directory.Delete(folder, true);
		}

		private class TestMachine : StateMachine
		{
			/// <summary>
			/// Transition 1 leads out of FirstState, and every transition check moves to
			/// SecondState.
			/// </summary>
			protected override void CreateTransitions() { SetTransitions<FirstState>(1); }

			public override bool CheckAndExecuteTransition(int au16_TransitionID) { return Transition<SecondState>(au16_TransitionID); }
		}

		private class CountingState : State
		{
			public int Ins;
			public int Outs;

			public override bool In() { Ins++; return true; }

			public override void Out() { Outs++; }
		}

		private class FirstState : CountingState { }

		private class SecondState : CountingState { }

		[Fact]
		public void AStateMachineResetLeavesTheCurrentStateOnce()
		{
			EngineLoop.Reset();
			GameObject go = new GameObject("Machine");
			TestMachine machine = go.AddComponent<TestMachine>();
			FirstState first = go.AddComponent<FirstState>();
			SecondState second = go.AddComponent<SecondState>();
			machine.SetStartState<FirstState>();
			machine.StartStateMachine();
			machine.Execute(0f);
			machine.ChangeState<SecondState>();
			machine.Execute(0f);
			Assert.Equal(1, first.Outs);

			// After Reset and one Execute, SecondState is left exactly once and FirstState is
			// entered a second time.
			machine.Reset();
			machine.Execute(0f);

			Assert.Equal(1, second.Outs);
			Assert.Equal(2, first.Ins);
			Assert.Same(first, machine.GetCurrentState());
		}

		[Fact]
		public void AStateMachineTransitionTellsItsListenerTheStateLeftAndTheStateEntered()
		{
			EngineLoop.Reset();
			GameObject go = new GameObject("Machine");
			TestMachine machine = go.AddComponent<TestMachine>();
			FirstState first = go.AddComponent<FirstState>();
			SecondState second = go.AddComponent<SecondState>();
			List<State> told = new List<State>();
			machine.AddOnTransition((id, previous, next) => { told.Add(previous); told.Add(next); });
			machine.SetStartState<FirstState>();
			machine.StartStateMachine();
			machine.Execute(0f);

			// Transition 1 fires from FirstState; the listener receives the state left, then the
			// state entered.
			Assert.True(machine.ExecuteTransitions());

			Assert.Equal(new State[] { first, second }, told);
		}
	}
}
