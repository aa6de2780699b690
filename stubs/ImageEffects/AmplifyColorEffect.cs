// Stand-in for AmplifyColorEffect (the Amplify Color package): the camera's colour grading effect.
// Nothing is rendered; the game only finds the component on its camera by type and switches it on
// and off.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
}
