using System.Collections.Generic;

namespace zendator {
    /// <summary>
    /// A level's star goals.
    /// </summary>
    [System.Serializable]
    public class LevelScene {
        public List<StarRequrementManager.ReqData> requirements = new List<StarRequrementManager.ReqData>();
    }
}
