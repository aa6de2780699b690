/*
 * Video playback: Play starts a video from a path, Stop halts it, Execute takes elapsed time, and
 * OnPlayCompleted fires when playback finishes.
 */
namespace GameFramework.VideoPlayer
{
    public delegate void PlayCompleted();

    public interface IVideoPlayer
    {
        event PlayCompleted OnPlayCompleted;

        void Stop();
        void Play(string path);
        void Execute(float deltaTime);
    }
}
