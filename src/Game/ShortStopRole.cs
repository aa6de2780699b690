/*
 * Shortstop role: uses the baseman role's behaviour unchanged.
 */
namespace Game
{
	public class ShortStopRole : BasemanRole
	{
		public ShortStopRole(Fielder fielder) : base(fielder)
		{
		}
	}
}
