// Stand-in for MoreMountains' Highroad Engine (MoreMountains.HighroadEngine): imported by the game but unused;
// one placeholder type makes the namespace exist.
namespace MoreMountains.HighroadEngine {
    public static class HighroadEnginePlaceholder { }
}
