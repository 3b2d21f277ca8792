// Stand-in for UnityToolbag (UnityToolbag): the inspector attribute that shows a sorting-layer picker.
using UnityEngine;

namespace UnityToolbag {
    public class SortingLayerAttribute : PropertyAttribute { }
}
