/*
 * Pairs a selectable weapon kind with the weapon prefab ShakeInput lists for it.
 */
using System;
using MoreMountains.CorgiEngine;

namespace zendator {
    [Serializable]
    public class WeaponType {
        public SelectedWeapon weapon;
        public Weapon prefab;
    }
}
