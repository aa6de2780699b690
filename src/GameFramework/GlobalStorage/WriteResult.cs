/*
 * Carries a write's success flag and error code, plus a device ID that defaults to -1.
 */
namespace GameFramework.GlobalStorage
{
    public class WriteResult : BaseStorageResult
    {
        public int DeviceID { get; private set; }


        public WriteResult(bool succeeded, BaseStorageResult.eError error, int deviceID = -1) :
            base(succeeded, error)
        {           
            DeviceID = deviceID;
        }

    }
}
