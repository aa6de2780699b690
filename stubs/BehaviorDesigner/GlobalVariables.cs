// Stand-in for BehaviorDesigner.Runtime.GlobalVariables (behaviour-tree library): the shared
// variables seen by every tree, kept by name. The editor asset that would seed them is absent,
// so the set starts empty.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime
{
    public class GlobalVariables
    {
        private static GlobalVariables s_Instance;

        private readonly Dictionary<string, SharedVariable> _variables = new Dictionary<string, SharedVariable>();

        public static GlobalVariables Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new GlobalVariables();
                }
                return s_Instance;
            }
        }

        /// <summary>The variable kept under this name, or null.</summary>
        public SharedVariable GetVariable(string name)
        {
            SharedVariable variable;
            return name != null && _variables.TryGetValue(name, out variable) ? variable : null;
        }

        /// <summary>Keeps the variable under this name, replacing any held before.</summary>
        public void SetVariable(string name, SharedVariable item)
        {
            if (item != null)
            {
                item.Name = name;
            }
            _variables[name] = item;
        }
    }
}
