/*
 * An achievement tracker that adds nothing to BaseAchievementTracker beyond a parameterless
 * constructor.
 */
namespace Game
{
	public class XboLiveStatsTracker : BaseAchievementTracker
	{
		public XboLiveStatsTracker() { }
	}
}
