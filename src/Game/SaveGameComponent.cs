/*
 * Context component registered with run scope eRunNone that invokes an optional completion
 * callback when its context is left, before the base Leave.
 */
using UnityEngine;

using Game.SaveGame;
using GFAsyncLib;

namespace Game
{
    public class SaveGameComponent : GFContextLib.GFContextComponent
    {
        public delegate void OnCompleted();

        public SaveGameComponent(OnCompleted onCompleted)
			: base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextLib.GFContextRunScope.eRunNone)
        {
			_onCompleted = onCompleted;
        }

        protected override GFAsyncTask Enter(uint actionTask)
        {
			GFAsyncTask result = base.Enter(actionTask);

			return result;
		}

        protected override GFAsyncTask Leave(uint actionTaskUid)
        {
			// A null callback is allowed and is skipped.
			if (_onCompleted != null)
			{
				_onCompleted();
			}
			return base.Leave(actionTaskUid);
		}

		private OnCompleted _onCompleted;
    }
}
