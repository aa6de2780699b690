/*
 * Sets the mipmap bias of textures used by this object's MeshRenderer, one bias value per material
 * slot, for each texture property named in MaterialSamplerNames. Awake fills defaults of one zero
 * bias per shared material and the single property _MainTex, and Start then applies them to shared
 * materials without warnings. Each bias passes through GraphicsSettings.ConvertTextureBias, so
 * shader quality below Medium forces it to 0. getTextures lists which texture each slot and
 * property resolves to.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class MipMapBias : MonoBehaviour
{
    // Mipmap bias for each material of the mesh
    public float[] Bias;

    public string[] MaterialSamplerNames;

    // mesh renderer that is being effected
    private MeshRenderer targetMesh;

    private float[] previousBias;
    private bool changedBias;

    /// <summary>
    /// Every inner loop runs to Bias.Length and indexes the renderer's materials by slot, so the
    /// renderer needs at least as many materials as Bias has entries or the indexing throws.
    /// </summary>
    public void ApplyBias(bool shared, bool printWarning=true)
    {
        previousBias = new float[Bias.Length];
        for (int i = 0; i < Bias.Length; i++)
        {
            if (previousBias[i] != Bias[i]) { changedBias = false; }
            previousBias[i] = Bias[i];
        }
    
        // The renderer is looked up once and kept; if it is missing, or no property names are set,
        // nothing is applied.
        if (targetMesh == null)
        { targetMesh = GetComponent<MeshRenderer>(); }
        if ((targetMesh == null) || (MaterialSamplerNames == null))
        {
            Debug.Log("MipMapBias::ApplyBias() - state invalid. Not applying");
            return;
        }

        for (int index = 0; index < MaterialSamplerNames.Length; index++ )
        {
            if (MaterialSamplerNames[index] != null)
            {
                // Gathers one texture per material slot for the current property; a slot whose
                // material has nothing under that property falls back to its _MainTex.
                Texture[] targetTextures = new Texture[Bias.Length];
                if (shared)
                {
                    for (int i = 0; i < targetTextures.Length; i++)
                    {
                        targetTextures[i] = targetMesh.sharedMaterials[i].GetTexture(MaterialSamplerNames[index]);
                        if (targetTextures[i])
                        {
                            targetTextures[i] = targetMesh.sharedMaterials[i].GetTexture(MaterialSamplerNames[index]);
                        }
                        else
                        {
                            targetTextures[i] = targetMesh.sharedMaterials[i].GetTexture("_MainTex");
                        }


                    }
                }
                else
                {
                    // The property is looked up on the shared material, but the texture is read
                    // from renderer.materials, which in Unity returns per-renderer material
                    // instances.
                    for (int i = 0; i < targetTextures.Length; i++)
                    {
                        targetTextures[i] = targetMesh.sharedMaterials[i].GetTexture(MaterialSamplerNames[index]);
                        if (targetTextures[i])
                        {
                            targetTextures[i] = targetMesh.materials[i].GetTexture(MaterialSamplerNames[index]);
                        }
                        else
                        {
                            targetTextures[i] = targetMesh.materials[i].GetTexture("_MainTex");
                        }
                    }
                }

                if (targetTextures != null)
                {
                    for (int i = 0; i < Bias.Length; i++)
                    {
                        if (targetTextures[i])
                        {
                            // mipMapBias belongs to the texture itself, so every material and
                            // object using that texture sees the new bias.
                            targetTextures[i].mipMapBias = GraphicsSettings.ConvertTextureBias(Bias[i]);
                        }
                    }
                }
                else if (printWarning)
                {
                    Debug.Log("MipMapBias::ApplyBias() - Cannot find sampler " + MaterialSamplerNames[index] + ". Not applying");
                }
            }
        }
    }

    /// <summary>
    /// A null Bias is sized from the shared material count, which needs a MeshRenderer here; all
    /// entries start at 0.
    /// </summary>
    public void Awake()
    {
        if (Bias == null)
        {
            Bias = new float[GetComponent<MeshRenderer>().sharedMaterials.Length];
        }
        if (MaterialSamplerNames == null)
        {
            MaterialSamplerNames = new string[1];
            MaterialSamplerNames[0] = "_MainTex";
        }
    }
    
    /// <summary>
    /// Runs after Awake so the defaults exist; the false argument suppresses the missing-sampler
    /// message.
    /// </summary>
    void Start()
    {
		ApplyBias(true, false);
    }


    /// <summary>
    /// Rows are property names and columns material slots; each cell holds the texture's name or
    /// "Texture Not Found".
    /// </summary>
    public string[,] getTextures()
    {
        string[,] rStr = new string[MaterialSamplerNames.Length,Bias.Length];
        for (int i = 0; i < Bias.Length; i++)
        {
            for (int index = 0; index < MaterialSamplerNames.Length; index++)
            {
				if (GetComponent<MeshRenderer>().sharedMaterials[i].GetTexture(MaterialSamplerNames[index])) 
				{
					rStr[index,i] = GetComponent<MeshRenderer>().sharedMaterials[i].GetTexture(MaterialSamplerNames[index]).name;
				} else {
					rStr[index,i] = "Texture Not Found";
				}
            }
        }
        return rStr;
    }
     
}
