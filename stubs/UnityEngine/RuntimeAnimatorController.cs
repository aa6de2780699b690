// Stand-in for UnityEngine.RuntimeAnimatorController (engine): the state machine an Animator plays; art,
// held only (its states are not loaded).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
