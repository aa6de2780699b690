/*
 * Plays a configured list of boot videos one after another when its context is entered, then
 * requests a transition to the legal screen context. Entering resets the index to zero, subscribes
 * to the player's completion event and starts the first video. Each completion advances the index
 * and plays the next one. Run feeds frame time to the player, and Leave removes the completion
 * handler.
 */
using GFAsyncLib;
using UnityEngine;
using GFContextLib;
using GameFramework.VideoPlayer;

namespace Game
{
    public class LogosComponent : GFContextComponent
    {
        IVideoPlayer _videoPlayer;
        int _currentVideoIndex;
        public bool isVideoFinished = true;

        public LogosComponent()
              : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
        {
             _videoPlayer = VideoPlayerFactory.CreateVideoPlayer();
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            _currentVideoIndex = 0;
            _videoPlayer.OnPlayCompleted += new PlayCompleted(this.OnPlayVideoCompleted);
            PlayCurrentIndex();

            return base.Enter(aActionTask);
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            // A new delegate still unsubscribes the handler added in Enter, because delegates
            // compare equal by target and method.
            _videoPlayer.OnPlayCompleted -= new PlayCompleted(this.OnPlayVideoCompleted);
            return base.Leave(aActionTask);
        }
        
        protected override void Run(float aDeltaTime)
        {
            _videoPlayer.Execute(aDeltaTime);
        }

         void PlayCurrentIndex()
        {
            string[] _bootVideoNames = null;
            // If no boot videos are configured, the names stay null and the else branch moves
            // straight to the transition.
            if(GlobalData.Instance.BootVideos!=null)
            {
                _bootVideoNames = GlobalData.Instance.BootVideos.Get();
            }
            //如果没配置，则直接跳过
            if(_bootVideoNames!=null && _currentVideoIndex<_bootVideoNames.Length)
            {
                _videoPlayer.Play(_bootVideoNames[_currentVideoIndex]);
                //手机端不会马上接管背景，会留下一个空背景帧，这里手工执行一次Exceute
                _videoPlayer.Execute(0);
            }
            else
            {
                // With two names, completions move the index from 0 to 1 to 2, and at 2 the index
                // check fails, so the sequence ends here.
                OnVideoSequenceCompleted();
            }
        }

        void OnPlayVideoCompleted()
        {
            _currentVideoIndex++;
            PlayCurrentIndex();
        }

        void OnVideoSequenceCompleted()
        {
            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eLegalScreenContext, (uint)GFContextMgr.ContextTransitionId.eDefault, null, true);
        }

    }
}
