/*
 * On Start, records Prefab as the head item in InLevelResourceManager.equipedItems, replacing any
 * earlier head entry, then publishes equipEvent.
 */
using UnityEngine;

namespace zendator.items {
    public class CosmeticHat : MonoBehaviour {

        public GameObject Prefab;

        // Use this for initialization
        void Start() {
            var d = MoreMountains.Tools.Singleton<InLevelResourceManager>.Instance.equipedItems;

            if(d.ContainsKey(EquipLocation.head)) {
                d[EquipLocation.head] = Prefab;
            } else {
                d.Add(EquipLocation.head, Prefab);
            }

            MoreMountains.Tools.Singleton<StrangeEventManager>.Instance.equipEvent.OnNext(new UniRx.Unit());
        }

        // Update is called once per frame
        void Update() {

        }
    }
}
