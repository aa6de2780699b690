/*
 * Base for camera mode components; each reports the mode it handles.
 */
using UnityEngine;

namespace Game
{
    public abstract class ICameraModeData : MonoBehaviour
    {
        public abstract CameraMode Mode { get; }
    }
}
