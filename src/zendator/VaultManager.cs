using System.Collections.Generic;
using System.Linq;
using MoreMountains.Tools;
using zendator.items;

namespace zendator {
    /// <summary>
    /// The player's wallet and progress across levels, saved locally and backed up remotely.
    /// </summary>
    public class VaultManager: PersistentSingleton<VaultManager> {
        private const string saveId = "vault?tag=resources";
        private const string remoteFile = "vault";

        public ResourcePacket resources = new ResourcePacket();
        public Adventure adventure;
        public string levelInPlay;
        public AllGatchaItems allItems;

        /// <summary>
        /// The purchased items of the catalogue.
        /// </summary>
        public IEnumerable<ItemBase> Equipables {
            get {
                if(allItems == null)
                    return new List<ItemBase>();
                return allItems.GetItemList().Where(i => {
                    i.Initialize();
                    return i._ulock.purchased;
                }).ToList();
            }
        }

        protected override void Awake() {
            base.Awake();
            if(ES2.Exists(saveId))
                resources = ES2.Load<ResourcePacket>(saveId);
        }

        public void AddResourcesToVault(ResourcePacket p) {
            resources.Add(p);
        }

        public void RemoveResourcesFromVault(ResourcePacket p) {
            resources.money -= p.money;
            resources.saves -= p.saves;
        }

        public bool HasEnough(ResourcePacket p) {
            return resources.money >= p.money && resources.saves >= p.saves;
        }

        public void Save() {
            ES2.Save(resources, saveId);
        }

        public void Upload() {
            PersistentSingleton<RemoteManager>.Instance.Upload(resources, remoteFile, "resources");
        }

        /// <summary>
        /// Downloads the backup and keeps the larger of each amount, so a stale backup never lowers
        /// the wallet.
        /// </summary>
        public void DLCheck() {
            PersistentSingleton<RemoteManager>.Instance.Download<ResourcePacket>(remoteFile, r => {
                resources.money = System.Math.Max(resources.money, r.money);
                resources.saves = System.Math.Max(resources.saves, r.saves);
                Save();
            }, e => { }, "resources");
        }
    }
}
