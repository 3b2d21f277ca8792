/*
 * The three body slots an item or cosmetic is equipped to.
 */
namespace zendator.items {
    public enum EquipLocation {
        head,
        neck,
        shoes
    }
}
