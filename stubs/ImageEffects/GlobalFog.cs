// Stand-in for GlobalFog (Unity standard assets image effects): the camera's height/distance fog
// effect, switched on and off by the game, whose fog mode type the game's render settings keep.
// Nothing is rendered, so the component does nothing.
using UnityEngine;

public class GlobalFog : MonoBehaviour
{
    public enum FogMode
    {
    }
}
