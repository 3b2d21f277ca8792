namespace zendator {
    public class StarRequrementManager {
        public enum Reqirement {
            time,
            money,
            saves
        }

        /// <summary>
        /// One star goal: reach value of type.
        /// </summary>
        [System.Serializable]
        public class ReqData {
            public Reqirement type;
            public int value;
        }
    }
}
