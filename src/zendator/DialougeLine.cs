using System;

namespace zendator {
    /// <summary>
    /// One line of a dialogue and who says it; the payload of StrangeEventManager.lineSaid.
    /// </summary>
    [Serializable]
    public class DialougeLine {
        public CutsceneDialougeCharacters characterSpeaking;
        public string line;
    }
}
