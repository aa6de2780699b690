// Stand-in for Facebook.Unity.HideUnityDelegate (social SDK): called when the SDK's own screens
// show or hide the game; no such screen exists here, so it is never called.
namespace Facebook.Unity
{
    public delegate void HideUnityDelegate(bool isUnityShown);
}
