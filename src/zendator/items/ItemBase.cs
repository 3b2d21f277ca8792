using System.Collections.Generic;
using UnityEngine;

namespace zendator.items {
    /// <summary>
    /// A gacha, store or cosmetic item. Its unlock state lives in _ulock, which Initialize loads;
    /// inGameCode holds the prefabs spawned in a level while the item is equipped.
    /// </summary>
    public class ItemBase : ScriptableObject {
        public string title;
        public string desc;
        public Sprite icon;
        public int price;
        public EquipLocation equipLocation;
        public List<GameObject> inGameCode = new List<GameObject>();
        public UnlockState _ulock;

        public void Initialize() {
            _ulock = new UnlockState("unlock_" + name);
        }

        public void PurchaseForZero() {
            UnlockableData data = new UnlockableData();
            data.purchased = true;
            _ulock.SetData(data);
        }

        /// <summary>
        /// An owned item is worn.
        /// </summary>
        public bool CheckEqiuped() {
            return _ulock.purchased;
        }

        /// <summary>
        /// A fresh copy of the code every level spawns, taken from the "BaseCode" item in
        /// Resources (empty without one).
        /// </summary>
        public static List<GameObject> GetCodeList() {
            ItemBase baseCode = Resources.Load("BaseCode") as ItemBase;
            return baseCode == null ? new List<GameObject>() : new List<GameObject>(baseCode.inGameCode);
        }
    }
}
