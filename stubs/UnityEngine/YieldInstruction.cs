// Stand-in for UnityEngine.YieldInstruction (engine): base of the things a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
