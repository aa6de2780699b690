// Stand-in for AmplifyColorEffect (Amplify Color): the camera's colour-grading effect, which the
// game only switches on and off. Nothing is rendered, so the component does nothing.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
}
