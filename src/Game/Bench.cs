using UnityEngine;

namespace Game
{
	/// <summary>
	/// A team's dugout in the stadium. It gives its place to the ball game model while it exists,
	/// so players can walk to it.
	/// </summary>
	public class Bench : Sellaria_GameObject
	{
		[SerializeField]
		private TeamSide _type;

		/// <summary>
		/// The team whose dugout this is.
		/// </summary>
		public TeamSide Type
		{
			get { return _type; }
		}

		protected override void Start()
		{
			base.Start();
			if (ManagerSingleton<BallGameModel>.IsValid())
			{
				ManagerSingleton<BallGameModel>.Instance.RegisterDugout(this);
			}
		}

		protected override void OnDestroy()
		{
			if (ManagerSingleton<BallGameModel>.IsValid())
			{
				ManagerSingleton<BallGameModel>.Instance.UnregisterDugout(this);
			}
			base.OnDestroy();
		}
	}
}
