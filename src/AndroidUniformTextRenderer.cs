/*
 * Copies one frame from the camera on the same object into a readable texture. It then disables
 * the camera and calls TextureReadyCallback so a listener can read TextureResult.
 */
using System;
using UnityEngine;

public class AndroidUniformTextRenderer : MonoBehaviour
{
    public static AndroidUniformTextRenderer Instance;

    public Action TextureReadyCallback = () => {};
    public Texture2D TextureResult;

    private Camera _camera;

    public void Awake()
    {
        Instance = this;
        _camera = gameObject.GetComponent<Camera>();
    }

    public void OnPostRender()
    {
        RenderTexture currentRT = RenderTexture.active;

        RenderTexture.active = _camera.targetTexture;

        TextureResult = new Texture2D(_camera.targetTexture.width, _camera.targetTexture.height, TextureFormat.ARGB32, false);
        TextureResult.wrapMode = TextureWrapMode.Clamp;
        TextureResult.ReadPixels(new Rect(0, 0, TextureResult.width, TextureResult.height), 0, 0);
        TextureResult.Apply();

        RenderTexture.active = currentRT;

        // Disabling the camera stops further OnPostRender calls, so the capture runs once each
        // time the camera is enabled.
        _camera.enabled = false;

        TextureReadyCallback();
    }
}
