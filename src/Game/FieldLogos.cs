using UnityEngine;
using GameFramework;

namespace Game
{
	/// <summary>
	/// Container for interactive field logos that can be turned on and off
	/// </summary>
	public class FieldLogos : MonoBehaviour
	{
		public enum LogoType
		{
			OPENING_DAY = 0,
			ALL_STAR_GAME,
			POST_SEASON,
			WORLD_SERIES
		};

		/// <summary>
		/// Entries must follow LogoType order, since each type's int indexes this array.
		/// </summary>
		[SerializeField] private GameObject[] _logoList;
		
		private void Awake()
		{
		}

		public void ActivateLogo(LogoType eType)
		{
			_logoList[(int)eType].SetActive(true);
		}

		public void DeActivateLogo(LogoType eType)
		{
			_logoList[(int)eType].SetActive(false);
		}

		public void ToggleActive(LogoType eType)
		{
			// Flips the logo from its own active state, not its hierarchy state.
			if (_logoList[(int)eType].activeSelf)
			{
				// Deactivate Logo
				DeActivateLogo(eType);
			}
			else
			{
				// Activate Logo
				ActivateLogo(eType);
			}
		}

	}
}
