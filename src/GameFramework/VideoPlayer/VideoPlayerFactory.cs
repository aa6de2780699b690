/*
 * Returns a new VideoPlayer typed as IVideoPlayer, so callers depend only on the interface.
 */
using GameFramework.VideoPlayer;

namespace GameFramework.VideoPlayer
{
	public static class VideoPlayerFactory
	{
	    //-------------------------------------------------------
		public static IVideoPlayer CreateVideoPlayer()
		{
			return new VideoPlayer();
		}
	}
}
