/*
 * Four animation overrides, sent through StrangeEventManager's animationOverride subject.
 */
namespace zendator.anim {
    public enum PlayerAnimOverride {
        deathBack,
        deathFwd,
        overlayHappy,
        overlayLook
    }
}
