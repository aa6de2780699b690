// Stand-in for ImageEffectBase (Unity standard assets image effects): base of a camera image effect
// that draws with its own material. Nothing is rendered; the material only holds the values set on it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    private Material m_Material;

    protected Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material((Shader)null);
            }
            return m_Material;
        }
    }
}
