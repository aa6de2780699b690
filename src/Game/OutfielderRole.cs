/*
 * Outfielder role: uses the baseman role's behaviour unchanged.
 */
namespace Game
{
	public class OutfielderRole : BasemanRole
	{
		public OutfielderRole(Fielder fielder) : base(fielder)
		{
		}
	}
}
