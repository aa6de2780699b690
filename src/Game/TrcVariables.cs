/*
 * Empty MonoBehaviour component that TrcView looks up on its screen object.
 */
using UnityEngine;

namespace Game
{
	public class TrcVariables : MonoBehaviour
	{
	}
}
