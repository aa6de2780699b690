/*
 * Debug page titled "Runners" that mirrors a RunnerCollection with one RunnerPage per runner.
 * Assigning the collection fills the pages, and the collection's OnAdded and OnRemoved events add
 * and remove them afterwards. Those later changes happen only while the config debug flag is set,
 * but the initial fill ignores the flag. Dispose assigns null, which removes all sub-pages and
 * unsubscribes.
 */
using GameFramework;

namespace Game.debug
{
    public class RunnerCollectionPage : GameFramework.debug.control.Page
    {
        #region constructor / dispose
        public RunnerCollectionPage( RunnerCollection runners )
            : base( "Runners" )
        {
            Runners = runners;
        }

        public override void Dispose()
        {
            Runners = null;
        }
        #endregion

        #region events
        private void OnAdded( Runner runner )
        {
            if( ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() )
            {
                Add( new RunnerPage( runner ) );
            }
        }

        private void OnRemoved( Runner runner )
        {
            if( ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() )
            {
                // Matches by Runner reference; if no page matches, nothing is removed.
                var page = FindPage( p => p is RunnerPage && ( p as RunnerPage ).Runner == runner ) as RunnerPage;
                if( page != null )
                {
                    Remove( page );
                }
            }
        }
        #endregion

        #region properties
        private RunnerCollection Runners
        {
            get { return __runners; }
            set
            {
                // Reassigning the same collection is a no-op, so handlers are never subscribed
                // twice.
                if( Runners != value )
                {
                    if( Runners != null )
                    {
                        // The old collection's pages are removed before its handlers are detached
                        // and the new collection's pages are added.
                        RemoveAllSubPages();

                        Runners.OnAdded -= OnAdded;
                        Runners.OnRemoved -= OnRemoved;
                    }

                    __runners = value;

                    if( Runners != null )
                    {
                        Runners.OnAdded += OnAdded;
                        Runners.OnRemoved += OnRemoved;

                        Runners.ForEach((r) =>
						{
							Add(new RunnerPage(r));
						});
                    }
                }
            }
        }
        #endregion

        #region data members
        private RunnerCollection __runners;
        #endregion
    }
}
