/*
 * Passes animation callbacks from the main menu camera object on to FrontEndSceneManager.
 */
using System;
using UnityEngine;

namespace Game
{
    public class RBI15MainMenuCameraUICallback : MonoBehaviour
    {
        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check.
        /// </summary>
        public event Action<eAnimationList> On3dSceneAnimationFinished = delegate {};
        static Action<eAnimationList> art;

        public enum eAnimationList
        {
            None = -1,
            Intro,
            DoorsOpen,
            DoorsClose,
            CameraBack,
        };

        public void OnAnimationCallback(int animationId)
        {
            ManagerSingleton<FrontEndSceneManager>.Instance.OnAnimationCallback(animationId);
        }

    }
}
