using System;

namespace zendator {
    /// <summary>
    /// Countable resources: coins collected and cage rescues.
    /// </summary>
    [Serializable]
    public class ResourcePacket {
        public int money;
        public int saves;

        public void Add(ResourcePacket p) {
            money += p.money;
            saves += p.saves;
        }
    }
}
