/*
 * Carries one player's controller input across a Unity network view. On the owning side, Update
 * samples the main user's four axes and ten buttons into static arrays each frame.
 * SerializeNetworkView writes them as a device id, four axis bytes, a 16-bit button mask and a
 * control-scheme byte. On the receiving side, DeserializeNetworkView reads the same layout into
 * per-instance dictionaries keyed by resolved input names, and GetAxis and GetButton look names up
 * there after swapping the network suffix for the local one. FlushStreamData reads one record with
 * no instance so the stream stays aligned. Awake fills the dictionaries, and the
 * SetInputNamesForNetworkUser RPC switches them to a device and turns sampling on.
 */
using System.IO;
using GameFramework.debug;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    public class NetworkInput : MonoBehaviour, IStateSyncedObject
    {
        #region RPCs

        [RPC]
        private void RPC_InformOfPause(bool pause)
        {
            // A pause message restricts the shared input layer to observer-only UI, and an unpause
            // lifts that restriction.
            InputManagerAbstractionLayer.Instance.AllowOnlyObserverUI = pause;
        }

        #endregion

        private class Button
        {
            /// <summary>
            /// Kept as a reference type so deserialization can set Get on the stored dictionary
            /// value in place.
            /// </summary>
            public bool Get;
        };

        /// <summary>
        /// GetAxis and GetButton replace this suffix in a requested name with _localDeviceSuffix
        /// before the lookup.
        /// </summary>
        private const string _networkDeviceSuffix = "_C4";

        private Dictionary<string, Button> _inputButtons;
        private Dictionary<string, float> _inputAxis;

		/// <summary>
		/// Index i here matches _axisNames[i] and _localAxisValues[i], and this order is also the
		/// order of the axes on the wire.
		/// </summary>
		private static readonly InputUtils.eInput[] _axisInputNames = new []
        {
            InputUtils.eInput.AnalogHorizontal, 
            InputUtils.eInput.AnalogVertical, 
            InputUtils.eInput.DPad_Horizontal, 
            InputUtils.eInput.DPad_Vertical 
        };

        private string[] _axisNames = new[] { "AnalogHorizontal", "AnalogVertical", "DPad_Horizontal", "DPad_Vertical" };
        /// <summary>
        /// Static, so every NetworkInput instance shares these samples. The owner's Update writes
        /// them and SerializeNetworkView reads them.
        /// </summary>
        private static float[] _localAxisValues = new float[4];
        
        /// <summary>
        /// The ten entries line up with _buttonsNames and _localButtonStates, and their order
        /// decides each button's bit in the packed mask.
        /// </summary>
        private static readonly InputUtils.eInput[] _buttonsInputNames = new InputUtils.eInput[]
            {
                InputUtils.eInput.Fielding_Throw, 
                InputUtils.eInput.Fielding_Switch, 
				InputUtils.eInput.UI_LeftBumper, 
				InputUtils.eInput.UI_RightBumper, 
				InputUtils.eInput.Pitching_Pitch, 
				InputUtils.eInput.Pitching_PickOff, 
				InputUtils.eInput.UI_Back, 
				InputUtils.eInput.UI_Action2, 
				InputUtils.eInput.UI_Action1, 
				InputUtils.eInput.UI_Select,
            };

		private string[] _buttonsNames = new[]
        {
            "Fielding_Throw", 
			"Fielding_Switch", 
			"UI_LeftBumper", 
			"UI_RightBumper", 
			"Pitching_Pitch", 
			"Pitching_PickOff", 
			"UI_Back", 
            "UI_Action2", 
            "UI_Action1", 
			"UI_Select"
        };
        
        /// <summary>
        /// Ten flags fit in the 16-bit mask that is sent, leaving the top six bits zero.
        /// </summary>
        private static bool[] _localButtonStates = new bool[10];

        private string _localDeviceSuffix = "_C0";

        /// <summary>
        /// Indexed by deviceId, so a device id outside 0 to 7 throws.
        /// </summary>
        private readonly string[] _inputSuffixes = new[] {"_C0", "_C1", "_C2", "_C3", "_C4", "_C5", "_C6", "_C7"};

        private string inputName = string.Empty;
        
        public eFielderControlScheme FielderControlScheme;
        
        private void Awake()
        {
            // InputUtils is initialized before any input name is resolved below.
            InputUtils.Initialize();

            _inputAxis = new Dictionary<string, float>(_axisNames.Length);
            for (int i = 0; i < _axisNames.Length; i++)
            {
                // The name arrays are overwritten with resolved input names, so the
                // dictionary keys and the deserialize lookups stay in step.
                _axisNames[i] = InputUtils.GetInputName(_axisInputNames[i]);
                // Add throws if two inputs resolve to the same name.
                _inputAxis.Add(_axisNames[i], 0);
            }

            _inputButtons = new Dictionary<string, Button>(_buttonsNames.Length);
            for (int i = 0; i < _buttonsNames.Length; i++)
            {
                _buttonsNames[i] = InputUtils.GetInputName(_buttonsInputNames[i]);
                _inputButtons.Add(_buttonsNames[i], new Button());
            }

            // Until this is set, GetAxis and GetButton return 0 or false even for registered
            // names.
            _isInitialized = true;
        }

        [RPC]
        public void SetInputNamesForNetworkUser(int deviceId)
        {
            Log.Network("NetworkInput.SetInputNamesForNetworkUser - Setting input for device: " + (Device)deviceId);
            
            // Rebuilds both dictionaries with names for the given device. This drops the keys set
            // up in Awake and starts every value at 0 or false.
            _inputAxis = new Dictionary<string, float>(_axisNames.Length);
            for (int i = 0; i < _axisNames.Length; i++)
            {
                _axisNames[i] = InputUtils.GetInputName(_axisInputNames[i], deviceId);
                Log.Network("NetworkInput.SetInputNamesForNetworkUser - Currently adding: " + _axisNames[i] + " To the axis list");
                _inputAxis.Add(_axisNames[i], 0);
            }

            _inputButtons = new Dictionary<string, Button>(_buttonsNames.Length);
            for (int i = 0; i < _buttonsNames.Length; i++)
            {
                _buttonsNames[i] = InputUtils.GetInputName(_buttonsInputNames[i], deviceId);
                Log.Network("NetworkInput.SetInputNamesForNetworkUser - Currently adding: " + _buttonsNames[i] + " To the button list");
                _inputButtons.Add(_buttonsNames[i], new Button());
            }

            // For example, deviceId 2 gives "_C2".
            _localDeviceSuffix = _inputSuffixes[deviceId];
            Log.Network("NetworkInput.SetInputNamesForNetworkUser - The new local suffix is: " + _localDeviceSuffix);
            
            // Clear out 
            for (int i = 0; i < _localAxisValues.Length; i++)
            {
                // Clears the shared sample arrays so values read from the previous device are not
                // sent before the next Update.
                _localAxisValues[i] = 0;
            }
            
            for (int i = 0; i < _localButtonStates.Length; i++)
            {
                _localButtonStates[i] = false;
            }

            // Update samples input only after this RPC has set the flag.
            _isSynced = true;
        }

        private void Start()
        {
            // The object is registered here and removed in OnDestroy, so it takes part in input
            // sync only while it is alive.
            MultiplayerManager.Instance.InputSyncNetworkView.AddStateSyncedObject(this);
        }
        
        private bool _newButtonError = true;
        private bool _newAxisError = true;
        private bool _isInitialized = false;
        private bool _isSynced = false;
        
        private void Update()
        {
            // Only the owning side samples local hardware. Observers rely on deserialized values.
            if ( ! GetComponent<NetworkView>().isMine)
            {
                return;
            }

            if ( ! _isSynced)
            {
                return;
            }

            User targetUser = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
            
            // Update axis
            for (int i = 0; i < _axisInputNames.Length; i++)
            {
                // The device name is resolved again every frame, so a change of the main user's
                // device takes effect immediately.
                inputName = InputUtils.GetInputName(_axisInputNames[i], (int)targetUser.Device);
                _localAxisValues[i] = InputManagerAbstractionLayer.Instance.GetAxis(inputName);
            }
            

            // Update buttons
            for (int i = 0; i < _buttonsInputNames.Length; i++)
            {
                inputName = InputUtils.GetInputName(_buttonsInputNames[i], (int)targetUser.Device);
                 _localButtonStates[i] = InputManagerAbstractionLayer.Instance.GetButton(inputName);
            }
        }

        #region Pubic Methods

        public float GetAxis(string axisName)
        {
            // For example, with a local suffix of "_C2", a request for "AnalogHorizontal_C4" is
            // looked up as "AnalogHorizontal_C2".
            axisName = axisName.Replace(_networkDeviceSuffix, _localDeviceSuffix);
            float value = 0f;
            if (_inputAxis.TryGetValue(axisName, out value))
            {
                // A hit re-arms the error log, so a missing name is logged once for each run of
                // consecutive misses rather than every frame.
                _newAxisError = true;
                return _isInitialized ? value : 0f;
            }

            if (_newAxisError)
            {
                Log.Network("ERROR(NetworkInput): Axis: " + axisName + " is not registered in the dictionary");
                _newAxisError = false;
            }
            return 0f;
        }

        public bool GetButton(string buttonName)
        {
            buttonName = buttonName.Replace(_networkDeviceSuffix, _localDeviceSuffix);

            Button button = new Button();
            if (_inputButtons.TryGetValue(buttonName, out button))
            {
                _newButtonError = true;
                // Lookups return false until Awake has finished initializing.
                return _isInitialized ?button.Get : false;
            }

            if (_newButtonError)
            {
                Log.Network("ERROR(NetworkInput): Button: " + buttonName + " is not registered in the dictionary");
                _newButtonError = false;
            }

            return false;
        }
        
        public bool GetButtonDown(string buttonName)
        {
            return false;
        }

        public bool GetButtonUp(string buttonName)
        {
            return false;
        }
        #endregion 
        
        
        public void SerializeNetworkView(BinaryWriter writer)
        {
            User targetUser = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
            
            // Send input device
            int device = targetUser != null ? (int)targetUser.Device: (int)Device.UnityInputDevice1;
            writer.Write(device);
            
            // Send axis
            for (int i = 0; i < _localAxisValues.Length; i++)
            {
                // Each axis takes a single byte on the wire, matching ReadSByte on the receiving
                // side.
                writer.Write(FloatCompression.FloatToByte(_localAxisValues[i], 1));
            }

            // Send button states
            short buttonRef = 0;
            for (int i = 0; i < _localButtonStates.Length; ++i)
            {
                // Shifting before setting puts button 0 in the highest of the ten bits. For
                // example, if only Fielding_Throw is pressed the mask is 512, and if only
                // UI_Select is pressed it is 1.
                buttonRef <<= 1;
                if (_localButtonStates[i])
                {
                    buttonRef |= 1;
                }
            }

            // Written as a short, which is two bytes and matches ReadInt16 when reading.
            writer.Write(buttonRef);
            
            eFielderControlScheme fielderControlScheme = eFielderControlScheme.Classic;
            if (targetUser != null)
            {
                fielderControlScheme = targetUser.Options.FieldingControlScheme;
            }
            
            // Written last as one byte. When there is no main user it defaults to Classic.
            writer.Write((byte)fielderControlScheme);
        }

        public void DeserializeNetworkView(BinaryReader reader, int number)
        {
            DeserializeNetworkView(this, reader);
        }
        
        public static void FlushStreamData(BinaryReader reader)
        {
            DeserializeNetworkView(null, reader);
        }

        /// <summary>
        /// The record is read as an int32, four sbytes, an int16 and a byte, 11 bytes in all. Every
        /// field is read even when networkInput is null so the reader moves past the whole record.
        /// </summary>
        private static void DeserializeNetworkView( NetworkInput networkInput, BinaryReader reader )
        {
            int device = reader.ReadInt32();
            if (networkInput != null)
            {
                // The suffix is rebuilt from the sender's device number, so device 3 gives "_C3".
                networkInput._localDeviceSuffix = "_C" + device;
            }
            
            string axisName = null;
            for (int i = 0; i < _axisInputNames.Length; i++)
            {
                axisName = networkInput != null ? networkInput._axisNames[i] : null;
                sbyte outx = reader.ReadSByte();
                if (networkInput != null)
                {
                    // Indexer assignment replaces the value, or adds the key if the dictionary
                    // does not hold it.
                    networkInput._inputAxis[axisName] = FloatCompression.ByteToFloat(outx, 1);
                }
            }

            //get the 10 button states into a 16 bit int
            short btnState = reader.ReadInt16();

            // Read before the instance check so the flush path consumes this byte too.
            byte fieldingControlScheme = reader.ReadByte();

            if (networkInput != null)
            {
                // Walks the buttons from last to first and takes the low bit each time, which
                // undoes the packing. For example, a mask of 512 sets only index 0.
                for (int i = networkInput._buttonsNames.Length - 1; i >= 0; --i)
                {
                    string currentButton = networkInput._buttonsNames[i];

                    // extract the bool out of the ref int
                    bool isPressed = ((btnState & 1) != 0);

                    // attAch the button to refernce list
                    networkInput._inputButtons[currentButton].Get = isPressed;

                    // shift int
                    btnState >>= 1;
                }   
            
                networkInput.FielderControlScheme = (eFielderControlScheme)fieldingControlScheme;
            }
        }

        #region IStateSyncedObject

        /// <summary>
        /// Always requests sync, under the Input type, as object number 0, with no updates skipped.
        /// </summary>
        public bool StateSyncRequired { get { return true; } }
        public eStateSyncedObjectType StateSyncedObjectType { get { return eStateSyncedObjectType.Input; } }
        public int StateSyncedObjectNumber { get { return 0; } }
        public int StateSyncSkipPerUpdate { get { return 0; } }
        #endregion
        
        private void OnDestroy()
        {
            // Unregisters only when the multiplayer manager reports itself valid.
            if (MultiplayerManager.IsValid())
            {
                MultiplayerManager.Instance.InputSyncNetworkView.RemoveStateSyncedObject(this);
            }
        }

        /// <summary>
        /// A view that this client does not own makes the object an observer.
        /// </summary>
        public bool IsNetworkObserver { get { return !GetComponent<NetworkView>().isMine; } }
    }
}
