/*
 * Lists three cosmetic ids, hat, scarf and shoes, in order.
 */
namespace zendator {
    public enum CosmeticId {
        hat,
        scarf,
        shoes
    }
}
