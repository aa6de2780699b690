// Stand-in for TOD_Rays (Time of Day sky package): the camera's sun-rays image effect. Nothing
// is rendered, so the component does nothing.
using UnityEngine;

public class TOD_Rays : MonoBehaviour
{
}
