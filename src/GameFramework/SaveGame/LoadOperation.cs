using GameFramework.Profile;
using UnityEngine;
using System.IO;


namespace GameFramework.SaveGame
{
    public class LoadOperation : Operation
    {
        /// <summary>
        /// Error text that contains any of these three fragments, matched with Contains, is
        /// reported as InvalidName rather than Other.
        /// </summary>
        private const string ERROR_NOT_FOUND = "java.lang.NullPointerException";
        private const string ERROR_ALSO_NOT_FOUND = "java.io.FileNotFoundException";
        private const string ERROR_FILE_NOT_OPENED = "Couldn't open file";
        private WWW _www;

        public byte[] OutBuffer { get; set; }
        public int Size { get; private set; }
        public OnLoadOperationCompleted OnLoadOperationCompleted { get; private set; }
        
        public LoadOperation(string gameIdentifier, IProfile profile, string filename, int slot, 
            OnLoadOperationCompleted onLoadOperationCompleted, byte[] buffer = null, int size = 0)
            : base(gameIdentifier, profile, filename, slot)
        {
            // A buffer passed here is not filled; on success the property is replaced by the
            // request's own byte array.
            OutBuffer = buffer;
            Size = size;
            OnLoadOperationCompleted = onLoadOperationCompleted;
        }

        public override void Launch(OnOperationCompleted onOperationCompleted)
        {
            // The request must exist before base.Launch stores the callback, because Execute does
            // nothing while _www is null.
            _www = new WWW("file://" + Application.persistentDataPath + Path.DirectorySeparatorChar + Filename);
            base.Launch(onOperationCompleted);
        }

        public override void Execute()
        {
            if (_www != null)
            {
                if (_www.isDone)
                {
                    if (!string.IsNullOrEmpty(_www.error))
                    {
                        Debug.Log("ERROR HAPPENED WHILE LOADING FILE : " + _www.error);
                        if (_www.error.Contains(ERROR_NOT_FOUND) || _www.error.Contains(ERROR_ALSO_NOT_FOUND) || _www.error.Contains(ERROR_FILE_NOT_OPENED))
                        {
                            Result = eResult.InvalidName;
                        }
                        else
                        {
                            Result = eResult.Other;
                        }
                    }
                    else
                    {
                        OutBuffer = _www.bytes;
                        Result = eResult.Success;
                    }

                    // Clearing the request makes later Execute calls no-ops, so the completion
                    // callback fires once per Launch.
                    _www = null;
                    OnOperationCompleted(this);
                }
            }
        }
    }
}
