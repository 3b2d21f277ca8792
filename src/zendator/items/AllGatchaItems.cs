using System.Collections.Generic;
using UnityEngine;

namespace zendator.items {
    public class AllGatchaItems : ScriptableObject {
        public List<ItemBase> items = new List<ItemBase>();

        /// <summary>
        /// A fresh list each call: callers remove from it and shuffle it.
        /// </summary>
        public List<ItemBase> GetItemList() {
            return new List<ItemBase>(items);
        }
    }
}
