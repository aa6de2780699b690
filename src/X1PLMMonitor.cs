using UnityEngine;


// vvvv PLATFORM MONITOR vvvv
public class X1PLMMonitor : MonoBehaviour
{
    /// <summary>
    /// A placeholder behaviour with empty lifecycle methods.
    /// </summary>
    public X1PLMMonitor()
    {
    }

    void Start()
    {
    }

    void OnDestroy()
    {

    }
}
//^^^^ PLATFORM MONITOR ^^^^
