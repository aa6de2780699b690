using GameFramework.debug.control;

namespace Game.debug
{
	/// <summary>
	/// Page for Fielder.
	/// </summary>
	public class FielderPage : ObjectPage
	{
		/// <summary>
		/// FielderCollectionPage creates one of these per fielder when its collection is set.
		/// </summary>
		public FielderPage(Fielder fielder) : base(string.Empty)
		{
		}
	}
}
