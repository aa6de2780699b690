/*
 * Sets the scene's global ambient light to the inspector color on wake.
 */
using UnityEngine;

public class MobileSceneRenderSettingsOptimizer : MonoBehaviour
{
  public Color AmbiantColor;

  public void Awake()
  {
    RenderSettings.ambientLight = AmbiantColor;
  }
}
