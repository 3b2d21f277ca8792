using System.Collections.Generic;
using MoreMountains.Tools;
using UniRx;

namespace zendator {
    /// <summary>
    /// The weapons of the shake-to-switch cycle ([0] push, [1] drone, then extras), and the shake
    /// itself, which the device reports through Shake.
    /// </summary>
    public class ShakeInput: Singleton<ShakeInput> {
        public List<WeaponType> weaponList = new List<WeaponType>();

        public void Shake() {
            Singleton<StrangeEventManager>.Instance.shakeInput.OnNext(Unit.Default);
        }

        public void AddWeapon(WeaponType w) {
            weaponList.Add(w);
        }

        /// <summary>
        /// Replaces the entry for the same weapon, or adds it.
        /// </summary>
        public void SetWeapon(WeaponType w) {
            int i = weaponList.FindIndex(x => x != null && x.weapon == w.weapon);
            if(i < 0)
                weaponList.Add(w);
            else
                weaponList[i] = w;
        }

        public WeaponType GetWeapon(SelectedWeapon w) {
            return weaponList.Find(x => x != null && x.weapon == w);
        }
    }
}
