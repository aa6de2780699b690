// Stand-in for Facebook.Unity.FB (social SDK): a sink that logs each call to the console and
// sends nothing. Init completes at once (IsInitialized reads true afterwards) and calls back.
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            Debug.Log("[FB] Init");
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("[FB] ActivateApp");
        }
    }
}
