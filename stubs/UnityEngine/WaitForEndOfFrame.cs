// Stand-in for UnityEngine.WaitForEndOfFrame (engine): a coroutine resumes at the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
