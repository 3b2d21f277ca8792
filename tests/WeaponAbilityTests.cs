/*
 * Runs end-to-end scenarios for player abilities and weapons. These cover drone shots, the shake
 * weapon cycle, freeze shots with pooled ice and recharge by distance. They also cover forced
 * moves, camera paths, wall clinging, cosmetics, Spine clip selection, a reactive hero animation
 * model, health that drives clips, and push projectiles. Fresh resets the host, gives each test
 * its own data folder and clears two static fields. Player builds the pieces a level needs around
 * a grounded player, and Armed adds a two-slot shake cycle. Tests then drive frames, buttons and
 * triggers, and check positions, enabled flags and current clips.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Spine.Unity;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using zendator;
using zendator.anim;
using zendator.items;
using zendator.powers;
using zendator.ui;
using Anims = zendator.anim.CharacterAnimationTypes;

public class WeaponAbilityTests {
    /// <summary>
    /// Clears the static player reference and drone-disabled flag by hand next to Host.Reset, so a
    /// value set by an earlier test is not seen here.
    /// </summary>
    static void Fresh() {
        Host.Reset();
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("weapon-tests").FullName;
        LevelManager.playerCharacter = null;
        DisableDroneManager._disabled = false;
    }

    // A level's start, manager, event hub and grounded player.
    static Character Player() {
        New<CheckPoint>("Start");
        // The 0.5 s RespawnDelay is what the recharge test relies on when it waits 0.6 s after
        // Kill.
        New<LevelManager>("LevelManager").RespawnDelay = 0.5f;
        New<StrangeEventManager>("Events");
        var p = New<Character>("Player");
        p.CharacterType = Character.CharacterTypes.Player;
        p.tag = "Player";
        Add<BoxCollider2D>(p);
        Add<CorgiController>(p).State.IsGrounded = true;
        Add<Health>(p);
        return p;
    }

    static WeaponType Type(SelectedWeapon w, Weapon prefab) => new WeaponType { weapon = w, prefab = prefab };
    static T New<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
    static T Add<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();
    static Collider2D Body(Component c) => c.GetComponent<Collider2D>();
    static CorgiController Ctl(Component c) => c.GetComponent<CorgiController>();
    static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);

    static Transform Child(Component parent, string name, Vector3 local) {
        var t = new GameObject(name).transform;
        t.SetParent(parent.transform);
        t.localPosition = local;
        return t;
    }

    static GameObject Inactive(string name) {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static SpineAnimData Anim(Component c, string name, int skeleton = 0) {
        var d = Add<SpineAnimData>(c);
        d.animName = name;
        d.animObjectIndex = skeleton;
        return d;
    }

    static string Clip(SkeletonAnimation s, int track = 0) => s.state.GetCurrent(track)?.Animation.Name;

    /// <summary>
    /// Weapons live on inactive objects and are handed to CharacterHandleWeapon or a WeaponType;
    /// 0.1 s between uses keeps repeated shots close together.
    /// </summary>
    static T Weapon<T>(string name) where T : Weapon {
        var w = Inactive(name).AddComponent<T>();
        w.TimeBetweenUses = 0.1f;
        return w;
    }

    /// <summary>
    /// Sends a button-down, then runs one frame so the abilities reading input act before the
    /// caller's assertions.
    /// </summary>
    static void Press(MMInput.IMButton button) {
        button.TriggerButtonDown();
        Host.Step();
    }

    [Fact]
    public void J14_DroneFollowsThePlayerAndItsShotLeavesTheGunOnTheShootEvent() {
        Fresh();
        var bolt = Inactive("Bolt");
        bolt.AddComponent<Projectile>();
        var droneGun = Weapon<DroneShoot>("Drone gun");
        Add<SimpleObjectPooler>(droneGun).GameObjectToPool = bolt;
        droneGun.ProjectileSpawnOffset = V(1, 0);
        Character p;
        DroneManager drone;
        EnableDrone zone;
        CorgiController enemy;
        int evt = 0;
        using (Host.Loading()) {
            p = Player();
            Child(p, "DronePos", V(-1, 2));
            Add<CharacterHandleWeapon>(p).InitialWeapon = droneGun;
            // Both slots start empty. After the first Step, slot 1 holds the drone slot's weapon,
            // which Assert.Same checks against droneGun.
            New<ShakeInput>("Weapons").weaponList = new List<WeaponType> { null, null };
            New<DroneEquipedWeapon>("Drone slot").weapon = Type(SelectedWeapon.drone, droneGun);
            drone = New<DroneManager>("Drone");
            // Starts far away at x -20, so following can be told apart from standing still.
            drone.transform.position = V(-20, 0);
            drone._animation = Add<SkeletonAnimation>(drone);
            drone._shoot = Anim(drone, "shoot");
            (drone.evtShoot = new UnityEvent()).AddListener(() => evt++);
            drone.gunPos = Child(drone, "Gun", V(0.5f, -0.3f));
            Add<DroneShootEvent>(drone);
            (zone = New<EnableDrone>("Drone zone")).triggerTarget = Add<SmoothFolow>(drone);
            // SmoothFolow starts disabled. The zone turns it on only for the player, so the
            // enemy's entry leaves the drone at x -20 after a full second.
            zone.triggerTarget.enabled = false;
            Add<BoxCollider2D>(enemy = New<CorgiController>("Enemy"));
        }
        Host.Step();
        Assert.Same(droneGun, ShakeInput.Instance.weaponList[1].prefab);
        Host.TriggerEnter(zone.gameObject, Body(enemy));
        Host.Run(1f);
        Assert.Equal(-20f, drone.transform.position.x);
        Host.TriggerEnter(zone.gameObject, Body(p));
        // After 4 s of following, the drone is within 0.05 of the DronePos child at (-1, 2)
        // relative to the player.
        Host.Run(4f);
        Assert.True(Vector3.Distance(V(-1, 2), drone.transform.position) < 0.05f);
        Press(InputManager.Instance.ShootButton);
        // Shooting plays the drone's shoot clip and raises evtShoot once, but spawns nothing; the
        // projectile appears only when DroneShootEvent.Shoot runs.
        Assert.Equal(("shoot", 1), (Clip(drone._animation), evt));
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        var gun = drone.gunPos.position;
        drone.GetComponent<DroneShootEvent>().Shoot();
        var shot = Assert.Single(Object.FindObjectsOfType<Projectile>());
        // The shot appears at the gun position plus ProjectileSpawnOffset (1, 0). The first shot
        // is deactivated because FindObjectsOfType skips inactive objects, so only the second is
        // found. After Flip, that second shot uses the mirrored offset (-1, 0) and flies left.
        Assert.Equal(gun + V(1, 0), shot.transform.position);
        shot.gameObject.SetActive(false);
        p.Flip();
        drone.GetComponent<DroneShootEvent>().Shoot();
        shot = Assert.Single(Object.FindObjectsOfType<Projectile>());
        Assert.Equal((gun - V(1, 0), Vector3.left), (shot.transform.position, shot.Direction));
    }

    // A level without the drone; push and drone in the shake cycle.
    static Character Armed(out GameObject noDrone) {
        var p = Player();
        noDrone = new GameObject("No drone");
        noDrone.AddComponent<DisableDroneManager>();
        var push = Type(SelectedWeapon.push, Weapon<Weapon>("Push"));
        New<ShakeInput>("Weapons").weaponList = new List<WeaponType> { push, Type(SelectedWeapon.drone, Weapon<Weapon>("Drone")) };
        Add<CharacterHandleWeapon>(p);
        Add<ShakeToSwitchWeaponAbility>(p);
        return p;
    }

    [Fact]
    public void TheDroneIsOutOfTheCycleWhileADisableDroneManagerIsActive() {
        Fresh();
        GameObject noDrone;
        using (Host.Loading()) Armed(out noDrone);
        Host.Step();
        var handle = Object.FindObjectOfType<CharacterHandleWeapon>();
        // With the drone excluded, a shake selects Push. Once the DisableDroneManager object is
        // inactive, the next shake reaches Drone and one more wraps back to Push. A manager
        // activated later excludes the drone again, so the fourth shake stays on Push instead of
        // reaching Drone.
        ShakeInput.Instance.Shake();
        Assert.StartsWith("Push", handle.CurrentWeapon.name);
        noDrone.SetActive(false);
        ShakeInput.Instance.Shake();
        Assert.StartsWith("Drone", handle.CurrentWeapon.name);
        ShakeInput.Instance.Shake();
        var off = Inactive("Drone off later");
        off.AddComponent<DisableDroneManager>();
        off.SetActive(true);
        ShakeInput.Instance.Shake();
        Assert.StartsWith("Push", handle.CurrentWeapon.name);
    }

    /// <summary>
    /// The BigFreeze lasts the given time and spawns a copy of Snow as its effect; the freeze tests
    /// look for Snow(Clone) to confirm the effect ran.
    /// </summary>
    static ZenjectShoot FreezeGun(float time) {
        var gun = Weapon<ZenjectShoot>("Freeze gun");
        gun.freeze = Add<BigFreeze>(gun);
        gun.freeze.time = time;
        gun.freeze.effect = Add<SpawnEffect>(gun);
        gun.freeze.effect.effect = new GameObject("Snow");
        return gun;
    }

    /// <summary>
    /// The enemy has one box collider in colList and its own transform as freezeAnchor, so ice ends
    /// up as its child and is found with GetChild(0).
    /// </summary>
    static FreezeEnemy Enemy(string name) {
        var f = New<FreezeEnemy>(name);
        Add<CorgiController>(f).State.IsGrounded = true;
        f.animList = new List<SkeletonAnimation>();
        f.colList.Add(Add<BoxCollider2D>(f));
        f.freezeAnchor = f.transform;
        return f;
    }

    [Fact]
    public void J16_FreezeShotFreezesEveryTouchedEnemyWithIceAndMakesThePlayerImmune() {
        Fresh();
        var ice = Inactive("Ice");
        ice.AddComponent<SkeletonAnimation>();
        ice.AddComponent<PlayAnimOnCall>()._anim = "break";
        ice.AddComponent<MeshRenderer>();
        Character p;
        DetectEnemies detector;
        FreezeEnemy guard, bat;
        using (Host.Loading()) {
            p = Armed(out _);
            Add<RestorePowerByTravel>(p);
            Add<ForceShootEvent>(p);
            var power = New<AddBigFreezeToCycle>("Big freeze");
            power.power = Type(SelectedWeapon.freeze, FreezeGun(2f));
            power.shake = p.GetComponent<ShakeToSwitchWeaponAbility>();
            var pool = New<SimpleObjectPooler>("Ice pool");
            (pool.GameObjectToPool, power.freezePool) = (ice, pool);
            (detector = New<DetectEnemies>("Detector")).detect = Add<BoxCollider2D>(detector);
            guard = Enemy("Guard");
            Add<BehaviorTree>(guard);
            (guard.pathMove = Add<PathMovement>(guard)).Speed = 3f;
            (guard._rigid = Add<Rigidbody2D>(guard)).velocity = new Vector2(2, 0);
            (guard.anim = Add<SkeletonAnimation>(guard)).timeScale = 1.5f;
            var layer = Add<OverrideSpinePosInLayer>(guard);
            (layer.spriteLayer, layer.order) = (3, 7);
            bat = Enemy("Bat");
        }
        var immune = new List<bool>();
        // Records every value pushed on isImuneToDamage. The expected lists are false before the
        // shot, true while the player is frozen-safe, and false again after the thaw.
        StrangeEventManager.Instance.isImuneToDamage.Subscribe(immune.Add);
        Host.Step();
        // One shake puts the freeze gun added by AddBigFreezeToCycle in hand. The shot itself
        // happens on ForceShootEvent.Event, after which the detector's contacts decide who
        // freezes.
        ShakeInput.Instance.Shake();
        Press(InputManager.Instance.ShootButton);
        p.GetComponent<ForceShootEvent>().Event();
        // The crate is a plain collider with no FreezeEnemy and gains nothing; guard and bat both
        // freeze.
        foreach (var c in new[] { Body(guard), Body(bat), New<BoxCollider2D>("Crate") }) Host.TriggerEnter(detector.gameObject, c);
        var parts = new Behaviour[] { Ctl(guard), Ctl(bat), guard.GetComponent<BehaviorTree>(), Body(guard) };
        Assert.All(parts, b => Assert.False(b.enabled));
        // While frozen, the guard's path speed is 0, its body is kinematic with zero velocity, and
        // its animation time scale is 0. The single ice renderer sits at the anchor with sorting
        // layer 3 and order 7, taken from OverrideSpinePosInLayer.
        Assert.Equal((0f, true, Vector2.zero, 0f), (guard.pathMove.Speed, guard._rigid.isKinematic, guard._rigid.velocity, guard.anim.timeScale));
        var frozen = guard.GetComponentsInChildren<MeshRenderer>().Single();
        Assert.Equal((Vector3.zero, 3, 7), (frozen.transform.localPosition, frozen.sortingLayerID, frozen.sortingOrder));
        Assert.NotNull(GameObject.Find("Snow(Clone)"));
        Assert.Equal(new[] { false, true }, immune);
        Host.Run(0.2f);
        // The detector's collider is off again 0.2 s after the shot.
        Assert.False(detector.detect.enabled);
        // At 2.1 s, past the 2 s freeze, the saved values return: speed 3, a non-kinematic body
        // and time scale 1.5. The ice plays break, immunity ends, and a second later the ice
        // object is inactive.
        Host.Run(1.9f);
        Assert.All(parts, b => Assert.True(b.enabled));
        Assert.Equal((3f, false, 1.5f), (guard.pathMove.Speed, guard._rigid.isKinematic, guard.anim.timeScale));
        Assert.Equal("break", Clip(frozen.GetComponent<SkeletonAnimation>()));
        Assert.Equal(new[] { false, true, false }, immune);
        Host.Run(1f);
        Assert.False(frozen.gameObject.activeSelf);
    }

    [Fact]
    public void J16_AGuardWithTwoBodiesThawsFullyAndRefreezingWhileTheIceBreaksSwapsTheIce() {
        Fresh();
        Character p;
        DetectEnemies detector;
        FreezeEnemy guard;
        using (Host.Loading()) {
            p = Armed(out _);
            Add<RestorePowerByTravel>(p);
            Add<ForceShootEvent>(p);
            var power = New<AddBigFreezeToCycle>("Big freeze");
            (power.power, power.shake) = (Type(SelectedWeapon.freeze, FreezeGun(1f)), p.GetComponent<ShakeToSwitchWeaponAbility>());
            var pool = New<SimpleObjectPooler>("Ice pool");
            (pool.GameObjectToPool, power.freezePool) = (Inactive("Ice"), pool);
            pool.GameObjectToPool.AddComponent<PlayAnimOnCall>();
            (detector = New<DetectEnemies>("Detector")).detect = Add<BoxCollider2D>(detector);
            guard = Enemy("Guard");
            guard.colList.Add(Add<EdgeCollider2D>(guard));
            (guard.pathMove = Add<PathMovement>(guard)).Speed = 3f;
            (guard.anim = Add<SkeletonAnimation>(guard)).timeScale = 1.5f;
        }
        Host.Step();
        ShakeInput.Instance.Shake();
        Press(InputManager.Instance.ShootButton);
        p.GetComponent<ForceShootEvent>().Event();
        // Both of the guard's colliders touch the detector. Even so, after the 1 s freeze the
        // guard is back to speed 3 and time scale 1.5, so two contacts do not leave it part
        // frozen.
        foreach (var c in guard.colList) Host.TriggerEnter(detector.gameObject, c);
        Host.Run(1.1f);
        Assert.Equal((3f, 1.5f), (guard.pathMove.Speed, guard.anim.timeScale));
        // A new 1 s freeze adds one active ice child. 0.95 s later it is still under the guard,
        // and 1.1 s after that the guard has no children and speed 3 again.
        guard.Trigger(1f);
        var ice = guard.transform.GetChild(0);
        Assert.Equal((1, true), (guard.transform.childCount, ice.gameObject.activeSelf));
        Host.Run(0.95f);
        Assert.Same(guard.transform, ice.parent);
        Host.Run(1.1f);
        Assert.Equal((0, 3f), (guard.transform.childCount, guard.pathMove.Speed));
    }

    [Fact]
    public void FreezeRechargesByDistanceEitherWayAndRespawnRestartsTheCount() {
        Fresh();
        Character p;
        RestorePowerByTravel power;
        using (Host.Loading()) {
            p = Player();
            power = Add<RestorePowerByTravel>(p);
            power.distanceToRecover = 10f;
            Add<CharacterHandleWeapon>(p).InitialWeapon = FreezeGun(1f);
        }
        var travelled = new List<float>();
        int fired = 0;
        // Each entry is the first tuple item over the second. The expected list has two zeros
        // before any movement and 0.6 after moving 6 units left. It drops to 0 on respawn, then
        // reads 0.9 at x 9 and 1 at x 10, with distanceToRecover set to 10.
        StrangeEventManager.Instance.charges.Subscribe(t => travelled.Add(t.Item1 / t.Item2));
        StrangeEventManager.Instance.pushFired.Subscribe(u => fired++);
        Host.Step();
        var handle = p.GetComponent<CharacterHandleWeapon>();
        // While recharging, ShootStart fires nothing; pushFired stays at 0 until the charge is
        // full, and the later ShootStart counts 1.
        power.Trigger();
        handle.ShootStart();
        Assert.Equal(0, fired);
        p.transform.position = V(-6, 0);
        Host.Step();
        // Killing the player and waiting past the 0.5 s RespawnDelay restarts the count; distances
        // after that are measured from the respawn point.
        p.GetComponent<Health>().Kill();
        Host.Run(0.6f);
        p.transform.position = V(9, 0);
        Host.Step();
        Assert.True(power.IsRecharging);
        p.transform.position = V(10, 0);
        Host.Step();
        Assert.False(power.IsRecharging);
        Assert.Equal(new[] { 0f, 0f, 0.6f, 0f, 0.9f, 1f }, travelled);
        handle.ShootStart();
        Assert.Equal(1, fired);
    }

    [Fact]
    public void J17_ThrowTrapAndCameraPathMoveThePlayerThenHandControlBack() {
        Fresh();
        Character p;
        ForcedMove.ForcedMove trap;
        CameraMoveWithPath path;
        CameraControlPerspective cam;
        int begun = 0;
        using (Host.Loading()) {
            p = Player();
            Add<CharacterHorizontalMovement>(p);
            Add<ForcedMoveAbility>(p);
            (trap = New<ForcedMove.ForcedMove>("Trap")).endTrans = Child(trap, "Landing", V(6, 0));
            trap.beingMovedTimeout = 1.2f;
            path = New<CameraMoveWithPath>("Path zone");
            path.transform.position = V(10, 0);
            path.Path = new List<Vector3> { V(10, 0), V(20, 3) };
            (path.begin = new UnityEvent()).AddListener(() => begun++);
            (cam = New<CameraControlPerspective>("Camera")).FolowCameraSpeed = 30f;
            cam.transform.position = V(0, 0, -10);
        }
        var walk = p.GetComponent<CharacterHorizontalMovement>();
        Host.Step();
        // The trap carries the player toward the Landing child at (6, 0). At 0.52 s the player is
        // near (3, 2), with the controller's x speed held at 0 despite right input. At 1.12 s it
        // is at (6, 0). Within the next 0.3 s the held input moves it past x 6.5, so control is
        // back.
        Host.TriggerEnter(trap.gameObject, Body(p));
        InputManager.Instance.SetMovement(new Vector2(1, 0));
        Host.Run(0.52f);
        Assert.True(Vector3.Distance(V(3, 2), p.transform.position) < 0.15f);
        Assert.Equal(0f, Ctl(p).Speed.x);
        Host.Run(0.6f);
        Assert.True(Vector3.Distance(V(6, 0), p.transform.position) < 0.01f);
        Host.Run(0.3f);
        Assert.True(p.transform.position.x > 6.5f);
        InputManager.Instance.SetMovement(Vector2.zero);
        // Entering the path zone raises begin once and blocks horizontal movement. After 0.7 s the
        // player is at the path's last point (20, 3), still unable to walk. The camera, following
        // at speed 30, is past x 19.
        Host.TriggerEnter(path.gameObject, Body(p));
        Assert.Equal((1, false), (begun, walk.AbilityPermitted));
        Host.Run(0.7f);
        Assert.Equal((V(20, 3), false), (p.transform.position, walk.AbilityPermitted));
        Assert.True(cam.transform.position.x > 19f);
        // Walking is permitted again within 0.5 s after the player enters the trap zone a second
        // time.
        Host.TriggerEnter(trap.gameObject, Body(p));
        Host.Run(0.5f);
        Assert.True(walk.AbilityPermitted);
    }

    [Fact]
    public void WallClingOnlyWhileFallingAgainstAWallAndEndsByTimeoutAfterAJump() {
        Fresh();
        Character p;
        CharacterWallClingHorizontalAbility cling;
        CorgiRemoteHookAbility hook;
        GameObject zone;
        using (Host.Loading()) {
            p = Player();
            // The wall is on layer 8, the only layer in PlatformMask. It sits just right of the
            // player, and IsCollidingRight is already set.
            Ctl(p).PlatformMask = 1 << 8;
            Ctl(p).State.IsCollidingRight = true;
            Add<CharacterHorizontalMovement>(p);
            Add<CharacterJump>(p);
            (cling = Add<CharacterWallClingHorizontalAbility>(p)).AbilityPermitted = false;
            cling.timeout = 0.5f;
            Add<ImprovedWalljumpAbility>(p).WallJumpForce = new Vector2(6, 2);
            hook = Add<CorgiRemoteHookAbility>(p);
            var wall = New<BoxCollider2D>("Wall");
            (wall.gameObject.layer, wall.size, wall.transform.position) = (8, new Vector2(1, 40), V(1.1f, 0));
            zone = New<WallJumpZone>("Wall jump zone").gameObject;
        }
        var c = Ctl(p);
        var walk = p.GetComponent<CharacterHorizontalMovement>();
        Host.Step();
        // Entering the zone blocks horizontal movement; the end of this test shows a later entry
        // also re-permits cling.
        Host.TriggerEnter(zone, Body(p));
        Assert.False(walk.AbilityPermitted);
        Host.Step();
        Assert.False(hook.isOnWall());
        // Clinging needs a fall. Right after an upward force of 4 the player is not on the wall,
        // and 0.04 s in it still is not. By 0.34 s, when falling, it clings, with vertical speed
        // slowed to between -1.5 and 0.
        c.SetForce(V(0, 4));
        Host.Run(0.04f);
        Assert.False(hook.isOnWall());
        Host.Run(0.3f);
        Assert.True(hook.isOnWall());
        Assert.InRange(c.Speed.y, -1.5f, 0f);
        // The wall jump leaves the wall, turns the player to face left and uses one jump. It
        // leaves an x speed below -5 and a y speed between 9 and 11.
        Press(InputManager.Instance.JumpButton);
        Assert.Equal((false, false, 1), (hook.isOnWall(), p.IsFacingRight, p.GetComponent<CharacterJump>().NumberOfJumpsLeft));
        Assert.True(c.Speed.x < -5f && c.Speed.y > 9f && c.Speed.y < 11f);
        // 0.6 s later, past the 0.5 s timeout, cling is no longer permitted. Leaving the zone
        // restores walking, and entering again permits cling.
        Host.Run(0.6f);
        Assert.False(cling.AbilityPermitted);
        Host.TriggerExit(zone, Body(p));
        Assert.True(walk.AbilityPermitted);
        Host.TriggerEnter(zone, Body(p));
        Assert.True(cling.AbilityPermitted);
    }

    [Fact]
    public void J17_TheEquippedHatGoesOnTheHead() {
        Fresh();
        Transform head;
        using (Host.Loading()) {
            head = Child(Player(), "Head", V(0, 1.5f));
            Add<CosmeticPointAbility>(head.parent)._pointHead = head.gameObject;
            New<CosmeticHat>("Hat").Prefab = Inactive("Cap");
        }
        // After one Step the head point holds a single active Cap(Clone) at the head's world
        // position.
        Host.Step();
        var worn = head.GetChild(0);
        Assert.Equal((1, "Cap(Clone)", true), (head.childCount, worn.name, worn.gameObject.activeSelf));
        Assert.Equal(head.position, worn.position);
    }

    [Fact]
    public void SpineAnimationControlPicksTheClipFromTheCharactersState() {
        Fresh();
        Character p;
        SpineAnimationControl anim;
        using (Host.Loading()) {
            p = Player();
            anim = Add<SpineAnimationControl>(p);
            (anim._animation, anim._back) = (New<SkeletonAnimation>("Front"), New<SkeletonAnimation>("Back"));
            // A 100 s switch interval keeps the single idle from being swapped during the test.
            anim.switchIdleEvery = 100f;
            anim.idles = new List<SpineAnimData> { Anim(p, "idle") };
            anim.running = Anim(p, "run");
            anim.jump = Anim(p, "jump");
            anim.landJump = Anim(p, "land");
            anim.Die = Anim(p, "die", 1);
        }
        Host.Step();
        var c = Ctl(p);
        var seen = new List<string>();
        // Each check runs a frame and records the front skeleton's track 0 clip. The clip is idle
        // at rest, run with force 5, and jump when ungrounded. It is land on the first grounded
        // frame back and idle on the frame after.
        System.Action check = () => { Host.Step(); seen.Add(Clip(anim._animation)); };
        check();
        c.SetForce(V(5, 0));
        check();
        c.State.IsGrounded = false;
        check();
        c.SetForce(Vector2.zero);
        c.State.IsGrounded = true;
        check();
        check();
        Assert.Equal(new[] { "idle", "run", "jump", "land", "idle" }, seen);
        p.GetComponent<Health>().Kill();
        Host.Step();
        // The die data uses animObjectIndex 1, so death plays on _back and the front skeleton's
        // object is hidden; one more Step keeps both.
        Assert.Equal(("die", false), (Clip(anim._back), anim._animation.gameObject.activeSelf));
        Host.Step();
        Assert.Equal(("die", false), (Clip(anim._back), anim._animation.gameObject.activeSelf));
    }

    [Fact]
    public void J21_HeroAnimationFollowsTheCharacterThroughItsStates() {
        Fresh();
        Character p;
        CharControlVN vn;
        SkeletonAnimation skel;
        using (Host.Loading()) {
            New<CharacterAnimationLoader>("loader");
            p = Player();
            skel = Add<SkeletonAnimation>(p);
            vn = Add<CharControlVN>(p);
            vn._controller = Ctl(p);
            vn._hook = Add<CorgiRemoteHookAbility>(p);
            vn._horizMove = Add<CharacterHorizontalMovement>(p);
            vn._weapon = Add<CharacterHandleWeapon>(p);
            vn._jump = Add<CharacterJump>(p);
            vn.idle1 = "idle1"; vn.idle2 = "idle2"; vn.run = "run"; vn.push = "push"; vn.victory = "win";
            vn.jumpStart = "jump-start"; vn.jumpHang = "jump-hang"; vn.jumpEnd = "jump-end"; vn.death = "death";
            vn.overlayLook = "look";
            // A 100 s switchTime keeps idle1 from alternating with idle2, which is why every idle
            // request is idle1.
            vn.switchTime = 100f;
            vn._isGrounded = true;
        }
        Host.Step();
        var vm = vn.CharacterControl;
        var states = new List<string>();
        var played = new List<Anims>();
        // Each state is stored with the clip current when it is published, which can still be the
        // previous state's clip, as in Idle:run and Idle:death.
        vm.ControlProperty.Subscribe(s => states.Add(s.Name + ":" + Clip(skel)));
        vm.PlayRequest.Subscribe(c => played.Add(c.Argument.animation));
        var input = InputManager.Instance;
        // The timeline is 0.1 s of right input, 1.5 s at rest, a jump held 0.9 s before landing,
        // 0.3 s grounded, a kill with 0.6 s, then the victory event. PlayRequest asks for idle1
        // after landing and after death, and for idle1 after win.
        input.SetMovement(new Vector2(1, 0));
        Host.Run(0.1f);
        input.SetMovement(Vector2.zero);
        Host.Run(1.5f);
        input.JumpButton.TriggerButtonDown();
        Host.Run(0.9f);
        Ctl(p).State.IsGrounded = true;
        Host.Run(0.3f);
        p.GetComponent<Health>().Kill();
        Host.Run(0.6f);
        StrangeEventManager.Instance.playVictoryAnimation.OnNext(Unit.Default);
        Host.Step();
        // After the victory event, jumping is no longer permitted.
        Assert.False(vn._jump.AbilityPermitted);
        Assert.Equal(new[] { "Run:run", "Idle:run", "JumpStart:jump-start", "JumpHang:jump-hang", "JumpEnd:jump-end",
            "JustGrounded:jump-end", "Idle:jump-end", "Dead:death", "Idle:death", "PlayEndAnim:win" }, states);
        var i = Anims.idle1;
        Assert.Equal(new[] { Anims.run, i, Anims.jumpStart, Anims.jumpHang, Anims.jumpEnd, i, i, Anims.win, i }, played);
    }

    /// <summary>
    /// Each guard has 3 health and a terminal velocity of 5. In the J22 test only the one with
    /// dieOnFall loses health on landing.
    /// </summary>
    static AnimHealth Guard(string name) {
        var h = New<AnimHealth>(name);
        Add<BoxCollider2D>(h);
        Add<CorgiController>(h).State.IsGrounded = true;
        Add<BehaviorTree>(h);
        h.InitialHealth = 3;
        h.terminalVelocity = 5f;
        return h;
    }

    [Fact]
    public void J22_AnimHealthPausesTheTreeOnAHitDiesWithItsClipAndAHardLandingKills() {
        Fresh();
        AnimHealth guard, jumper;
        DamageOnTouch sword;
        using (Host.Loading()) {
            guard = Guard("Guard");
            guard._skel = Add<SkeletonAnimation>(guard);
            guard._aniDie = Anim(guard, "die");
            (guard.delayToDisable, guard.delayToHide) = (0.5f, 2f);
            (jumper = Guard("Jumper")).dieOnFall = true;
            (sword = New<DamageOnTouch>("Sword")).DamageCaused = 1;
            sword.InvincibilityDuration = 0f;
        }
        // 1.5 s grounded does no harm. Both guards are then ungrounded for 0.3 s and grounded for
        // 0.3 s. The jumper, with dieOnFall, drops from 3 to 0, while the guard keeps 3.
        Host.Run(1.5f);
        Assert.Equal(3, jumper.CurrentHealth);
        foreach (var g in new[] { 0, 1 }) {
            Ctl(guard).State.IsGrounded = Ctl(jumper).State.IsGrounded = g == 1;
            Host.Run(0.3f);
        }
        Assert.Equal((3, 0), (guard.CurrentHealth, jumper.CurrentHealth));
        var tree = guard.GetComponent<BehaviorTree>();
        Ctl(guard).SetHorizontalForce(4f);
        // With InvincibilityDuration 0, each TriggerStay lands. The first 1-damage hit leaves 2
        // health, disables the tree and stops x speed, and the tree is back within 0.6 s. A
        // further hit and a 5-damage hit kill the guard with the die clip and the tree off.
        Host.TriggerStay(sword.gameObject, Body(guard));
        Assert.Equal((2, false, 0f), (guard.CurrentHealth, tree.enabled, Ctl(guard).Speed.x));
        Host.Run(0.6f);
        Assert.True(tree.enabled);
        Host.TriggerStay(sword.gameObject, Body(guard));
        sword.DamageCaused = 5;
        Host.TriggerStay(sword.gameObject, Body(guard));
        Assert.Equal(("die", false), (Clip(guard._skel), tree.enabled));
        // With delayToDisable 0.5 and delayToHide 2, the dead guard is still active at 1.9 s and
        // inactive by 2.1 s, and its tree stays off.
        Host.Run(1.9f);
        Assert.Equal((true, false), (guard.gameObject.activeSelf, tree.enabled));
        Host.Run(0.2f);
        Assert.False(guard.gameObject.activeSelf);
    }

    [Fact]
    public void J22_PlayCosmeticPlaysTheLevelsCosmeticsOnTracksFromFour() {
        Fresh();
        SkeletonAnimation skel;
        using (Host.Loading()) {
            New<StrangeEventManager>("Events");
            skel = New<SkeletonAnimation>("Hero");
            var cos = Add<PlayCosmetic>(skel);
            cos.Add(CosmeticId.hat, "hat-bob");
            cos.Add(CosmeticId.shoes, "shoe-tap");
            // Cosmetics are initialised in the order scarf, shoes, hat. Scarf has no clip in
            // PlayCosmetic, so shoes gets track 4 and hat track 5, while tracks 3 and 6 stay
            // empty.
            foreach (var id in new[] { CosmeticId.scarf, CosmeticId.shoes, CosmeticId.hat })
                New<InitializeCosmetic>(id + " code").cosmetic = id;
        }
        Host.Run(0.1f);
        Assert.Equal(new[] { null, "shoe-tap", "hat-bob", null }, new[] { 3, 4, 5, 6 }.Select(t => Clip(skel, t)));
    }

    [Fact]
    public void J13_PushKnocksCharactersBackSilencesTheirTreeAndGivesBodiesALastingForce() {
        Fresh();
        PushProjectile push;
        CorgiController guard;
        Rigidbody2D crate, boulder;
        PhysicalProjectile ball;
        using (Host.Loading()) {
            push = Add<PushProjectile>(New<Projectile>("Push shot"));
            push.DamageCausedKnockbackForce = new Vector2(4, 1);
            (push.impactForce, push.impactDuration, push.behaviourSilenceDuration) = (10f, 0.5f, 0.4f);
            push.GetComponent<Projectile>().LifeTime = 1f;
            Add<BoxCollider2D>(guard = New<CorgiController>("Guard"));
            guard.State.IsGrounded = true;
            Add<BehaviorTree>(guard);
            Add<BoxCollider2D>(crate = New<Rigidbody2D>("Crate"));
            Add<BoxCollider2D>(boulder = New<Rigidbody2D>("Boulder")).tag = "Super Push";
            var b = Inactive("Ball");
            b.AddComponent<Rigidbody2D>().velocity = new Vector2(5, 5);
            (ball = b.AddComponent<PhysicalProjectile>()).shotDir = new Vector2(1000, 500);
            ball.forceMultiplyer = 2f;
        }
        Host.Run(0.1f);
        // The guard's earlier force does not carry into the result; after the hit its speed equals
        // the knockback (-4, 1) and its tree is off.
        guard.SetForce(V(-3, -2));
        foreach (var c in new[] { Body(guard), Body(crate), Body(boulder) }) Host.TriggerStay(push.gameObject, c);
        Host.Step();
        // The crate is touched in two frames yet holds one ProlongedForce, while the boulder
        // tagged Super Push gets three from a single touch.
        Host.TriggerStay(push.gameObject, Body(crate));
        var tree = guard.GetComponent<BehaviorTree>();
        Assert.Equal((new Vector2(-4, 1), false), (guard.Speed, tree.enabled));
        Assert.Equal((1, 3), (crate.GetComponents<ProlongedForce>().Length, boulder.GetComponents<ProlongedForce>().Length));
        Host.Run(0.3f);
        // The tree is still off at 0.3 s and back by 0.5 s, matching behaviourSilenceDuration 0.4.
        Assert.False(tree.enabled);
        Host.Run(0.2f);
        Assert.True(tree.enabled);
        // After all forces expire, the crate moves at 0.4 to 0.45 in x with y a quarter of x, and
        // the boulder three times as fast. Within 0.6 s more the boulder is deactivated while the
        // crate stays.
        Host.Run(0.5f);
        Assert.Empty(Object.FindObjectsOfType<ProlongedForce>());
        Assert.InRange(crate.velocity.x, 0.4f, 0.45f);
        Assert.Equal(crate.velocity.y * 4, crate.velocity.x, 4);
        Assert.Equal(crate.velocity.x * 3, boulder.velocity.x, 4);
        Assert.True(boulder.gameObject.activeSelf);
        Host.Run(0.6f);
        Assert.Equal((false, true), (boulder.gameObject.activeSelf, crate.gameObject.activeSelf));
        // The same shot, reused with Direction left, brings the crate's x velocity back to about
        // 0.
        push.GetComponent<Projectile>().Direction = Vector3.left;
        push.gameObject.SetActive(true);
        Host.Step();
        Host.TriggerStay(push.gameObject, Body(crate));
        Host.Run(0.6f);
        Assert.InRange(crate.velocity.x, -0.001f, 0.001f);
        // On a 0.05 s frame, enabling the ball replaces its (5, 5) velocity with (0.8, 0.4), which
        // keeps shotDir's 2:1 ratio, and leaves it at the origin.
        Host.Step(0.05f);
        ball.gameObject.SetActive(true);
        Host.Step();
        var r = ball.GetComponent<Rigidbody2D>();
        Assert.True(Vector2.Distance(new Vector2(0.8f, 0.4f), r.velocity) < 1e-4f);
        Assert.Equal(Vector3.zero, ball.transform.position);
    }

    [Fact]
    public void J16_IceGoesBackToTheSpawningManagerAndIsReusedOnEveryLevel() {
        Fresh();
        FreezeEnemy guard = null;
        // The builder runs on each LoadScene, so guard refers to the newly loaded level's enemy
        // each time.
        Host.RegisterScene("Ice level", () => {
            var p = Armed(out _);
            var ice = Inactive("Ice");
            ice.AddComponent<SkeletonAnimation>();
            ice.AddComponent<PlayAnimOnCall>()._anim = "break";
            var power = New<AddBigFreezeToCycle>("Big freeze");
            (power.power, power.shake) = (Type(SelectedWeapon.freeze, FreezeGun(1f)), p.GetComponent<ShakeToSwitchWeaponAbility>());
            var pool = New<SimpleObjectPooler>("Ice pool");
            (pool.GameObjectToPool, power.freezePool) = (ice, pool);
            guard = Enemy("Guard");
        });
        foreach (var level in new[] { 1, 2 }) {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Ice level");
            Host.Step();
            var used = new List<Transform>();
            // Each level freezes the guard twice, for 0.5 s and 0.2 s. Each time the ice has left
            // the guard 1.1 s past its freeze and sits under SpawningManager. The second freeze
            // reuses the same ice object.
            foreach (var time in new[] { 0.5f, 0.2f }) {
                guard.Trigger(time);
                used.Add(guard.transform.GetChild(0));
                Assert.True(used.Last().gameObject.activeSelf);
                Host.Run(time + 1.1f);
                Assert.Equal((0, false), (guard.transform.childCount, used.Last().gameObject.activeSelf));
                Assert.Same(SpawningManager.Instance.transform, used.Last().parent);
            }
            Assert.Same(used[0], used[1]);
        }
    }
}
