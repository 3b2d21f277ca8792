namespace zendator.items {
    /// <summary>
    /// The unlock state of one item, saved locally under its FileId, which also names its remote
    /// backup.
    /// </summary>
    public class UnlockState {
        public bool purchased;
        string id;

        public UnlockState(string id) {
            this.id = id;
            if (ES2.Exists(id)) {
                purchased = ES2.Load<UnlockableData>(id).purchased;
            }
        }

        public UnlockableData GetData() {
            UnlockableData data = new UnlockableData();
            data.purchased = purchased;
            return data;
        }

        /// <summary>
        /// Saves the merged state: data can unlock the item but never locks an owned one again.
        /// </summary>
        public void SetData(UnlockableData data) {
            purchased = purchased || data.purchased;
            ES2.Save(GetData(), id);
        }

        public string FileId() {
            return id;
        }
    }
}
