// Stand-in for TOD_RangeAttribute (Time of Day sky package): the inspector range of a sky
// parameter; only stored.
using UnityEngine;

public class TOD_RangeAttribute : PropertyAttribute
{
    public float min;

    public float max;

    public TOD_RangeAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
