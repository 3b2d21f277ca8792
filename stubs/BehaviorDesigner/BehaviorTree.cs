// Stand-in for Behavior Designer (BehaviorDesigner.Runtime): a behaviour tree component that runs no
// tasks here; it holds the tree's shared variables, whose values the host sets with SetVariableValue.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime {
    public class SharedVariable {
        internal object value;
        public object GetValue() { return value; }
    }

    public class BehaviorTree : MonoBehaviour {
        readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();

        // null for a name the tree does not have, as in Behavior Designer.
        public SharedVariable GetVariable(string name) {
            SharedVariable v;
            return variables.TryGetValue(name, out v) ? v : null;
        }

        public void SetVariableValue(string name, object value) {
            SharedVariable v;
            if (!variables.TryGetValue(name, out v)) variables[name] = v = new SharedVariable();
            v.value = value;
        }
    }
}
