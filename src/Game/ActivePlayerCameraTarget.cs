using UnityEngine;

namespace Game
{
	/// <summary>
	/// Follows the fielder the user controls now (the focused fielder), whichever it is at each
	/// read; not valid while no fielder has the focus.
	/// </summary>
	public class ActivePlayerCameraTarget : ICameraTarget
	{
		private bool _destroyed = false;

		private Fielder ActivePlayer
		{
			get
			{
				if (_destroyed || !ManagerSingleton<BallGameModel>.IsValid() || ManagerSingleton<BallGameModel>.Instance.FielderDispatcher == null)
				{
					return null;
				}
				return ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.FocusedFielder;
			}
		}

		public Vector3 Position
		{
			get { return ActivePlayer.GetPosition(); }
		}

		public bool Valid
		{
			get { return ActivePlayer != null; }
		}

		public void Destroy()
		{
			_destroyed = true;
		}
	}
}
