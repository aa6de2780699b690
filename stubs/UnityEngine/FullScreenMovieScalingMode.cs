// Stand-in for UnityEngine.FullScreenMovieScalingMode (engine): how a full-screen movie is scaled.
namespace UnityEngine
{
    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }
}
