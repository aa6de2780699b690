/*
 * AI fielder controller that adds no behaviour of its own: Execute and Reset only call the
 * BaseFielderController logic.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	public class AiFielderController : BaseFielderController
	{
		public AiFielderController( Fielder fielder ) : base( fielder )
		{}

		public override void Execute( float deltaTime )
		{
			base.Execute( deltaTime );
		}
		
		public override void Reset()
		{
			base.Reset();
		}
	}
}
