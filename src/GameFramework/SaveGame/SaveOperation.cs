/*
 * Writes InBuffer to a file under Application.persistentDataPath synchronously inside Launch,
 * replacing any existing file. It sets Result, drops the buffer, forces a garbage collection and
 * calls the completion callback before returning, so Execute has nothing left to do.
 */
using System;
using GameFramework.Profile;
using UnityEngine;
using System.IO;

namespace GameFramework.SaveGame
{
    public class SaveOperation : Operation
    {
        public byte[] InBuffer { get; set; }
        public int Size { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public OnSaveOperationCompleted OnSaveOperationCompleted { get; private set; }

        public SaveOperation(string gameIdentifier, IProfile profile, string filename, string title,
            string description, int slot, OnSaveOperationCompleted onSaveOperationCompleted, byte[] buffer = null,
            int size = 0)
            : base(gameIdentifier, profile, filename, slot)
        {
            InBuffer = buffer;
            Size = size;
            Title = title;
            Description = description;
            OnSaveOperationCompleted = onSaveOperationCompleted;
        }

        /// <summary>
        /// The callback parameter is invoked directly, so the base OnOperationCompleted property is
        /// never set for saves.
        /// </summary>
        public override void Launch(OnOperationCompleted onOperationCompleted)
        {
            try
            {
                string path = Application.persistentDataPath + Path.DirectorySeparatorChar + Filename;

                using (BinaryWriter saveFile = new BinaryWriter(File.Open(path, FileMode.Create)))
                {
                    // Writes the raw bytes with no length prefix; a null InBuffer throws here and
                    // is reported as Other.
                    saveFile.Write(InBuffer);
                    
                    Result = eResult.Success;
                }
            }
            catch (Exception e)
            {
                Debug.Log("ERROR HAPPENED WHILE SAVING : " + e.Message);
                Result = eResult.Other;
            }

            // The buffer is dropped on success and on failure, so another save needs a fresh
            // Serialize first.
            InBuffer = null;
            System.GC.Collect();
            onOperationCompleted(this);
        }

        public override void Execute()
        {
            
        }
    }
}
