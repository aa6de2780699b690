/*
 * Unity requires a Camera on the same GameObject as this component.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ViewportAdjusterListener : MonoBehaviour
{
    private void Start()
    {
    }
}
