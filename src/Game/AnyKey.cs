/*
 * Context component that reports player input to a single callback. While entered, it listens to
 * the menu, back, play and view speech events, and on each Run frame it also polls the input
 * layer's anyKey flag. Enter subscribes the four handlers and Leave removes the same four, so
 * speech events reach the callback only between the two calls.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
	public class AnyKey : GFContextComponent
	{
		private OnAnyKey _onAnyKey;

		public AnyKey(OnAnyKey onAnyKey)
		: base(new ActionTaskCount(0,0,1,1,0,0), GFContextRunScope.eRunWhenActive)
		{
			_onAnyKey = onAnyKey;
			if(_onAnyKey == null)
			{
				throw new System.ArgumentNullException();
			}
		}

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			base.Enter(aActionTask);
			GlobalSpeechHelper.onMenu += CallOnAnyKey;
			GlobalSpeechHelper.onBack += CallOnAnyKey;
			GlobalSpeechHelper.onPlay += CallOnAnyKey;
			GlobalSpeechHelper.onView += CallOnAnyKey;
			return AsyncTaskMgr.DoneInstance;
		}

		protected void CallOnAnyKey()
		{
			if (_onAnyKey != null)
			{
				_onAnyKey();
			}
		}

		protected override void Run(float aDeltaTime)
		{
			// Re-applied on every frame before polling, so the speech commands stay forced for as
			// long as this component runs.
			GlobalSpeechHelper.ForceGlobalSpeechCommands(true, true, true, false, true);
			if (InputManagerAbstractionLayer.Instance.anyKey)
			{
				CallOnAnyKey();
			}
			base.Run(aDeltaTime);
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
			base.Leave(aActionTask);
			GlobalSpeechHelper.onMenu -= CallOnAnyKey;
			GlobalSpeechHelper.onBack -= CallOnAnyKey;
			GlobalSpeechHelper.onPlay -= CallOnAnyKey;
			GlobalSpeechHelper.onView -= CallOnAnyKey;
			return AsyncTaskMgr.DoneInstance;
		}

		public delegate void OnAnyKey();
	}
}
