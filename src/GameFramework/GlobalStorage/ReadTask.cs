using UnityEngine;

namespace GameFramework.GlobalStorage
{
    public class ReadTask : BaseStorageTask
    {
        public ReadRequest ReadRequest
        {
            get
            {
                return (ReadRequest)Request;
            }
        }

        public ReadTask(ReadRequest request) :
            base(request)
        {
        }


        public override void Dispose()
        {
            _fileReader.Dispose();
            base.Dispose();
        }


        protected override void DoStart()
        {
            base.DoStart();

            _status = Status.Running;

            _fileReader = new FileReader();

            string path = Application.persistentDataPath + "/" + ReadRequest.FileName;
            path = "file://" + path;

            int length = ReadRequest.Length == -1 ? -1 : ReadRequest.Length;

            _fileReader.Read(path, false, OnFileReadComplete, ReadRequest.Offset, length);
        }


        protected override Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);

            _fileReader.Execute(deltaTime);

            return _status;
        }


        void OnFileReadComplete(FileReaderResult result)
        {
            ReadResult fileReadResult;

            if (result.Error == FileReaderResult.ErrorCode.Success)
            {
                _status = Status.Succeeded;

                // The caller's buffer, if it gave one, is filled with the data read.
                if (ReadRequest.Buffer != null)
                {
                    System.Buffer.BlockCopy(result.Data, 0, ReadRequest.Buffer, 0, result.Data.Length);
                }

                // On success the result carries the reader's own data array and its full length,
                // not the caller's buffer.
                fileReadResult = new ReadResult(true, BaseStorageResult.eError.None, result.Data, result.Data.Length);
            } 
            else 
            {
                _status = Status.Failed;
                fileReadResult = new ReadResult(false, BaseStorageResult.eError.Other, null, 0);
            }

            Result = fileReadResult;

            ReadRequest.ResultCallback(fileReadResult);
        }

        FileReader _fileReader;
        Task.Status _status;
    }
}
