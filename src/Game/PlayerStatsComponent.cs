/*
 * Runs the player stats screen. Enter subscribes to the view's UI events, sets the default team,
 * caches PlayerStatsVariables and fills the scroll list. Run keeps the scroll arrows' alpha equal
 * to the scrollbar's and clears the directional-input flag once the input returns to centre. A
 * back event returns to the context passed to the constructor.
 */
using UnityEngine;
using GFAsyncLib;
using GFContextLib;
using GameFramework;

namespace Game
{
	public class PlayerStatsComponent : MultiplayerManagerCallbackListenerComponent
	{
		protected GameFlowContextMgr.ContextUid _prevContext;

		/// <summary>
		/// Cleared by Run when, while this context is focused or focusing, the input quadrant for
		/// the context's device is None.
		/// </summary>
		private bool _directionalInputPressed = false;
        private PlayerStatsVariables _playerStatsVariables;

		public PlayerStatsComponent(GameFlowContextMgr.ContextUid prevContext ) : base ( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), GFContextRunScope.eRunWhenActive ) 
		{
			_prevContext = prevContext;
		}

		private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			UIScreenFactory.PlayerStatsViewInstance.OnUIScreenViewEvent += OnUICallback;
            UIScreenFactory.PlayerStatsViewInstance.SetDefaultTeam();
            _playerStatsVariables = UIScreenFactory.PlayerStatsViewInstance.uiObject.GetComponent<PlayerStatsVariables>();
            UIScreenFactory.PlayerStatsViewInstance.FillScrollList();

			base.Enter(aActionTask);

			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
			UIScreenFactory.PlayerStatsViewInstance.OnUIScreenViewEvent -= OnUICallback;

			base.Leave(aActionTask);

			return AsyncTaskMgr.DoneInstance;
		}

		protected override void Run(float aDeltaTime)
		{
			base.Run(aDeltaTime);

		    // The variables component is null if the view object has none; the arrows then keep
		    // their own alpha.
		    if (_playerStatsVariables != null)
		    {
		        _playerStatsVariables.ScrollbarUpArrow.alpha = _playerStatsVariables.ScrollbarForeground.alpha;
		        _playerStatsVariables.ScrollbarDownArrow.alpha = _playerStatsVariables.ScrollbarForeground.alpha;
            }

			if (Context.FocusStatus != GFContextFocusStatus.eUnfocused && Context.FocusStatus != GFContextFocusStatus.eUnfocusing 
				&& _directionalInputPressed) 
			{
				var quadrant = InputUtils.GetInputQuadrant((int)Context.UserData, false);

				switch(quadrant)
				{
				case InputUtils.eInputQuadrant.None:
					_directionalInputPressed = false;
					break;
				default:
					break;
				}
			}
		}

        /// <summary>
        /// Reports the stats view's primary device as this component's device.
        /// </summary>
        protected override Device GetDevice()
		{
			return UIScreenFactory.PlayerStatsViewInstance.PrimaryDevice;
		}

		private void OnUICallback(UIEventID eventId, object obj)
		{
			// Only events whose payload is a UIScreenView are handled. Back unhooks first, so a
			// repeated back press during the transition is not acted on again.
			UIScreenView target = obj as UIScreenView;

			if( target != null ) 
			{
				var device = target.PrimaryDevice;

				switch( eventId ) {
				case UIEventID.eNavBack:
					UIScreenFactory.PlayerStatsViewInstance.OnUIScreenViewEvent -= OnUICallback;
					ContextMgr.RequestContextTransition( (uint)_prevContext, (uint)GFContextMgr.ContextTransitionId.eDefault, device);
					break;

				default:
					break;
				}
			}
		}
	}
}
