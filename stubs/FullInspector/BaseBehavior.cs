// Stand-in for Full Inspector (FullInspector): the MonoBehaviour base whose Awake subclasses extend,
// and the base of plain inspector-only data classes. No custom serialisation is done here.
using UnityEngine;

namespace FullInspector {
    public abstract class BaseBehavior : MonoBehaviour {
        protected virtual void Awake() { }
    }

    public abstract class fiInspectorOnly { }
}
