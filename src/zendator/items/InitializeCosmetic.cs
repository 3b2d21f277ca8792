using MoreMountains.Tools;
using UniRx;
using UnityEngine;

namespace zendator.items {
    /// <summary>
    /// On an item's code prefab: once spawned in a level, adds its cosmetic to the level's list
    /// and tells the players of cosmetics.
    /// </summary>
    public class InitializeCosmetic : MonoBehaviour {
        public EquipLocation equipLocation;
        public CosmeticId cosmetic;

        void Start() {
            Singleton<InLevelResourceManager>.Instance.cosmeticsToRun.Add(cosmetic);
            Singleton<StrangeEventManager>.Instance.cosmeticUpdate.OnNext(Unit.Default);
        }
    }
}
