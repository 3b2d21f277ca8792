/*
 * Carries resources and lives from one level into the next. SavePackData takes
 * InLevelResourceManager's current packets and LifeManager's life count and raises a flag.
 * ReturnPackData, called from InLevelResourceManager.Start, adds them to the new level's packets
 * once and then clears the flag.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.Advertisements;

namespace zendator {
    public class CrossLevelResouces: PersistentSingleton<CrossLevelResouces> {
        public ResourcePacket pack;
        public TransientResoucePacket tPack;
        private bool hasResoucesToMove = false;

        public bool HasResourcesToMove { get { return hasResoucesToMove; } }

        public void SavePackData() {
            hasResoucesToMove = true;
            pack = Singleton<InLevelResourceManager>.Instance.resources;
            tPack = Singleton<InLevelResourceManager>.Instance.tResources;
            tPack.lives = Singleton<LifeManager>.Instance._life;

        }

        public void ReturnPackData() {
            if(!HasResourcesToMove)
                return;

            Singleton<InLevelResourceManager>.Instance.resources.Add(pack);
            Singleton<InLevelResourceManager>.Instance.tResources.Add(tPack);
            // Lives are restored 0.3 s later through Invoke, which finds Delayed by name;
            // LifeManager.SetLife ignores counts below one.
            Invoke("Delayed", .3f);
            hasResoucesToMove = false;
        }

        private void Delayed() {
            Singleton<LifeManager>.Instance.SetLife(tPack.lives);
        }

    }
}
