/*
 * On wake, sets the skinned mesh's light probe use from the active scene name, then removes this
 * component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DayAndNightMaterialChanger : MonoBehaviour
{

  void Awake()
  {
    SkinnedMeshRenderer mr = GetComponent<SkinnedMeshRenderer>();
    if (mr != null)
    {
      // Scene names ending in "_D" turn probes off.
      if (SceneManager.GetActiveScene().name.EndsWith("_D") == true)
        mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
      else
        mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.BlendProbes;
    }
    Destroy(this);
  }
}
