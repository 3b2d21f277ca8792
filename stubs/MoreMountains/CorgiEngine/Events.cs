// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): the engine's level events (level start, player
// death, respawn), sent through MMEventManager.
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine {
    public enum CorgiEngineEventTypes { LevelStart, PlayerDeath, Respawn }

    public struct CorgiEngineEvent {
        public CorgiEngineEventTypes EventType;

        public CorgiEngineEvent(CorgiEngineEventTypes eventType) {
            EventType = eventType;
        }

        public static void Trigger(CorgiEngineEventTypes t) => MMEventManager.TriggerEvent(new CorgiEngineEvent(t));
    }
}
