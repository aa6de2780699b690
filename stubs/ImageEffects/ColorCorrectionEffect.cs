// Stand-in for ColorCorrectionEffect (Unity standard assets image effects): a camera image effect that the game
// only switches on and off. Nothing is rendered, so the component does nothing.
using UnityEngine;

public class ColorCorrectionEffect : MonoBehaviour
{
}
