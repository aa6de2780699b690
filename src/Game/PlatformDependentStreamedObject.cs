using UnityEngine;
using System;

namespace Game
{
    [Serializable]
    public class PlatformDependentStreamedObject<T> where T : UnityEngine.Object
    {
        [SerializeField] private StreamedObject _console = null;
        [SerializeField] private StreamedObject _ps3 = null;
        [SerializeField] private StreamedObject _ps4 = null;
        [SerializeField] private StreamedObject _xbox360 = null;
        [SerializeField] private StreamedObject _xboxOne = null;

        [SerializeField] private StreamedObject _mobile = null;
        [SerializeField] private StreamedObject _android = null;
        [SerializeField] private StreamedObject _iOS = null;

        public static implicit operator T(PlatformDependentStreamedObject<T> obj)
        {
            StreamedObject streamedObject = null;
            #if UNITY_ANDROID
            if (obj._android != null)
            {
                streamedObject = obj._android;
            }
            #endif
            if (streamedObject == null)
            {
                streamedObject = obj._mobile;
            }

            if (streamedObject != null)
            {
                return streamedObject.Object as T;
            }
            return null;
        }
    }
}
