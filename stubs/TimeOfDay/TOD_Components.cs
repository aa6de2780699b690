// Stand-in for TOD_Components (Time of Day sky package): the sky's parts, reached from
// TOD_Sky.Components; here only the weather component, on the sky's GameObject (added when
// the scene has none).
using UnityEngine;

public class TOD_Components : MonoBehaviour
{
    private TOD_Weather _weather;

    public TOD_Weather Weather
    {
        get
        {
            if (_weather == null)
            {
                _weather = GetComponent<TOD_Weather>();
                if (_weather == null)
                {
                    _weather = gameObject.AddComponent<TOD_Weather>();
                }
            }
            return _weather;
        }
    }
}
