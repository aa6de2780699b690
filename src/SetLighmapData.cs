/*
 * In Awake, in the editor too, copies a stored lightmap index and scale-offset onto the assigned
 * renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetLighmapData : MonoBehaviour {

    public Renderer renderer;
    public Vector4 lightmapOffset;
    public int lightmapIndex;

	// Use this for initialization
	void Awake () {
	
        if (renderer != null)
        {
            renderer.lightmapIndex = lightmapIndex;
            renderer.lightmapScaleOffset = lightmapOffset;
        }

	}
}
