/*
 * Persists one object of type T as a version header followed by a BinaryFormatter payload. Save
 * serializes into a reusable SaveOperation and queues it; Load queues a reusable LoadOperation;
 * Execute must be called repeatedly to let the SaveFile poll the load. Completion callbacks turn
 * the file result into OnSaveDone or OnLoadDone, deserializing and checking version compatibility
 * on a successful load. Both events carry the userData given at construction.
 */
using GameFramework.Profile;
using System;
using System.IO;
using Object = UnityEngine.Object;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace GameFramework.SaveGame
{
    public class SaveObject<T, VersionType> 
        where T : new() 
        where VersionType : IVersion, new()
    {
        /// <summary>
        /// The two operation objects are built once and reused for every Save and Load.
        /// </summary>
        private SaveFile _saveFile;
        
        private SaveOperation _saveOperation;
        private LoadOperation _loadOperation;
        private object _userData;
		
        public IVersion Version
		{
            get;
            private set;
        }
        
        /// <summary>
        /// Handlers start as empty delegates so the events can be raised without null checks.
        /// </summary>
        public event Action OnSaveStart = delegate { };
        public event Action<Operation.eResult, object> OnSaveDone = delegate { };
        public event Action OnLoadStart = delegate { };
        public event Action<T, Operation.eResult, object> OnLoadDone = delegate { };
        public event Action OnLoadReadyToEnd = delegate { };
        
        public SaveObject(VersionType version, string filename, int slot, string gameIdentifier, string title, string description,
                           IProfile profile, object userData, byte[] workBuffer = null, int size = 0)
        {
            Version = version;
            
            _saveFile = new SaveFile(gameIdentifier, profile);
            
            _saveOperation = new SaveOperation(gameIdentifier, profile, filename, title, description, 
                                                slot, OnFileSaveDone, workBuffer, size);
            _loadOperation = new LoadOperation(gameIdentifier, profile, filename, slot, OnFileLoadDone,
                                                workBuffer, size);
            
            _userData = userData;
        }

        public bool HasPendingOperations
        {
            get { return _saveFile.HasPendingOperations; }
        }
        
        public void Execute()
        {
            _saveFile.Execute();
        }

        /// <summary>
        /// Because the write happens inside SaveOperation.Launch, OnSaveDone is raised before Save
        /// returns when no other operation is running.
        /// </summary>
        public void Save(T obj)
        {
            OnSaveStart();

            Serialize(obj);

            // A null buffer means serialization failed; the save is reported as InvalidUserBuffer
            // and never queued.
            if (_saveOperation.InBuffer == null)
            {
                OnSaveDone(Operation.eResult.InvalidUserBuffer, _userData);
                return;
            }

            // If this operation is still queued the enqueue is rejected, but the queued operation
            // already holds the newer bytes and will write them.
            _saveFile.Save(_saveOperation);
        }

        public void Load()
        {
            OnLoadStart();

            _saveFile.Load(_loadOperation);
        }
        
        /// <summary>
        /// Writes the version header and then the object into one stream, the order Deserialize
        /// reads back; only NotSupportedException is caught here, others reach the caller of Save.
        /// </summary>
        private void Serialize(T obj)
        {
            try
            {
                // Serialize the input object
                using (MemoryStream ms = new MemoryStream())
                {
                    Version.Serialize(ms);
                    
                    var bf = new BinaryFormatter();
                    bf.Serialize(ms, obj);
                    
                    _saveOperation.InBuffer = ms.ToArray();
                    
                    ms.Close();
                }
            }
            catch (NotSupportedException e)
            {
                Debug.LogException(e);
                _saveOperation.InBuffer = null;
            }
        }
        
        /// <summary>
        /// Reads the version header from the loaded bytes and deserializes T only if Version
        /// accepts it; the read version is passed in the StreamingContext so T's serialization
        /// callbacks can inspect it. An incompatible version or any exception yields a new T and
        /// false.
        /// </summary>
        private bool Deserialize(out T newObj)
        {
            bool serializationSuccess = false;
            
            var deserializedVersion = new VersionType();
            
            using (var ms = new MemoryStream(_loadOperation.OutBuffer))
            {
                try
                {
                    deserializedVersion.SetFrom(ms);
                    
                    if (Version.IsCompatible(deserializedVersion))
                    {
                        var context = new StreamingContext(StreamingContextStates.Other, deserializedVersion);
                        var bf = new BinaryFormatter(null, context);
                        
                        newObj = (T)bf.Deserialize(ms);
                        
                        serializationSuccess = true;
                    }
                    else
                    {
                        newObj = new T();
                        serializationSuccess = false;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    newObj = new T();
                    serializationSuccess = false;
                }
            }
            
            return serializationSuccess;
        }
        
        private void OnFileSaveDone(SaveOperation saveOperation)
        {
            if (OnSaveDone != null)
            {
				Operation.eResult	lResult = saveOperation.Result;
				OnSaveDone(lResult, _userData);
            }
        }
		
        /// <summary>
        /// A failed load skips deserialization and reports default(T) with the load's own result.
        /// </summary>
        private void OnFileLoadDone(LoadOperation loadOperation)
        {
            if (OnLoadDone != null)
            {
                T result = default(T);
				Operation.eResult	lResult = loadOperation.Result;
                
                // If deserialization fails, a non-empty buffer is reported as Corrupted and an
                // empty one as InvalidUserBuffer, with the fresh T from Deserialize as the object.
                if (loadOperation.Succeeded && !Deserialize(out result))
                {
					if (loadOperation.OutBuffer.Length > 0)
					{
					    lResult = Operation.eResult.Corrupted;
					}
					else
					{
					    lResult = Operation.eResult.InvalidUserBuffer;
					}
                }
				
                // The loaded bytes are released before handlers run.
                loadOperation.OutBuffer = null;
                OnLoadDone(result, lResult, _userData);
            }
        }
		
        /// <summary>
        /// Raises OnSaveDone with InvalidUserBuffer and null user data without writing anything.
        /// </summary>
        public void SendSaveOperationCallback()
        {
            if (OnSaveDone != null)
            {
                OnSaveDone(Operation.eResult.InvalidUserBuffer, null);
            }
        }

        public void DispatchLoadReadyToEnd()
        {
            OnLoadReadyToEnd();
        }
    }
}
