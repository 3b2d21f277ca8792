/*
 * Names the three weapons; WeaponType and the setWeapon event carry one.
 */
namespace zendator {
    public enum SelectedWeapon {
        push,
        drone,
        freeze
    }
}
