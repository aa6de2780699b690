// Stand-in for BehaviorDesigner.Runtime.Tasks.AbortType (behaviour-tree library): which running
// tasks a composite's conditionals may stop when they change: its own (Self), those of the
// composites after it under the same parent (LowerPriority), or both.
namespace BehaviorDesigner.Runtime.Tasks
{
    public enum AbortType
    {
        None,
        Self,
        LowerPriority,
        Both
    }
}
