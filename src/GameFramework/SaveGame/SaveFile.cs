/*
 * Runs save and load operations one at a time. Save and Load queue an operation and launch it at
 * once if nothing is running; Execute either polls the running operation or launches the next
 * queued one. The operation reports back through OnOperationCompleted, which forwards to the
 * operation's own typed callback and frees the slot. An operation whose hash is still recorded in
 * _pendingFiles is not queued again.
 */
using GameFramework.Profile;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameFramework.SaveGame
{
    public abstract class Operation : IOperation
    {
        /// <summary>
        /// Pairs of names share a value (AccessDenied and NoSpace are both 1), so a comparison
        /// against one name also matches its pair.
        /// </summary>
        public enum eResult
        {
            Success = 0,
            AccessDenied = 1,
            NoSpace = 1,
            InvalidName = 2,
            Pending = 2,
            InvalidUserBuffer = 3,
            NoData = 3,
            NotEnoughMemory = 4,
            BindError = 4,
            Corrupted = 5,
            Other = 6,
            DeviceRemoved = 13
        }

        public abstract void Execute();

        public Operation(string gameIdentifier, IProfile profile, string filename, int slot)
        {
            GameIdentifier = gameIdentifier;
            Profile = profile;
            Filename = filename;
            Slot = slot;
        }

		public eResult Result { get; set; }
        public string Filename { get; private set; }
        public bool Succeeded { get { return Result == eResult.Success; } }

        public string GameIdentifier
        {
            get; private set;
        }

        public IProfile Profile
        {
            get; private set;
        }

        public int Slot
        {
            get; private set;
        }

        /// <summary>
        /// Set only by Launch; derived operations call it when their work ends.
        /// </summary>
        protected OnOperationCompleted OnOperationCompleted { get; private set; }


        public virtual void Launch(OnOperationCompleted onOperationCompleted)
        {
            OnOperationCompleted = onOperationCompleted;
        }
    }

    public class SaveFile
    {
        private HashSet<int> _pendingFiles;
        private IOperation _operation;

        private Queue<Operation> PendingOperations
        {
            get;
            set;
        }

        /// <summary>
        /// Both arguments are ignored.
        /// </summary>
        public SaveFile(string gameIdentifier, IProfile profile)
        {
            PendingOperations = new Queue<Operation>();
            _pendingFiles = new HashSet<int>();
        }

        public bool HasPendingOperations
        {
            // True while an operation is queued or still running.
            get { return PendingOperations.Count > 0 || _operation != null; }
        }

        public bool Save(SaveOperation operation)
        {
            return EnqueueOperation(operation);
        }

        public bool Load(LoadOperation operation)
        {
            return EnqueueOperation(operation);
        }

        /// <summary>
        /// With nothing running, this launches the next queued operation; it must be called each
        /// frame to drive polled loads.
        /// </summary>
        public void Execute()
        {
            if (_operation != null)
            {
                _operation.Execute();
            }
            else
            {
                LaunchNextOperation();
            }
        }

        /// <summary>
        /// Operations define no hash override here, so the same instance cannot be queued twice
        /// while pending; a rejected call returns false but still launches the queue if idle.
        /// </summary>
        private bool EnqueueOperation(Operation operation)
        {
            int hash = operation.GetHashCode();
            bool enqueued = _pendingFiles.Add(hash);
            
            if (enqueued)
            {
                PendingOperations.Enqueue(operation);
            }

            if (_operation == null)
            {
                LaunchNextOperation();
            }
            
            return enqueued;
        }

        private void LaunchNextOperation()
        {
            if (PendingOperations.Count > 0)
            {
                // _operation is set before Launch so that an operation finishing inside Launch, as
                // SaveOperation does, clears it again in OnOperationCompleted.
                _operation = PendingOperations.Dequeue();
                _operation.Launch(OnOperationCompleted);
            }
        }

        private void OnOperationCompleted(Operation operation)
        {
            // The hash is removed before the typed callback runs, so the callback can queue the
            // same operation again.
            _pendingFiles.Remove(operation.GetHashCode());

            if (operation is SaveOperation)
            {
                SaveOperation saveOperation = (SaveOperation)operation;
                saveOperation.OnSaveOperationCompleted(saveOperation);
            }
            else if (operation is LoadOperation)
            {
                LoadOperation loadOperation = (LoadOperation)operation;
                loadOperation.OnLoadOperationCompleted(loadOperation);
            }

            // Cleared after the callback, so an operation queued from inside the callback sees a
            // busy slot and is launched by the next Execute.
            _operation = null;
        }
    }
}
