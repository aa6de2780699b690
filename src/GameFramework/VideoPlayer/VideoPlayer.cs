/*
 * Plays a movie from the application package through the SellariaMoviePlayer singleton and relays
 * its finish event as OnPlayCompleted; Stop and Execute do nothing.
 */
using UnityEngine;
using GameFramework;


namespace GameFramework.VideoPlayer
{
    public class VideoPlayer : IVideoPlayer
    {
        public event PlayCompleted OnPlayCompleted = () => {};
        
        //---------------------------------------------------------------
        public VideoPlayer()
        {
        }
        
        //---------------------------------------------------------------
        public void Play(string path)
        {
            // Subscribed before PlayMovie because PlayMovie can raise the finish event
            // synchronously when the file cannot be prepared.
            SellariaMoviePlayer.Instance.OnMovieDidFinished += OnMovieDidFinished;
            // The "jar:" prefix makes SellariaMoviePlayer unpack path from the application package
            // before playing.
            SellariaMoviePlayer.Instance.PlayMovie("jar:" + path, 1);
        }

        //---------------------------------------------------------------
        public void Stop()
        {
        }

        //---------------------------------------------------------------
        public void Execute(float deltaTime)
        {
        }

        #region Event Listeners

        //---------------------------------------------------------------
        public void OnMovieDidFinished()
        {
            // Unsubscribed first so that a later movie's finish does not fire this player's
            // OnPlayCompleted again.
            SellariaMoviePlayer.Instance.OnMovieDidFinished -= OnMovieDidFinished;
            OnPlayCompleted();
        }

        #endregion
    }
}
