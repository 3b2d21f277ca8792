// Stand-in for the Corgi Engine (MoreMountains.CorgiEngine): the stock abilities the game uses or extends:
// horizontal movement, jump, wall clinging, wall jump and weapon handling.
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.CorgiEngine {
    public class CharacterHorizontalMovement : CharacterAbility {
        public float MovementSpeed = 8f;
        public float AccelerationOnGround = 20f;
        public float AccelerationInAir = 5f;

        protected float _horizontalMovement;

        public void SetHorizontalMove(float value) => _horizontalMovement = value;

        protected override void HandleInput() {
            if (AbilityPermitted) _horizontalMovement = _inputManager.PrimaryMovement.x;
        }

        public override void ProcessAbility() {
            if (_condition.CurrentState != CharacterStates.CharacterConditions.Normal) return;
            if (!AbilityPermitted) _horizontalMovement = 0;
            else if (_horizontalMovement > 0.1f && !_character.IsFacingRight) _character.Flip();
            else if (_horizontalMovement < -0.1f && _character.IsFacingRight) _character.Flip();

            float factor = _controller.State.IsGrounded ? AccelerationOnGround : AccelerationInAir;
            _controller.SetHorizontalForce(Mathf.Lerp(_controller.Speed.x, _horizontalMovement * MovementSpeed, Mathf.Clamp01(Time.deltaTime * factor)));

            if (!_controller.State.IsGrounded) return;
            bool moving = Mathf.Abs(_horizontalMovement) > 0.1f;
            if (moving && _movement.CurrentState == CharacterStates.MovementStates.Idle) _movement.ChangeState(CharacterStates.MovementStates.Walking);
            if (!moving && _movement.CurrentState == CharacterStates.MovementStates.Walking) _movement.ChangeState(CharacterStates.MovementStates.Idle);
        }
    }

    public class CharacterJump : CharacterAbility {
        public int NumberOfJumps = 2;
        public float JumpHeight = 3f;

        public int NumberOfJumpsLeft { get; protected set; }
        protected float _lastJumpAt = -1f;

        protected override void Initialization() {
            base.Initialization();
            NumberOfJumpsLeft = NumberOfJumps;
        }

        public void SetNumberOfJumpsLeft(int n) => NumberOfJumpsLeft = n;
        public void SetJumpFlags() => _lastJumpAt = Time.time;

        protected override void HandleInput() {
            if (_inputManager.JumpButton.State.CurrentState == MMInput.ButtonStates.ButtonDown) JumpStart();
        }

        public void JumpStart() {
            var state = _movement.CurrentState;
            if (!AbilityPermitted || _condition.CurrentState != CharacterStates.CharacterConditions.Normal || NumberOfJumpsLeft <= 0
                || state == CharacterStates.MovementStates.WallClinging || state == CharacterStates.MovementStates.WallJumping) return;
            NumberOfJumpsLeft--;
            _controller.GravityActive(true);
            _controller.SlowFall(0f);
            _controller.SetVerticalForce(Mathf.Sqrt(2f * JumpHeight * Mathf.Abs(_controller.Parameters.Gravity)));
            _movement.ChangeState(CharacterStates.MovementStates.Jumping);
            SetJumpFlags();
        }

        public override void ProcessAbility() {
            if (!_controller.State.IsGrounded || _controller.Speed.y > 0 || _lastJumpAt == Time.time) return;
            NumberOfJumpsLeft = NumberOfJumps;
            var state = _movement.CurrentState;
            if (state == CharacterStates.MovementStates.Jumping || state == CharacterStates.MovementStates.WallJumping)
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
        }
    }

    public class CharacterWallClinging : CharacterAbility {
        public float WallClingingSlowFactor = 0.6f;
        public float WallClingingTolerance = 0.3f;

        public override void ProcessAbility() {
            WallClinging();
            ExitWallClinging();
        }

        bool TouchingFacedWall => _character.IsFacingRight ? _controller.State.IsCollidingRight : _controller.State.IsCollidingLeft;

        protected virtual void WallClinging() {
            if (!AbilityPermitted || _controller.State.IsGrounded || _controller.Speed.y >= 0 || !TouchingFacedWall) return;
            _controller.SlowFall(WallClingingSlowFactor);
            _movement.ChangeState(CharacterStates.MovementStates.WallClinging);
        }

        protected virtual void ExitWallClinging() {
            if (_movement.CurrentState != CharacterStates.MovementStates.WallClinging) return;
            if (_controller.State.IsGrounded || !TouchingFacedWall) {
                _controller.SlowFall(0f);
                _movement.ChangeState(CharacterStates.MovementStates.Idle);
            }
        }
    }

    public class CharacterWalljump : CharacterAbility {
        public Vector2 WallJumpForce = new Vector2(10f, 4f);

        protected CharacterJump _characterJump;

        protected override void Initialization() {
            base.Initialization();
            _characterJump = GetComponent<CharacterJump>();
        }

        protected override void HandleInput() {
            if (_inputManager.JumpButton.State.CurrentState == MMInput.ButtonStates.ButtonDown) Walljump();
        }

        protected virtual void Walljump() {
            if (!AbilityPermitted || _movement.CurrentState != CharacterStates.MovementStates.WallClinging) return;
            _movement.ChangeState(CharacterStates.MovementStates.WallJumping);
            if (_characterJump != null) {
                _characterJump.SetNumberOfJumpsLeft(_characterJump.NumberOfJumpsLeft - 1);
                _characterJump.SetJumpFlags();
            }
            _controller.SlowFall(0f);
            _controller.SetForce(new Vector2(_character.IsFacingRight ? -WallJumpForce.x : WallJumpForce.x, WallJumpForce.y));
        }
    }

    public class CharacterHandleWeapon : CharacterAbility {
        public Weapon InitialWeapon;

        public Weapon CurrentWeapon { get; protected set; }

        protected override void Initialization() {
            base.Initialization();
            if (CurrentWeapon == null && InitialWeapon != null) ChangeWeapon(InitialWeapon);
        }

        protected override void HandleInput() {
            if (_inputManager.ShootButton.State.CurrentState == MMInput.ButtonStates.ButtonDown) ShootStart();
        }

        public void ShootStart() {
            if (!AbilityPermitted || CurrentWeapon == null || _condition.CurrentState != CharacterStates.CharacterConditions.Normal) return;
            CurrentWeapon.WeaponInputStart();
        }

        public void ChangeWeapon(Weapon newWeapon) {
            if (CurrentWeapon != null) Destroy(CurrentWeapon.gameObject);
            CurrentWeapon = null;
            if (newWeapon == null) return;
            CurrentWeapon = Instantiate(newWeapon, transform);
            CurrentWeapon.transform.localPosition = Vector3.zero;
            CurrentWeapon.gameObject.SetActive(true);
            CurrentWeapon.Owner = GetComponent<Character>();
            CurrentWeapon.Initialize();
        }
    }
}
