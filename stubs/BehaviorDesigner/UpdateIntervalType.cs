// Stand-in for BehaviorDesigner.Runtime.UpdateIntervalType (behaviour-tree library): when the
// BehaviorManager ticks its trees.
namespace BehaviorDesigner.Runtime
{
    public enum UpdateIntervalType
    {
        EveryFrame,
        SpecifySeconds,
        Manual
    }
}
