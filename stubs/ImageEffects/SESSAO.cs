// Stand-in for SESSAO (Sonic Ether screen-space ambient occlusion): the camera's screen-space
// ambient occlusion effect. Nothing is rendered; the game only finds the component on its camera by
// type and switches it on and off.
using UnityEngine;

public class SESSAO : MonoBehaviour
{
}
