// Stand-in for BehaviorDesigner.Runtime.SharedVariable (behaviour-tree library): a named value
// that tasks and code share through a tree (Behavior) or the global variables.
namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        /// <summary>The name the variable is kept under; set when it is stored in a tree.</summary>
        public string Name { get; set; }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }
}
