/*
 * A fielder action that adds nothing to FielderAction beyond its fielder.
 */
namespace Game
{
	public class EmptyAction : FielderAction
	{
		public EmptyAction(Fielder agent) : base(agent) { }
	}
}
