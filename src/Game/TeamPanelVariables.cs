using UnityEngine;


namespace Game
{
	/// <summary>
	/// Access to common fields in the uiObject for Team Panel View
	/// </summary>
	public class TeamPanelVariables : MonoBehaviour
	{
		#region Public Fields

		/// <summary>
		/// The side of the team on away or home
		/// </summary>
		[SerializeField]
		public eTeamSelectSide TeamSelectSide;

		/// <summary>
		/// Serialized reference assigned in the prefab inspector.
		/// </summary>
		[SerializeField]
		public UITexture BackgroundTexture;

		[SerializeField]
		public GameObject AnimatedVerticalBarContainer;

		/// <summary>
		/// The panel's root object, assigned in the inspector rather than derived from this
		/// component's transform.
		/// </summary>
		[SerializeField]
		public GameObject RootOfThisTeamPanel;

		#endregion
	}
}
