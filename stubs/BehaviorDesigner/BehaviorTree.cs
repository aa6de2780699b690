// Stand-in for BehaviorDesigner.Runtime.BehaviorTree (behaviour-tree library): the tree
// component placed on a GameObject; all of its work is in Behavior.
namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : Behavior
    {
    }
}
