/*
 * Network state sync contract: state is written to a BinaryWriter and read from a BinaryReader
 * along with a number, and sync settings are exposed as properties.
 */
using System.IO;
public interface IStateSyncedObject
{
	void SerializeNetworkView(BinaryWriter writer);

	void DeserializeNetworkView(BinaryReader reader, int number);

    bool StateSyncRequired { get; }
    eStateSyncedObjectType StateSyncedObjectType { get; }
    int StateSyncedObjectNumber { get; }
    int StateSyncSkipPerUpdate { get; }
}
