/*
 * Runs one queued file write as a task. DoStart starts a FileWriter on the request's buffer under
 * the persistent data path. DoExecute pumps the writer each tick and returns the status field. The
 * completion callback maps the writer's result to a WriteResult and a status, then calls the
 * request's callback.
 */
using UnityEngine;

namespace GameFramework.GlobalStorage
{
    using debug;

    public class WriteTask : BaseStorageTask
    {
        public WriteRequest WriteRequest
        {
            get
            {
                return (WriteRequest)Request;
            }
        }
        public WriteTask(WriteRequest request)
            : base(request)
        {
            Log.ReadWrite("WriteTask");
        }

        public override void Dispose()
        {
            _fileWriter.Dispose();
            base.Dispose();
        }


        protected override void DoStart()
        {
            // This log line reads WriteRequest.Buffer.Length, so the request must carry a non-null
            // buffer before DoStart runs.
            Log.ReadWrite("WriteTask::DoStart " + Application.persistentDataPath + "/" + WriteRequest.FileName + "" +", Buffer " + WriteRequest.Buffer.Length + ", Length " + WriteRequest.Length);

            base.DoStart();

            _status = Status.Running;

            _fileWriter = new FileWriter();
            {
                // Writes buffer bytes 0 to Length-1, and Length may be shorter than the buffer:
                // for example, 100 bytes of a 256-byte array.
                _fileWriter.Write(Application.persistentDataPath + "/" + WriteRequest.FileName, WriteRequest.Buffer, 0, WriteRequest.Length, OnFileWriteComplete);
            }
        }


        protected override Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);

            _fileWriter.Execute(deltaTime);

            return _status;
        }


        void OnFileWriteComplete(FileWriterResult result)
        {
            Log.ReadWrite("WriteTask::OnFileWriteComplete " + result.ToString());

            WriteResult writeResult;

            // DiskIsFull is the only writer error kept distinct; OtherError becomes eError.Other,
            // and each named case passes device ID -1.
            switch (result)
            {
                case FileWriterResult.Success:
                    Log.ReadWrite("WriteTask::OnFileWriteComplete Success");

                    writeResult = new WriteResult(true, BaseStorageResult.eError.None, -1);
                    _status = Status.Succeeded;
                    break;

                case FileWriterResult.DiskIsFullError:
                    Log.ReadWrite("WriteTask::OnFileWriteComplete DiskIsFullError");

                    writeResult = new WriteResult(false, BaseStorageResult.eError.DiskIsFull, -1);
                    _status = Status.Failed;
                    break;

                case FileWriterResult.OtherError:
                    Log.ReadWrite("WriteTask::OnFileWriteComplete OtherError");

                    writeResult = new WriteResult(false, BaseStorageResult.eError.Other, -1);
                    _status = Status.Failed;
                    break;

                // Any other writer value fails the task and passes a null result to the callback.
                default:
                    writeResult = null;
                    _status = Status.Failed;
                    break;
            }

            Result = writeResult;

            WriteRequest.ResultCallback(writeResult);
        }


        FileWriter _fileWriter;
        Task.Status _status;
    }
}
