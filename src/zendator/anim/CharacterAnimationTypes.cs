/*
 * Eight character animation states, numbered 0 to 7 in declared order.
 */
namespace zendator.anim {
    public enum CharacterAnimationTypes {
        idle1,
        idle2,
        jumpStart,
        jumpHang,
        jumpEnd,
        run,
        push,
        win
    }
}
