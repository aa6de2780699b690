using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

using Game;

/// <summary>
/// This class will flush out the serialization/deserialization, creation and saving of the Configuration File for managing different behaviors/structures within
/// and an exported build setup.
/// </summary>
[System.Serializable]
public class ConfigurationFile
{
    /// <summary>
    /// Relative path, so the file is looked for in the process working directory.
    /// </summary>
    private const string _fileName = "rbi_config.xml";

    public eRosterServerType RosterServerType = eRosterServerType.Live;
    public eServer RosterServer = eServer.AWSExternal;
    /// <summary>
    /// Host of the roster server; when set, it stands for the server address the code names.
    /// </summary>
    public string RosterServerAddress = null;
    public int RosterManualVersion = 200051;
    public int RosterFormatVersion = 0;
    public bool disableAudio = false;

    public bool useDebug = false;

    /// <summary>
    /// Returns null when no file exists; malformed XML throws from Deserialize rather than
    /// returning null.
    /// </summary>
    public static ConfigurationFile Load()
    {
        ConfigurationFile retVal = null;
        if (File.Exists(_fileName))
        {
            using (FileStream fileIO = File.OpenRead(_fileName))
            using (XmlReader reader = XmlReader.Create(fileIO, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ConfigurationFile));
                retVal = serializer.Deserialize(reader) as ConfigurationFile;
            }
        }
        return retVal;
    }

    /// <summary>
    /// Saves a copy rather than the given object, so later changes to the source do not reach the
    /// saved file.
    /// </summary>
    public static ConfigurationFile Create(ConfigurationFile configFileToCopy)
    {
        ConfigurationFile retVal = DeepClone(configFileToCopy);
        retVal.Save();
        return retVal;
    }

    public void Save()
    {
        //Initialization.
        //----------------
        XmlSerializer serialize = new XmlSerializer(typeof(ConfigurationFile));
        Encoding encoding = Encoding.GetEncoding("UTF-8");
        
        //Write the file.
        //----------------
        // This 'false' doesn't prevent overwriting an existing file.
        using (StreamWriter configFile = new StreamWriter(_fileName, false, encoding))
        {
            serialize.Serialize(configFile, this);
        }
    }

    public static void Delete()
    {
        File.Delete(_fileName);
    }

    /// <summary>
    /// Round-trips through XmlSerializer, so only public fields and properties survive the copy.
    /// </summary>
    private static T DeepClone<T>(T obj)
    {
        using (var ms = new MemoryStream())
        {
            var serializer = new XmlSerializer(typeof(T));
            // Serialize the object graph into a memory stream.
            serializer.Serialize(ms, obj);
            // Reset the stream so we can read it.
            ms.Position = 0;
            // Create a copy of the object graph with the deserialize method.
            // Cast the deserialized object graph back to the original type.
            return (T)serializer.Deserialize(ms);
        }
    }
}
