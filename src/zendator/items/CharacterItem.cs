using MoreMountains.CorgiEngine;
using UnityEngine;

namespace zendator.items {
    /// <summary>
    /// A playable character to choose: its prefab and its icon.
    /// </summary>
    public class CharacterItem : ScriptableObject {
        public Character charRef;
        public Sprite icon;
    }
}
