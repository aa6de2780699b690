using UnityEngine;
using System.IO;
using System.Collections.Generic;
using GameFramework.debug;

namespace Game
{
	/// <summary>
	/// Packs every synced object registered on this view into one fixed 1024-byte buffer per
	/// network tick, and unpacks it again on the receiving side.
	/// </summary>
	public class StateSyncNetworkView : MonoBehaviour
	{
#region public
		public static float AverageLatency
		{
			// This is the mean gap between received packets over the last 10 receives. It is
			// measured on this machine's clock, not as a round trip.
			get{ return _latencyHistory.Average;}
			
		}
		
	
		/// <summary>
		/// This value is multiplied with received/streamed network info before assigning it to the object. This value is explicitly determined through testing at 30Mb/sec
		/// This determines how much smoothing should be performed of the received packets. 
		/// A Value of 0.0f will result in No smoothing - objects will receive exact await corrections.
		/// A value of 1.0f means that corrections will not be applied - nothing is received from the server
		/// </summary>
		public static float kLatencyDelayFactor = 0.94f;
#endregion

#region private
		private const uint _kWorkBufferByteSize = 1024;
		[SerializeField] private NetworkView _networkView;
		/// <summary>
		/// This list and _syncSkipRemaining are parallel lists. Index i in one always refers to the
		/// same object as index i in the other, so both must be added to and removed from together.
		/// </summary>
		private List<IStateSyncedObject> _stateSyncedObjects;
		private List<int> _syncSkipRemaining;
		private float _lastRecievedTimeStamp;
		private byte[] _workBuffer;
		private static SimulationManager.DeltaTimeHistory _latencyHistory = new SimulationManager.DeltaTimeHistory(10);
#endregion

#region Unity Events
		void Awake()
		{
			_stateSyncedObjects = new List<IStateSyncedObject>();
			_syncSkipRemaining = new List<int>();
			_workBuffer = new byte[_kWorkBufferByteSize];
		}
		
		void OnDestroy()
		{
			_stateSyncedObjects = null;
			_syncSkipRemaining = null;
			_workBuffer = null;
		}
#endregion

#region Public Methods
		public void SetGroup(MultiplayerManager.Group group)
		{
			_networkView.group = (int)group;
		}
		
		
		public void ClearNetworkView()
		{
			_networkView.viewID = NetworkViewID.unassigned;
		}
		
		public void SetNetworkViewID(NetworkViewID networkViewID, MultiplayerManager.BarrierId barrierId)
		{
			_networkView.viewID = networkViewID;
			// Sending for this group is only switched on once the barrier fires. This keeps data
			// from going out before the peers know the new view ID.
			MultiplayerManager.NewBarrier(barrierId, OnSetNetworkViewIDBarrier, null);			
		}
		
		void OnSetNetworkViewIDBarrier(object data)
		{
			Network.SetSendingEnabled(_networkView.group, true);
		}
		
		public void AddStateSyncedObject(IStateSyncedObject stateSyncedObject)
		{
			_stateSyncedObjects.Add(stateSyncedObject);	
			// The skip counter starts at 0, so a new object is sent on the first tick it requires
			// sync.
			_syncSkipRemaining.Add(0);
		}
		
		public void RemoveStateSyncedObject(IStateSyncedObject stateSyncedObject)
		{
			if (_stateSyncedObjects != null)
			{
				// IndexOf returns -1 when the object is not registered, so removing an unknown
				// object does nothing.
				int objectIndex = _stateSyncedObjects.IndexOf(stateSyncedObject);
			
				if (objectIndex > -1 && objectIndex < _stateSyncedObjects.Count)
				{
					_stateSyncedObjects.RemoveAt(objectIndex);
					if (_syncSkipRemaining != null)
					{
						_syncSkipRemaining.RemoveAt(objectIndex);
					}
				}
			}
		}
#endregion		
		
#region Private Methods
		// Message sent and received in this function
		// Transform and Animator may both use this stream to serialize data.
		// Both the server and clients execute this function due to NetworkView settings.
		// Only the owning object sends data over the network
		void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
		{
			if (stream.isWriting)
			{
				Serialize();
				
				// The whole buffer is always sent, not just the bytes Serialize used. This keeps
				// the packet size fixed, so the reader can always read exactly _workBuffer.Length
				// bytes.
				for (int i = 0; i < _workBuffer.Length; i++)
				{
					// Each byte is widened to a char only because BitStream has no byte overload.
					// The receive loop narrows it back, so the write and read loops must stay in
					// step.
					char byteToSend = (char)_workBuffer[i];
					stream.Serialize(ref byteToSend);
				}

			}
			// Receive
			else
			{
				// The field briefly holds the gap since the last receive, then goes back to
				// holding the timestamp. On the very first receive the gap equals Time.time.
				_lastRecievedTimeStamp = Time.time - _lastRecievedTimeStamp;
				_latencyHistory.Enqueue(_lastRecievedTimeStamp);
				_lastRecievedTimeStamp = Time.time;
				
				for (int i = 0; i < _workBuffer.Length; i++)
				{
					char byteReceived = '\0';
					
					stream.Serialize(ref byteReceived);
					_workBuffer[i] = (byte)byteReceived;
					
				}
				Deserialize();
			}
		}
		
