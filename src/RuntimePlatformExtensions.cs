/*
 * Maps Unity's RuntimePlatform to ePlatforms: PS4 and XboxOne map directly, and every other
 * platform falls back to PC.
 */
using UnityEngine;

public static class RuntimePlatformExtensions
{
    public static ePlatforms GetRbiPlatform(this RuntimePlatform value)
    {
        switch (value)
        {
            case RuntimePlatform.PS4:
                return ePlatforms.PS4;
            case RuntimePlatform.XboxOne:
                return ePlatforms.XboxOne;
            default:
                return ePlatforms.PC;
        }
    }
}
