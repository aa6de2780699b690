/*
 * Exposes a static rectangle that any code can read but only this class can set.
 */
using UnityEngine;


public class ViewportAdjuster : MonoBehaviour
{
    public static Rect ViewportRect { get; private set; }

    private void Awake()
    {
    }
}
