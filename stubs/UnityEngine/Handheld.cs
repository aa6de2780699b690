// Stand-in for UnityEngine.Handheld (engine): phone features. A full-screen movie is not shown: the file
// is named in the log and the call returns at once, as after a movie the player skipped.
namespace UnityEngine
{
    public sealed class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("PlayFullScreenMovie: " + path);
            return true;
        }
    }
}
