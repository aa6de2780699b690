/*
 * Debug object page with an empty title wrapping a Runner; Runner casts Object back, giving null
 * for non-runners.
 */
using System;

namespace Game.debug
{
    public class RunnerPage : GameFramework.debug.control.ObjectPage
    {
		public RunnerPage(Runner runner)
			: base( string.Empty, runner )
		{
		}

        #region properties
        public Runner Runner
        {
            get { return Object as Runner; }
        }
        #endregion
    }
}
