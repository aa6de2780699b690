/*
 * After the attached camera renders, draws two blue lines from the origin at height y, one running
 * 100 units along X and one 100 units along Z. It uses an alpha-blended, depth-write-off material
 * that is built once from inline shader source on first use and hidden from the scene.
 */
using UnityEngine;

public class FoulBallLinesRenderer : MonoBehaviour
{
	private Material material;

    public float y = 0.005f;
	
	
	void OnPostRender() 
	{
        if (!material)
        {
			material = new Material("Shader \"Lines/Colored Blended\"{" +
			"   SubShader" +
			"    {" +
			"       Pass" +
			"       {" +
			"           Blend SrcAlpha OneMinusSrcAlpha " +
			"           ZWrite Off Cull Off Fog { Mode Off } " +
			"           BindChannels" +
			"           {" +
			"               Bind \"vertex\", vertex Bind \"color\", color" +
			"           }" +
			"       }" +
			"   }" +
			"}");
            material.hideFlags = HideFlags.HideAndDontSave;
            material.shader.hideFlags = HideFlags.HideAndDontSave;
		}
		material.SetPass(0);
		
		GL.Begin(GL.LINES);

        GL.Color(new Color(0.0f, 0.0f, 1.0f, 1.0f));

		GL.Vertex3(0.0f, y, 0f); 
		GL.Vertex3(100.0f, y, 0.0f);
		GL.Vertex3(0, y, 0.0f);
		GL.Vertex3(0, y, 100.0f);
		GL.End();
    }
}
