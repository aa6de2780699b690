// Stand-in for UnityEngine.RuntimePlatform (engine): the platforms the code tests for (engine values).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        WindowsEditor = 7,
        Android = 11,
        PS4 = 25,
        XboxOne = 27
    }
}
