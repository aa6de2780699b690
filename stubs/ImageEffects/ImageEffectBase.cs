// Stand-in for ImageEffectBase (the engine's standard image effects package): the base of a camera
// effect that draws the camera's picture again through a shader's material. Nothing is rendered:
// it holds the shader and makes the material from it when first asked.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;

	private Material m_Material;

	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shader);
			}
			return m_Material;
		}
	}
}
