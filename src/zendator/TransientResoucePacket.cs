using System;

namespace zendator {
    /// <summary>
    /// Per-run values carried to the next level: seconds played and lives.
    /// </summary>
    [Serializable]
    public class TransientResoucePacket {
        public float time;
        public int lives;

        public void Add(TransientResoucePacket p) {
            time += p.time;
            lives += p.lives;
        }
    }
}
