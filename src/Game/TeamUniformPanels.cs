using UnityEngine;

namespace Game
{
	/// <summary>
	/// Holds the left and right team panels and the spotlights of the top views.
	/// </summary>
	public class TeamUniformPanels : MonoBehaviour
	{
		/**
		 * @brief			The object containing the 2 panels, left and right
		 */	
		[SerializeField]
		private TeamPanel[]		_teamPanel;
		public TeamPanel[] TeamPanel
		{
			get	{ return _teamPanel; }
		}

		/**
		 * @brief			All the spotlights in the top views
		 * @details			Used to disable when in 3D view (for each team sides)
		 */
		[SerializeField]
		private GameObject[]	_spotLights;
		public GameObject[] SpotLights
		{
			get	{ return _spotLights; }
		}


		/**
		 * @brief			Disable all the spotlights
		 * @details			Used to disable the light when showing the 3D object
		 */
		public void DisableSpotsLight()
		{
			foreach( GameObject spotLight in SpotLights )
			{
				if( spotLight != null )
					spotLight.SetActive( false );
			}
		}
	}
}
