// Stand-in for BehaviorDesigner.Runtime.SharedVariable (behaviour-tree library): a named value
// that tasks and code share through a tree (Behavior) or the global variables. A task's field that
// refers to a variable of its tree is serialized with the variable's name and IsShared set; the
// tree binds it to its own variable of that name when it is built (see Behavior).
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        [SerializeField]
        private string mName;

        [SerializeField]
        private bool mIsShared;

        /// <summary>The name the variable is kept under; set when it is stored in a tree.</summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>True for a task's reference to the tree variable of its Name.</summary>
        public bool IsShared
        {
            get { return mIsShared; }
            set { mIsShared = value; }
        }

        public abstract object GetValue();

        public abstract void SetValue(object value);
    }
}
