/*
 * Exposes a directional light and a spot light set in the inspector, so other code can reach the
 * UI's 3D lighting through read-only properties.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
//-----------------------------------------------------------------------
public class UI3DLights : MonoBehaviour
{
    [SerializeField] private Light _directionalLight = null;
    [SerializeField] private Light _spotLight = null;

	public Light DirectionalLight { get { return _directionalLight; } }
	public Light SpotLight { get { return _spotLight; } }
}

}
