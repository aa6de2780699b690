// Stand-in for SESSAO (Sonic Ether screen-space ambient occlusion): a camera image effect that the
// game only switches on and off. Nothing is rendered, so the component does nothing.
using UnityEngine;

public class SESSAO : MonoBehaviour
{
}
