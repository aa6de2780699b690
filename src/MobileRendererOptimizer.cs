/*
 * On wake, replaces shaders on this renderer's shared materials slot by slot, skipping null
 * entries, and turns shadow casting and receiving off.
 */
using UnityEngine;

public class MobileRendererOptimizer : MonoBehaviour
{
  public Shader[] ShaderToUse;

  public void Awake()
  {
    Renderer currentRenderer = GetComponent<Renderer>();

    for (int i = 0; i < ShaderToUse.Length; ++i)
    {
      if (ShaderToUse[i] != null)
      {
        currentRenderer.sharedMaterials[i].shader = ShaderToUse[i];
      }
    }

    currentRenderer.receiveShadows = false;
    currentRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
  }
}
