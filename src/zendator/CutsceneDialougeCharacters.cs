/*
 * Names who speaks a dialogue line: dustin or npc.
 */
namespace zendator {
    public enum CutsceneDialougeCharacters {
        dustin,
        npc
    }
}
