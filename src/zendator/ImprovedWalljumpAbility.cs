/*
 * A wall jump that runs only while permitted, in the Normal condition and while wall clinging. It
 * spends one jump, turns gravity back on and ends slow fall. It then pushes the character away
 * from the side it faces and flips it.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace zendator
{
    public class ImprovedWalljumpAbility : CharacterWalljump
    {
        protected override void Walljump()
        {
            if (!AbilityPermitted || (_condition.CurrentState != CharacterStates.CharacterConditions.Normal))
            {
                return;
            }
            
            if (_movement.CurrentState == CharacterStates.MovementStates.WallClinging)
            {
                _movement.ChangeState(CharacterStates.MovementStates.WallJumping);
                if (_characterJump != null)
                {
                    _characterJump.SetNumberOfJumpsLeft(_characterJump.NumberOfJumpsLeft - 1);
                    _characterJump.SetJumpFlags();
                    PlayAbilityStartSfx();
                }
                _condition.ChangeState(CharacterStates.CharacterConditions.Normal);
                _controller.GravityActive(true);
                _controller.SlowFall(0f);
                float xForce;

                if (_character.IsFacingRight)
                {
                   xForce = -1;
                }
                else
                {
                    xForce = 1;
                }

                // The vertical force is sqrt(2·WallJumpForce.y·|gravity|), the launch speed that
                // reaches that height: a height of 2 with gravity -30 gives sqrt(120), about
                // 10.95.
                var v = new Vector2(xForce * WallJumpForce.x, Mathf.Sqrt(2f * WallJumpForce.y * Mathf.Abs(_controller.Parameters.Gravity)));
                print( v + " " + xForce);
                _controller.AddForce(v);
                _character.Flip();
            }
        }
    }
}
