/*
 * Switches a player model between day and night materials. Each serialized TODMaterialPair holds a
 * day material, a night material and the skinned renderers it covers; PlayerModelMaterialSwap
 * forwards one day-or-night flag to every skin pair and then to the jersey pair.
 */
using System;
using UnityEngine;

[Serializable]
public class TODMaterialPair
{
    [SerializeField]
    private Material dayMaterial;

    [SerializeField]
    private Material nightMaterial;

    [SerializeField]
    private SkinnedMeshRenderer[] renderers;

    /// <summary>
    /// Assigns the chosen material to every listed renderer; when the material for that time of day
    /// is unset, the renderers keep whatever they had.
    /// </summary>
    public void SetTODMaterial(bool isDay)
    {
        if (renderers != null && renderers.Length > 0)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (isDay)
                {
                    if (dayMaterial != null)
                        renderers[i].material = dayMaterial;
                }
                else
                {
                    if (nightMaterial != null)
                        renderers[i].material = nightMaterial;
                }
            }
        }
    }
}

public class PlayerModelMaterialSwap : MonoBehaviour
{
    [SerializeField]
    private TODMaterialPair[] skinMaterialPairs;

    [SerializeField]
    private TODMaterialPair jerseyMaterialPair;

    /// <summary>
    /// Skin pairs are switched in array order before the jersey pair; a null or empty skin array
    /// skips straight to the jersey.
    /// </summary>
    public void SetPlayerTODMaterial(bool isDay)
    {
        if (skinMaterialPairs != null && skinMaterialPairs.Length > 0)
        {
            for (int i = 0; i < skinMaterialPairs.Length; i++)
            {
                skinMaterialPairs[i].SetTODMaterial(isDay);
            }
        }
        if (jerseyMaterialPair != null)
        {
            jerseyMaterialPair.SetTODMaterial(isDay);
        }
    }
}
