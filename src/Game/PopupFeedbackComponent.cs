/*
 * Tracks one pending popup context transition and, once that transition's leave task is done,
 * reads the button selection stored for its popup id in PopupTransitionMap, clears it, and raises
 * onTransitionCompleted with the button data and device. Owners call RunTransition right after
 * requesting the popup. Enter and Leave drop any pending transition, so nothing fires across
 * separate visits to the context.
 */
using UnityEngine;

namespace Game
{
    public class PopupFeedbackComponent : GFContextLib.GFContextComponent
    {
        /// <summary>
        /// Initialized to an empty delegate so raising it needs no null check, even with no
        /// subscribers.
        /// </summary>
        public event System.Action<PopupTransitionMap.ePopupTransition, PopupButtonData, GameFramework.Device> onTransitionCompleted = delegate {};

        public PopupFeedbackComponent() : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextLib.GFContextRunScope.eRunWhenEntered)
        {
        }

        public PopupTransitionMap.ePopupTransition TransitionId { get { return _transitionId; } }


        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            ResetTransition();
            return AsyncTaskMgr.DoneInstance;
        }


        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            ResetTransition();
            return AsyncTaskMgr.DoneInstance;
        }


        protected override void Run(float aDeltaTime)
        {
            // Polled each frame. The transition id is copied before ResetTransition clears it. If
            // no selection was recorded, the transition is dropped without raising the event.
            if (_popupTransition != null && _popupTransition.LeaveContextTask.IsDone)
            {
                PopupTransitionMap.ePopupTransition transitionId = _transitionId;
                EventData.ItemSelectionData selection = PopupTransitionMap.GetPopupFeedback(transitionId);
                PopupTransitionMap.ResetPopupFeedback(transitionId);

                ResetTransition();

                if (selection != null)
                {
                    PopupButtonData data = selection.Object as PopupButtonData;
                    GameFramework.Device device = selection.Device;

                    onTransitionCompleted(transitionId, data, device);
                }
            }
        }


        private void ResetTransition()
        {
            _popupTransition = null;
            _transitionId = PopupTransitionMap.ePopupTransition.None;
        }


        public void RunTransition(GFContextLib.GFContextMgr.ContextTransition transition, PopupTransitionMap.ePopupTransition transitionId)
        {
            // Starting a new transition replaces the pending one, so feedback stored for the old
            // id is discarded first.
            if (_popupTransition != null)
            {
                PopupTransitionMap.ResetPopupFeedback(_transitionId);
            }

            _popupTransition = transition;
            _transitionId = transitionId;
        }


        private GFContextLib.GFContextMgr.ContextTransition _popupTransition = null;
        private PopupTransitionMap.ePopupTransition _transitionId = PopupTransitionMap.ePopupTransition.None;
    }
}
