// Stand-in for TOD_Weather (Time of Day sky package): the sky's weather component, holding the
// current weather preset.
using UnityEngine;

public class TOD_Weather : MonoBehaviour
{
    public TOD_WeatherType Weather = TOD_WeatherType.Custom;
}
