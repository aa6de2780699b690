// Stand-in for UnityEngine.FullScreenMovieControlMode (engine): controls shown over a full-screen movie.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }
}
