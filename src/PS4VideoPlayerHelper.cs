using UnityEngine;

/// <summary>
/// Must sit on a camera's GameObject, since Unity calls OnPreRender only there. Listeners run
/// before each render of that camera.
/// </summary>
public class PS4VideoPlayerHelper : MonoBehaviour
{
	public delegate void PreRenderDelegate();
	public event PreRenderDelegate onPreRender;

    private  void OnPreRender()
    {
     	// This function is only called for the component's camera.

		if( onPreRender != null )
		{
			onPreRender();
		}
    }
} 
