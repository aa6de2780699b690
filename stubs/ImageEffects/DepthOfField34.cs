// Stand-in for DepthOfField34 (the engine's standard image effects package): the camera's depth of
// field effect. Nothing is rendered; the game only finds the component on its camera by type and
// switches it on and off.
using UnityEngine;

public class DepthOfField34 : MonoBehaviour
{
}
