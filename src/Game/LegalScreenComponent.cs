/*
 * Shows the legal screen when its context is entered and, after kLegalScreenDelay (2 seconds) of
 * Run ticks, requests the initial loading context. Enter starts a TaskSequence of a timer and a
 * delegate, which Run advances with each frame's delta time.
 */
using GFContextLib;
using GameFramework;

namespace Game
{
    public class LegalScreenComponent : GFContextComponent
    {
        private const float kInitialDelay = 0.2f;
        private const float kRBILogoDelay = 5.5f;
        private const float kLegalScreenDelay = 2.0f;
        private TaskSequence _task;
        private GameFramework.VideoPlayer.IVideoPlayer _videoPlayer;

        #region Constructor

        public LegalScreenComponent() : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenActive)
        {
        }

        #endregion
    	
        #region GFContextComponent members

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            // Start Primary Task
            OnShowLegalScreen();
            // The delegate step follows the timer step, so the transition is requested only once
            // the delay has passed.
            _task = new TaskSequence(
                new TimerTask(kLegalScreenDelay),
                new DelegateTask(() => { OnLegalScreenFinished(); })
                );

            return base.Enter(aActionTask);
        }

    	protected override void Run(float aDeltaTime)
        {
            base.Run(aDeltaTime);

            if (_task != null)
            {
                GameFramework.Task.Status status = _task.Execute(aDeltaTime);

                // Dropping the sequence after it succeeds keeps Run from executing the finished
                // sequence again.
                if (status == GameFramework.Task.Status.Succeeded)
                {
                    _task = null;
                }
            }

            if (_videoPlayer != null)
            {
                if(InputManagerAbstractionLayer.Instance.GetButtonUp("UI_Select_C0") || 
                    InputManagerAbstractionLayer.Instance.GetButtonUp("UI_Back_C0"))
                {
                    _videoPlayer.Stop();
                    _videoPlayer.Execute(aDeltaTime);
                    _videoPlayer = null;                
                }
                else
                {
                    _videoPlayer.Execute(aDeltaTime);
                }
            }
        }

    	protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            return base.Leave(aActionTask);
        }

        #endregion

        #region Events
        private void OnShowLegalScreen()
        {
            UIScreenFactory.LegalScreenViewInstance.ShowLegalScreen();
        }
        
        private void OnLegalScreenFinished()
        {
            // Called by the sequence's delegate step, after the legal screen has been shown for
            // the delay.
            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInitialLoadingContext); 
        }
        #endregion
    }
}
