using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Tests that drive the engine stand-in's global state (objects, scenes, frame loop, preferences)
	/// run one at a time in this collection.
	/// </summary>
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection
	{
	}
}
