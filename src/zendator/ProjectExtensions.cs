using UnityEngine;

namespace zendator {
    public static class ProjectExtensions {
        /// <summary>
        /// The component of type T on go, added first if it has none.
        /// </summary>
        public static T EnsureComponentB<T>(this GameObject go) where T: Component {
            T c = go.GetComponent<T>();
            if(c == null)
                c = go.AddComponent<T>();
            return c;
        }
    }
}
