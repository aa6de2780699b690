// Stand-in for TOD_Parameters (Time of Day sky package): the sky parameters as saved to and
// loaded from an XML text (TOD_Sky.LoadParameters); here the time cycle and the location.
using System.IO;
using System.Xml.Serialization;

public class TOD_Parameters
{
    public TOD_CycleParameters Cycle;

    public TOD_WorldParameters World;

    public static TOD_Parameters FromXml(string xml)
    {
        var serializer = new XmlSerializer(typeof(TOD_Parameters));
        using (var reader = new StringReader(xml))
        {
            return (TOD_Parameters)serializer.Deserialize(reader);
        }
    }

    /// <summary>Copies the parameters the text held onto the sky; absent parts are left as they are.</summary>
    public void ToSky(TOD_Sky sky)
    {
        if (Cycle != null) sky.Cycle = Cycle;
        if (World != null) sky.World = World;
    }
}
