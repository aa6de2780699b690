/*
 * Overall context system state: idle, active or shutting down, stored as uint.
 */
namespace GFContextLib
{
	public enum GFContextSystemStatus : uint
	{
		eIdle,
		eActive,
		eShuttingDown
	}
}
