/*
 * Keeps the game's Runner objects in one list, sorted by start base, and re-sorts it whenever a
 * runner is added or changes its active state. AddRunner initialises each runner with the shared
 * executor and subscribes to its state changes. RemoveRunner undoes this, also drops the runner
 * from the game model's simulation objects, and disposes it last. Filtered views select runners by
 * active state, and the neighbour lookups walk those views in sorted order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
	public class RunnerCollection : IDisposable, IEnumerable
	{
		/// <summary>
		/// Both events start with an empty delegate, so they can be raised without a null check.
		/// </summary>
		public event Action<Runner> OnAdded = delegate { };
		public event Action<Runner> OnRemoved = delegate { };

		private IExecute _executor;
		private RunnerComparer _comparer = new RunnerComparer();

		public RunnerCollection(IExecute executor)
		{
			_executor = executor;
			Runners = new List<Runner>();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Runners.GetEnumerator();
		}

		public List<Runner> Runners { get; private set; }
		
		/// <summary>
		/// Builds a new list copy, whereas the ActiveRunners property returns a filtered view over
		/// Runners itself.
		/// </summary>
		public List<Runner> GetActiveRunners()
		{
			List<Runner> activeRunners = new List<Runner>();
			for ( int i = 0; i < Runners.Count; i++ )
			{
				if(Runners[i].ActiveState == Runner.eActiveState.Active)
					activeRunners.Add(Runners[i]);
			}
			return activeRunners;
		}

		public ListExtension.Filter<Runner> ActiveRunners
		{
			// Every view passes false as its last argument, except ActiveRunnersReverse, which
			// passes true.
			get { return new ListExtension.Filter<Runner>(Runners, PredicateActiveRunner, false); }
		}
		
		public ListExtension.Filter<Runner> ActiveRunnersWithoutBatter
		{
			get { return new ListExtension.Filter<Runner>(Runners, PredicateActiveRunnerWithoutBatter, false); }
		}

		public ListExtension.Filter<Runner> InactiveRunners
		{
			get { return new ListExtension.Filter<Runner>(Runners, PredicateInactiveRunner, false); }
		}

		public ListExtension.Filter<Runner> BattedInRunners
		{
			get { return new ListExtension.Filter<Runner>(Runners, PredicateBattedInRunner, false); }
		}

		public ListExtension.Filter<Runner> RetiredRunners
		{
			get { return new ListExtension.Filter<Runner>(Runners, PredicateRetiredRunner, false); }
		}

		public ListExtension.Filter<Runner> ActiveRunnersReverse
		{
			get { return new ListExtension.Filter<Runner>(Runners, PredicateActiveRunner, true); }
		}

		#region IDisposable methods

		public void Dispose()
		{
		}

		#endregion

		public void AddRunner(Runner runner)
		{
			// The runner gets the executor before it is added, so nothing sees an uninitialised
			// runner in the list.
			runner.Init(_executor);
			runner.OnActiveStateChanged += OnRunnerStateChanged;
			
			Runners.Add(runner);
			
			// Sorting happens before OnAdded, so handlers see the new runner in its sorted
			// position.
			Sort();

			OnAdded(runner);
		}

		public void RemoveRunner(Runner runner)
		{
			Runners.Remove(runner);
			
			ManagerSingleton<BallGameModel>.Instance.SimulationObjects.Remove(runner);
			
			runner.OnActiveStateChanged -= OnRunnerStateChanged;

			// Handlers get the runner before it is disposed.
			OnRemoved(runner);

			runner.Dispose();
		}

		public void ForEach(Action<Runner> predicate)
		{
			// An empty list leaves the action uncalled.
			if(Runners != null && Runners.Count > 0)
				Runners.ForEach(r =>  predicate(r));
		}

		void OnRunnerStateChanged()
		{
			Sort();
		}
		
		void Sort()
		{
			Runners.Sort(_comparer);
		}

		public Runner GetNextActiveRunner( Runner runner )
		{
			// Next walks the reversed view and previous walks the forward view, because the
			// comparer orders runners by descending start value.
			return GetNextRunner(runner, this.ActiveRunnersReverse);
		}

		public Runner GetPreviousActiveRunner( Runner runner )
		{
			return GetNextRunner(runner, this.ActiveRunners);
		}
		
		/// <summary>
		/// Returns the item just after the given runner in the view, or null if the runner is last
		/// or not in the view at all.
		/// </summary>
		private Runner GetNextRunner( Runner runner, ListExtension.Filter<Runner> runnerList )
		{
			bool found = false;

			foreach ( var item in runnerList )
			{
				if ( found )
				{
					return item;
				}

				if ( item == runner )
				{
					found = true;
				}
			}
			
			return null;
		}

		public Runner GetRunnerAtBase( eBaseType baseType )
		{
			foreach ( Runner runner in ActiveRunners )
			{
				if ( runner.IsAtLocation(baseType) )
				{
					return runner;
				}
			}
			
			return null;
		}

		public int CompareStartBase(Runner firstRunner, Runner secondRunner)
		{
			return _comparer.Compare(firstRunner, secondRunner);
		}

		#region Predicate Methods

		private bool PredicateActiveRunner( Runner runner )
		{
			return runner.ActiveState == Runner.eActiveState.Active;
		}
		
		private bool PredicateActiveRunnerWithoutBatter( Runner runner )
		{
			// Active runners standing on home plate are left out.
			return PredicateActiveRunner(runner) && ( !(runner.CurrentBase.BaseType == eBaseType.ke_HomePlate) );
		}

		private bool PredicateInactiveRunner(Runner runner)
		{
			return runner.ActiveState == Runner.eActiveState.Inactive;
		}

		private bool PredicateBattedInRunner(Runner runner)
		{
			return runner.ActiveState == Runner.eActiveState.BattedIn;
		}

		private bool PredicateRetiredRunner(Runner runner)
		{
			return runner.ActiveState == Runner.eActiveState.Retired;
		}

		#endregion

		#region Comparer
		
		private class RunnerComparer : IComparer<Runner>
		{
			private const int HomePlateLocation = 3;

			public RunnerComparer() { }

			/// <summary>
			/// Start types are cast to int, and home plate (3) becomes -1 so it sorts after every
			/// non-negative value. For values 1 and 2 the result is 1-2 = -1, so 2 comes first.
			/// </summary>
			public int Compare(Runner first, Runner second)
			{
				var firstID = (int)(first.StartBase != null ? first.StartBase.Type : eThrowLocation.ke_None);
				if ( firstID == HomePlateLocation )
				{
					firstID = -1;
				}
				
				var secondID = (int)(second.StartBase != null ? second.StartBase.Type : eThrowLocation.ke_None);
				if ( secondID == HomePlateLocation )
				{
					secondID = -1;
				}
				
				return secondID - firstID;
			}
		}
		#endregion
	}
}