		/// <summary>
		/// Serializes the stateSyncedObjects into the byte buffer for use with OnSerializeNetworkView
		/// </summary>
		/// <returns>The length of the workbuffer used</returns>
		int Serialize()
		{
			
			//filter for the objects that need to be synchronized
			List<IStateSyncedObject> objectsToSync = new List<IStateSyncedObject>();
			for (int i = 0; i < _stateSyncedObjects.Count; ++i)
			{
				IStateSyncedObject stateSyncedObject = _stateSyncedObjects[i];
				if (stateSyncedObject.StateSyncRequired)
				{
					// If StateSyncSkipPerUpdate is N, the object is sent once and then skipped for
					// the next N required ticks. For example, N = 2 sends on ticks 1, 4, 7 and so
					// on.
					if (_syncSkipRemaining[i] <= 0)
					{
						objectsToSync.Add(stateSyncedObject);
						_syncSkipRemaining[i] = stateSyncedObject.StateSyncSkipPerUpdate;
					}
					else
					{
						--_syncSkipRemaining[i];
					}
				}
				else
				{
					// Resetting the counter means the object is sent at once the next time it
					// requires sync.
					_syncSkipRemaining[i] = 0;
				}
			}
			
			// The stream wraps the fixed buffer and cannot grow. Output larger than 1024 bytes
			// throws instead of resizing.
			MemoryStream memStream = new MemoryStream(_workBuffer);
			BinaryWriter writer = new BinaryWriter(memStream);
			
			// Write out the actual number of synchronized objects in the message						
			writer.Write((byte)objectsToSync.Count);
			for (int i = 0; i < objectsToSync.Count; ++i)
			{
				IStateSyncedObject stateSyncedObject = objectsToSync[i];
				
				// Write out the StateSyncedObjectType and StateSyncedObjectNumber
                // We use a byte flow of type | number to save memory
				byte type = 0;
				eStateSyncedObjectType objectType = stateSyncedObject.StateSyncedObjectType;
				int objectNumber = stateSyncedObject.StateSyncedObjectNumber;
				
				type |= (byte)objectType;
				// The header byte holds the type in the high 4 bits and the number in the low 4
				// bits. For example, type 3 with number 5 gives 0x35. Both values must be 0–15.
				type <<= 4;
				// The number is not masked, so a value of 16 or more would overwrite the type
				// bits.
				type |= (byte)objectNumber;
					
				writer.Write(type);
				
				// Call SerializeNetworkView
				stateSyncedObject.SerializeNetworkView(writer);
			}
		
			// This is the payload length. The caller ignores it and still sends the full buffer.
			int bytesUsed = (int)memStream.Position;
			writer.Close();
			memStream.Dispose();
			
			objectsToSync.Clear();
			objectsToSync = null;
			
			return bytesUsed;
		}
		
		/// <summary>
		/// Deserialize the byte buffer into the stateSyncedObjects for use by OnSerializeNetworkView
		/// </summary>
		
		void Deserialize()
		{
			MemoryStream memStream = new MemoryStream(_workBuffer);
			BinaryReader reader = new BinaryReader(memStream);
			
			byte count = reader.ReadByte();
			
			for (int i = 0; i < count; ++i)
			{				
				byte type = reader.ReadByte();
							
				int objectNumber = type & 0x0F;
				type >>= 4;							// shift off the object number
				eStateSyncedObjectType objectType = (eStateSyncedObjectType)(type & 0x0F);
				
				bool objectFound = false;
			
				// The loop does not break on a match. If two registered objects share a type and
				// number, both read from the stream and the second reads the wrong bytes.
				for (int j = 0; j < _stateSyncedObjects.Count; ++j)
				{
					IStateSyncedObject stateSyncedObject = _stateSyncedObjects[j];
					if ( stateSyncedObject.StateSyncedObjectType == objectType &&
						stateSyncedObject.StateSyncedObjectNumber == objectNumber	)
					{	
						try
						{
							stateSyncedObject.DeserializeNetworkView(reader, objectNumber);
						}
						catch (InvalidDataException ex)
						{
							Log.Network("Deserialization Exception: Object (" + stateSyncedObject.StateSyncedObjectType + 
							              ") Deserialization does not meet data requirements for that IStateSyncedObject type." + 
							              " with error: " + ex.Message);
							// The stream position after a bad object cannot be trusted, so the
							// rest of the packet is dropped.
							reader.Close();
							memStream.Dispose();
							
							return;
						}
						
						objectFound = true;
					}
				}
				if(!objectFound)	
				{
					// The bytes for an object nobody owns must still be consumed, or every header
					// after it would be misread.
					FlushDataFromBuffer(objectType, objectNumber, reader);
				}
			}
			
			reader.Close();
			memStream.Dispose();
		}
		
		// If we didn't find a StateSyncedObject with the proper type and index
		// the bytes stream will be offset and cause problems because we won't 
		// read the proper number of bytes. In this case, just flush the bytes
		// out of the stream.
		void FlushDataFromBuffer(eStateSyncedObjectType objectType, int objectNumber, BinaryReader reader)
		{
			// Each case must skip exactly as many bytes as that type's serializer writes. A type
			// with no case here leaves the stream misaligned.
			switch(objectType)
			{
			case eStateSyncedObjectType.Baseball:
				Baseball.FlushStreamData(reader);
				break;
			case eStateSyncedObjectType.Camera:
				CameraManager.FlushStreamData(reader);
				break;
			case eStateSyncedObjectType.Fielder:
				Fielder.FlushStreamData(objectNumber, reader);
				break;
			case eStateSyncedObjectType.Runner:
				Runner.FlushRunnerStreamData(reader);
				break;
			case eStateSyncedObjectType.Umpire:
				Character.FlushStreamData(reader);
				break;
			case eStateSyncedObjectType.BallGameModel:
				BallGameModel.FlushStreamData(reader);
				break;
			}
		}
#endregion
	}
}
