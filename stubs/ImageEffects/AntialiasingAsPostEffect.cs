// Stand-in for AntialiasingAsPostEffect (the engine's standard image effects package): the camera's
// anti-aliasing effect. Nothing is rendered; the game only finds the component on its camera by
// type and switches it on and off.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}
