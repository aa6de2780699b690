using GFAsyncLib;
using GFContextLib;

namespace Game
{
	/// <summary>
	/// Requests a transition to the given game flow context when the owning context is entered.
	/// </summary>
	public class TransitToComponent : GFContextLib.GFContextComponent
	{
		private GameFlowContextMgr.ContextUid _context;
		private bool _transitionOnContextChange;

		public TransitToComponent( GameFlowContextMgr.ContextUid context, bool transitionOnContextChange = false )
			: base( new ActionTaskCount( 0, 0, 1, 0, 0, 0 ), 0 )
		{
			_context = context;
			_transitionOnContextChange = transitionOnContextChange;
		}

		/// <summary>
		/// Requests the transition at most once per enter. A pending transition blocks it unless
		/// the flag forces it, so an earlier request is not overridden.
		/// </summary>
		protected override GFAsyncTask Enter( uint actionTask )
		{
			// only transition when nothing else is pending, unless forced
			if( _transitionOnContextChange || ContextMgr.PendingContextTransitionCount == 0 )
			{
				// Passes the owning context's user data through so the target context receives the
				// same payload.
				ContextMgr.RequestContextTransition( (uint)_context, 0, Context.UserData, true );
			}

			return base.Enter( actionTask );
		}
	}
}
