// Stand-in for TOD_Sky (Time of Day sky package): the sky of the scene. Nothing is rendered; it
// holds the time cycle and the location, and tells day from night by the sun's height worked
// out from them (day while the sun is above the horizon).
using System;
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    private static TOD_Sky s_Instance;

    private TOD_Components _components;

    public TOD_CycleParameters Cycle = new TOD_CycleParameters();

    public TOD_WorldParameters World = new TOD_WorldParameters();

    /// <summary>The sky enabled last, or null when none is.</summary>
    public static TOD_Sky Instance
    {
        get { return s_Instance; }
    }

    public TOD_Components Components
    {
        get
        {
            if (_components == null)
            {
                _components = GetComponent<TOD_Components>();
                if (_components == null)
                {
                    _components = gameObject.AddComponent<TOD_Components>();
                }
            }
            return _components;
        }
    }

    public bool IsDay
    {
        get { return SunZenith() < 90.0; }
    }

    public bool IsNight
    {
        get { return !IsDay; }
    }

    /// <summary>Reads sky parameters from an XML text (see TOD_Parameters) and applies them.</summary>
    public void LoadParameters(string xml)
    {
        TOD_Parameters.FromXml(xml).ToSky(this);
    }

    /// <summary>
    /// The sun's angle from the zenith in degrees, from the date, the clock hour, latitude,
    /// longitude and time zone (solar declination by day of year, hour angle by solar time).
    /// </summary>
    private double SunZenith()
    {
        const double deg = Math.PI / 180.0;
        int dayOfYear = Cycle.DateTime.DayOfYear;
        double declination = -23.44 * deg * Math.Cos(2.0 * Math.PI / 365.0 * (dayOfYear + 10));
        double solarHour = Cycle.Hour + World.Longitude / 15.0 - World.UTC;
        double hourAngle = 15.0 * deg * (solarHour - 12.0);
        double latitude = World.Latitude * deg;
        double cosZenith = Math.Sin(latitude) * Math.Sin(declination) + Math.Cos(latitude) * Math.Cos(declination) * Math.Cos(hourAngle);
        return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosZenith))) / deg;
    }

    protected void OnEnable()
    {
        s_Instance = this;
    }

    protected void OnDisable()
    {
        if (ReferenceEquals(s_Instance, this))
        {
            s_Instance = null;
        }
    }
}
