/*
 * The saved form of an item's unlock flag, which UnlockState loads and stores.
 */
namespace zendator.items {
    [System.Serializable]
    public class UnlockableData {
        public bool purchased;
    }
}
