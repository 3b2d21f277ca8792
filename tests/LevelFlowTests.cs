/*
 * Drives whole-level scenarios through Host. Each test calls Fresh to reset the simulated world,
 * builds a scene inside Host.Loading, then advances time with Host.Step or Host.Run and fires
 * trigger callbacks by hand. Builders such as Level, Story, Speaker and Pooled assemble the
 * player, cutscene, speech bubbles and object pools. The StrangeEventManager singleton is the
 * shared hub that tests both subscribe to and push events into. Assertions read positions, active
 * flags and event counts at exact points in time, so the order of steps and the length of each run
 * carry the meaning of a test.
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
using UnityEngine.UI;
using Xunit;
using zendator;
using zendator.anim;
using zendator.ui;
using Who = zendator.CutsceneDialougeCharacters;

public class LevelFlowTests {
    /// <summary>
    /// Clears LevelManager's static player along with the Host so no test sees an earlier test's
    /// player. Each call makes a new temporary folder for persistent data, so files saved by one
    /// test cannot reach the next.
    /// </summary>
    static void Fresh() {
        Host.Reset();
        LevelManager.playerCharacter = null;
        Host.PersistentDataPath = Directory.CreateTempSubdirectory("flow-tests").FullName;
    }

    /// <summary>
    /// Builds the minimum a level needs: a start checkpoint, a level manager with a 0.5 s respawn
    /// delay, the event hub and a grounded player with 10 health. Passing runs adds horizontal
    /// movement at speed 10 and the forced-move ability for tests where the player must travel.
    /// </summary>
    static Character Level(bool runs = false) {
        Put<CheckPoint>("Start");
        Put<LevelManager>("LevelManager").RespawnDelay = 0.5f;
        Put<StrangeEventManager>("Events");
        var go = new GameObject("Player") { tag = "Player" };
        var player = go.AddComponent<Character>();
        player.CharacterType = Character.CharacterTypes.Player;
        go.AddComponent<CorgiController>().State.IsGrounded = true;
        go.AddComponent<Health>().InitialHealth = 10;
        if(runs) {
            go.AddComponent<CharacterHorizontalMovement>().MovementSpeed = 10;
            go.AddComponent<ForcedMoveAbility>();
        }
        go.AddComponent<BoxCollider2D>();
        return player;
    }

    static Collider2D Col(Component c) => c.GetComponent<Collider2D>();
    /// <summary>
    /// Accepts either a GameObject or a component and fires a trigger enter on its GameObject with
    /// the player's collider. Anything else fails the Component cast.
    /// </summary>
    static void Enter(Object zone, Character p) =>
        Host.TriggerEnter(zone as GameObject ?? ((Component)zone).gameObject, Col(p));
    static void Kill(Character p) => p.GetComponent<Health>().Kill();
    static StrangeEventManager Events => StrangeEventManager.Instance;

    /// <summary>
    /// Compares by straight-line distance, 0.05 by default, and prints both vectors when it fails.
    /// </summary>
    static void Near(Vector3 want, Vector3 got, float tol = 0.05f) =>
        Assert.True(Vector3.Distance(want, got) < tol, want + " vs " + got);

    static GameObject At(string name, float x, float y, float z = 0) {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Starts inactive, as speech bubbles and pooled prefab shells must.
    /// </summary>
    static GameObject Hidden(string name) {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static T Put<T>(string name, float x = 0, float y = 0, float z = 0) where T : Component =>
        At(name, x, y, z).AddComponent<T>();

    /// <summary>
    /// Each tuple becomes one line spoken by that character, in order. Calling it with no tuples
    /// gives a dialogue with no lines.
    /// </summary>
    static Dialouge Lines(params (Who who, string line)[] lines) {
        var d = ScriptableObject.CreateInstance<Dialouge>();
        foreach(var l in lines)
            d.lines.Add(new DialougeLine { characterSpeaking = l.who, line = l.line });
        return d;
    }

    /// <summary>
    /// The cutscene manager holds both dialogues, and the returned goal is the trigger that starts
    /// the win dialogue.
    /// </summary>
    static LevelComplete Story(Dialouge intro, Dialouge outro) {
        Put<InLevelResourceManager>("Resources");
        var cut = Put<CutsceneManager>("Cutscene");
        cut.introDialouge = intro;
        cut.winDialouge = outro;
        return Put<LevelComplete>("Goal");
    }

    /// <summary>
    /// The bubble starts hidden and its Text is where a spoken line appears, which is what Says
    /// inspects.
    /// </summary>
    static ShowCharacterDialog Speaker(Who who) {
        var go = new GameObject(who.ToString());
        go.AddComponent<CharacterDialog>().whatIAm = who;
        var show = go.AddComponent<ShowCharacterDialog>();
        show.box = Hidden("Bubble");
        show.text = show.box.AddComponent<Text>();
        return show;
    }

    static void Says(ShowCharacterDialog s, string line) {
        Assert.True(s.box.activeSelf, s.name + " silent");
        Assert.Equal(line, s.text.text);
    }

    [Fact]
    public void J11_IntroToEachSpeakerThenOutroAtTheGoalThenLevelComplete() {
        Fresh();
        Character p;
        ShowCharacterDialog dustin, npc;
        LevelComplete goal;
        using(Host.Loading()) {
            p = Level();
            goal = Story(Lines((Who.dustin, "Hi"), (Who.npc, "Hello")), Lines((Who.npc, "Well done"), (Who.dustin, "Thanks")));
            dustin = Speaker(Who.dustin);
            npc = Speaker(Who.npc);
        }
        int done = 0;
        Events.levelComplete.Subscribe(u => done++);
        // Silent at 0.9 s and speaking by 1.1 s, so the first intro line appears at about one
        // second.
        Host.Run(0.9f);
        Assert.False(dustin.box.activeSelf);
        Host.Run(0.2f);
        Says(dustin, "Hi");
        Assert.False(npc.box.activeSelf);

        // Tapping hides the current bubble and shows the next line on the other speaker.
        dustin.Tap();
        Says(npc, "Hello");
        Assert.False(dustin.box.activeSelf);

        // The win dialogue starts on the same call as the goal trigger, with no time passing.
        Enter(goal, p);
        Says(npc, "Well done");
        // About three seconds per line: after 3.2 s the second outro line is up and the first
        // bubble is hidden.
        Host.Run(3.2f);
        Says(dustin, "Thanks");
        Assert.False(npc.box.activeSelf);
        // At 3.2 + 3.8 = 7.0 s after the goal nothing has completed, and at 7.2 s completion has
        // fired.
        Host.Run(3.8f);
        Assert.Equal(0, done);
        Host.Run(0.2f);
        Assert.NotEqual(0, done);
    }

    [Fact]
    public void J11_DeathStopsTheIntroAndNoOutroCompletesAfterTheDelay() {
        Fresh();
        Character p;
        ShowCharacterDialog dustin;
        LevelComplete goal;
        using(Host.Loading()) {
            p = Level();
            goal = Story(Lines((Who.dustin, "Hi"), (Who.dustin, "Again")), Lines());
            dustin = Speaker(Who.dustin);
            goal.TimeForVictAnim = 2f;
        }
        int done = 0;
        Events.levelComplete.Subscribe(u => done++);
        Host.Run(1.1f);
        Says(dustin, "Hi");
        // Killing the player hides the bubble at once, and five more seconds bring no further
        // line.
        Kill(p);
        Assert.False(dustin.box.activeSelf);
        Host.Run(5f);
        Assert.False(dustin.box.activeSelf);

        // A non-player collider entering the goal completes nothing, even after three seconds.
        Host.TriggerEnter(goal.gameObject, Put<BoxCollider2D>("Rock"));
        Host.Run(3f);
        Assert.Equal(0, done);
        Enter(goal, p);
        // 1.9 s after the player enters nothing has fired, and by 2.1 s completion has fired
        // exactly once.
        Host.Run(1.9f);
        Assert.Equal(0, done);
        Host.Run(0.2f);
        Assert.Equal(1, done);
        Assert.False(dustin.box.activeSelf);
    }

    [Fact]
    public void J18_CameraZoomsWithSpeedTakesTheOverrideFollowsPathThenPoint() {
        Fresh();
        Character p;
        CameraControlPerspective cam;
        CameraMoveWithPath zone;
        using(Host.Loading()) {
            p = Level(true);
            cam = Put<CameraControlPerspective>("Camera", 0, 0, -10);
            cam.maxZoffset = -20;
            cam.ZoomSpeed = 0.05f;
            cam.FolowCameraSpeed = 50;
            Put<NotifyCameraZoomOverride>("Boss zoom").zOverride = -5;
            zone = Put<CameraMoveWithPath>("Path", 20, 0);
            zone.Path = new List<Vector3> { new Vector3(0, 5), new Vector3(10, 5) };
            zone.UpdateOriginalTransformPosition(zone.transform.position);
        }
        Host.Step();
        // Holding right for a second pulls the camera back to maxZoffset -20 while it keeps within
        // 0.25 of the player's x.
        InputManager.Instance.SetMovement(new Vector2(1, 0));
        Host.Run(1f);
        Assert.Equal(-20f, cam.transform.position.z, 1);
        Assert.Equal(p.transform.position.x, cam.transform.position.x, 0.25);

        // With the boss zoom active and the player stopped, the camera settles at z -15.
        Events.summonBoss.OnNext(Unit.Default);
        InputManager.Instance.SetMovement(Vector2.zero);
        Host.Run(1f);
        Assert.Equal(-15f, cam.transform.position.z, 1);

        int done = 0;
        Events.pathDone.Subscribe(u => done++);
        // The path points are offsets from the zone at x 20, so the camera should pass near (20,
        // 5) and (30, 5) while keeping z -15. The loop stops at pathDone or after 100 steps.
        Enter(zone, p);
        var seen = new List<Vector3>();
        for(int i = 0; i < 100 && done == 0; i++) {
            Host.Step();
            seen.Add(cam.transform.position);
        }
        Assert.Contains(seen, v => Vector3.Distance(v, new Vector3(20, 5, -15)) < 1f);
        Assert.Contains(seen, v => Vector3.Distance(v, new Vector3(30, 5, -15)) < 1f);
        // The player is carried to the last path point as well.
        Near(new Vector3(30, 5), p.transform.position);
        // One more step after pathDone lets the camera settle on the last point.
        Host.Step();
        Near(new Vector3(30, 5, -15), cam.transform.position, 0.1f);

        // Looking at a point at (40, 2, -15) ends with the camera at its x and y but at z -19.
        Events.cameraPoint.OnNext(At("Point", 40, 2, -15).transform);
        Host.Run(1f);
        Near(new Vector3(40, 2, -19), cam.transform.position);
        // Clearing the point and dying, then waiting past the 0.5 s respawn delay, returns the
        // camera to its starting (0, 0, -10).
        Events.cameraPoint.OnNext(null);
        Kill(p);
        Host.Run(0.6f);
        Near(new Vector3(0, 0, -10), cam.transform.position, 0.1f);
    }

    [Fact]
    public void J18_ConvertCoinsSwapsAndDarkensForTheTimePausedOffTheHud() {
        Fresh();
        HUDManager hud;
        GameObject coin, picked, portal, wall;
        SpriteRenderer black;
        using(Host.Loading()) {
            Put<StrangeEventManager>("Events");
            hud = Put<HUDManager>("HUD");
            hud.firstScene = "Hud";
            // Only the Hud and Pause states exist, and AnimCg switches between them by these keys.
            hud.menuStates = new Dictionary<string, List<GameObject>> {
                { "Hud", new List<GameObject> { new GameObject("Hud view") } },
                { "Pause", new List<GameObject> { new GameObject("Pause view") } }
            };
            coin = At("Coin", 4, 1);
            picked = Hidden("Picked coin");
            portal = Hidden("Portal");
            wall = new GameObject("Wall");
            var lamps = Put<LampManager>("Lamps");
            lamps.timeToWait = 2f;
            // isExchanged holds the coin and the object it is swapped with, turnOn and turnOff
            // hold objects switched for the duration, and the pool supplies lamps.
            lamps.isExchanged.AddRange(new[] { coin, picked });
            lamps.turnOn.Add(portal);
            lamps.turnOff.Add(wall);
            lamps.pool = Pooled(lamps.gameObject, "Lamp").GetComponent<SimpleObjectPooler>();
            black = Put<SpriteRenderer>("Black");
            black.color = new Color(0, 0, 0, 0);
            Put<CameraAnimation>("Camera").black = black;
        }
        // One step before raising the event, so the scene has run a frame first.
        Host.Step();
        Events.convertCoins.OnNext(Unit.Default);
        Assert.False(coin.activeSelf);
        Assert.True(portal.activeSelf);
        Assert.False(wall.activeSelf);
        // Exactly one active object named Lamp must exist, so the hidden pool shell is excluded by
        // activeSelf and the lamp is placed at the coin's position (4, 1).
        var shown = Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Lamp" && t.gameObject.activeSelf);
        Assert.Equal(new Vector3(4, 1, 0), shown.position);

        Host.Run(1f);
        // After one second the black overlay alpha is 70/255, to two decimals.
        Assert.Equal(70 / 255f, black.color.a, 2);
        hud.AnimCg("Pause");
        // Three seconds on the Pause menu leave the coin hidden, and 0.9 s back on Hud still do
        // (1.9 s unpaused). By 2.1 s the coin is back, its partner is hidden and the lamp is
        // returned.
        Host.Run(3f);
        Assert.False(coin.activeSelf);
        hud.AnimCg("Hud");
        Host.Run(0.9f);
        Assert.False(coin.activeSelf);
        Host.Run(0.2f);
        Assert.True(coin.activeSelf);
        Assert.False(picked.activeSelf);
        Assert.False(shown.gameObject.activeSelf);
        // A further 1.1 s clears the overlay, turns the portal off and turns the wall back on.
        Host.Run(1.1f);
        Assert.Equal(0f, black.color.a, 2);
        Assert.False(portal.activeSelf);
        Assert.True(wall.activeSelf);

        // With a second convert one second into the first, the portal is still on 2.1 s after the
        // first call and off by 3.1 s after it.
        Events.convertCoins.OnNext(Unit.Default);
        Host.Run(1f);
        Events.convertCoins.OnNext(Unit.Default);
        Host.Run(1.1f);
        Assert.True(portal.activeSelf);
        Host.Run(1f);
        Assert.False(portal.activeSelf);
    }

    [Fact]
    public void J19_OnlyTheChosenLaneIsOnAndTeleportOrThrowSwitchesIt() {
        Fresh();
        Character p;
        var lanes = new List<GameObject>();
        CrossLaneTeleport gate;
        ForcedMove.ForcedMove thrower;
        using(Host.Loading()) {
            p = Level(true);
            var manager = Put<LaneManager>("Lanes");
            manager.startLane = 0;
            for(int i = 0; i < 2; i++) {
                var lane = new GameObject("Lane " + i);
                lane.AddComponent<PolygonCollider2D>();
                lane.AddComponent<EdgeCollider2D>();
                lane.AddComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
                // The floor and enemy are parented under the lane, so AssertLane finds them
                // through the lane's children and through Find("Enemy").
                Put<BoxCollider2D>("Floor").transform.parent = lane.transform;
                Put<CorgiController>("Enemy").transform.parent = lane.transform;
                lane.transform.Find("Enemy").gameObject.AddComponent<BehaviorTree>();
                var finder = Put<LaneColliderFinder>("Finder " + i);
                finder.laneToSearch = lane;
                finder.laneNumber = i;
                manager.finders.Add(finder);
                lanes.Add(lane);
            }
            gate = Put<CrossLaneTeleport>("Gate", 5, 0);
            gate.laneNumber = 1;
            gate.Destination = Put<CrossLaneTeleport>("Exit", 5, 0, 3);
            thrower = Put<ForcedMove.ForcedMove>("Jump pad", 8, 0);
            thrower.endTrans = At("Landing", 12, 0).transform;
            thrower.changeLanges = true;
        }
        Host.Step();
        AssertLane(lanes[0], true);
        AssertLane(lanes[1], false);
        // The lane that is off also has its velocity of (3, 0) cleared.
        Assert.Equal(Vector2.zero, lanes[1].GetComponent<Rigidbody2D>().velocity);

        // Entering the gate moves the player to the exit's z of 3 and switches lanes on the same
        // call.
        Enter(gate, p);
        Assert.Equal(3f, p.transform.position.z);
        AssertLane(lanes[0], false);
        AssertLane(lanes[1], true);

        p.transform.position = new Vector3(8, 0, 0);
        Enter(thrower, p);
        // The lane switch from the jump pad shows after one step.
        Host.Step();
        AssertLane(lanes[0], true);
        AssertLane(lanes[1], false);
        // Halfway through the throw from x 8 to 12 the player is near (10, 2), and by 1.1 s it has
        // landed near (12, 0).
        Host.Run(0.5f);
        Assert.Equal(10f, p.transform.position.x, 0.3);
        Assert.Equal(2f, p.transform.position.y, 0.3);
        Host.Run(0.6f);
        Near(new Vector3(12, 0), p.transform.position, 0.3f);
    }

    /// <summary>
    /// A lane that is on has every collider under it enabled, a dynamic body, and a running enemy
    /// controller and behavior tree. A lane that is off has all of these reversed.
    /// </summary>
    static void AssertLane(GameObject lane, bool on) {
        Assert.All(lane.GetComponentsInChildren<Collider2D>(), c => Assert.Equal(on, c.enabled));
        Assert.Equal(!on, lane.GetComponent<Rigidbody2D>().isKinematic);
        var enemy = lane.transform.Find("Enemy");
        Assert.Equal(on, enemy.GetComponent<CorgiController>().enabled);
        Assert.Equal(on, enemy.GetComponent<BehaviorTree>().enabled);
    }

    [Fact]
    public void J20_RespawnRestoresPlatformsPosesBodiesAndClearsLeftovers() {
        Fresh();
        Character p;
        GameObject box, debris, smoke, baddie;
        Rigidbody2D crate, ball;
        SkeletonAnimation flag;
        FallingPlatform ledge;
        int cue = 0, spawned = 0;
        var died = new List<GameObject>();
        using(Host.Loading()) {
            p = Level();
            // Two tags are needed before the player dies.
            p.gameObject.AddComponent<DeathTag>().maxTags = 2;
            Put<FallingPlatformManager>("Platforms");
            Put<FallingPlatformAlways>("A", 3, 0);
            Put<FallingPlatformAlways>("B", 6, 0);
            ledge = Put<FallingPlatform>("Ledge", 5, 0);
            ledge.TimeBeforeFall = 0.2f;
            ledge.gameObject.AddComponent<RespawnFallingPlatforms>();
            // The box, the crate and the ball start at (2, 2), (4, 1) and (0, 0) and are moved
            // below so the resets are visible.
            box = Put<ResetPositionOnRespawn>("Box", 2, 2).gameObject;
            crate = Put<Rigidbody2D>("Crate", 4, 1);
            crate.gameObject.AddComponent<ResetRigidOnRespawn>();
            ball = Put<Rigidbody2D>("Ball");
            ball.gameObject.AddComponent<ResetZeroRigidbody>();
            debris = Put<DestroyOnRespawnEvent>("Debris").gameObject;
            smoke = Put<DestroyOnRespawnEvent>("Smoke").gameObject;
            // Debris is destroyed on respawn, while smoke is only deactivated.
            smoke.GetComponent<DestroyOnRespawnEvent>().disableInstead = true;
            var act = Put<ActionOnPlayerSpawn>("Cue");
            act.spawn = new UnityEvent();
            act.spawn.AddListener(() => cue++);
            flag = Put<SkeletonAnimation>("Flag");
            var anim = flag.gameObject.AddComponent<PlaySpineAnimOnRespawn>();
            anim._skel = flag;
            anim._track = 1;
            anim._dataToPlay = "wave";
            Put<TimeSinceLastSpawn>("Spawn clock", 1, 0);
            baddie = Put<RepositionWhenTooFar>("Baddie", 30, 0).gameObject;
        }
        Events.playerDied.Subscribe(died.Add);
        Events.playerSpawned.Subscribe(u => spawned++);
        // Within 0.6 s the far-off baddie is brought to (1, 0), the spawn clock's position. It is
        // sent back to x 30 so the respawn has to move it again.
        Host.Run(0.6f);
        Near(new Vector3(1, 0), baddie.transform.position);
        baddie.transform.position = new Vector3(30, 0);
        var plats = FallingPlatformManager.Instance;
        // The manager's active list holds the platforms, told apart here by their starting x.
        var a = plats.activeList.Single(f => f.transform.position.x == 3);
        var b = plats.activeList.Single(f => f.transform.position.x == 6);
        // A platform that always falls drops below y -4 and is deactivated within 1.6 s of the
        // player touching it.
        Enter(a, p);
        Host.Run(1.6f);
        Assert.False(a.gameObject.activeSelf);
        Assert.True(a.transform.position.y < -4);
        // Staying on the ledge past its 0.2 s TimeBeforeFall makes it sink below y 0.
        Host.TriggerStay(ledge.gameObject, p.GetComponent<Collider2D>());
        Host.Run(0.5f);
        Assert.True(ledge.transform.position.y < 0);
        Host.TriggerExit(ledge.gameObject, p.GetComponent<Collider2D>());

        box.transform.position = new Vector3(9, 9);
        crate.transform.position = new Vector3(8, -3);
        crate.transform.rotation = Quaternion.Euler(0, 0, 90);
        ball.velocity = new Vector2(3, 4);
        ball.angularVelocity = 5;
        var tag = p.GetComponent<DeathTag>();
        // The first tag raises no death, and the second raises playerDied exactly once with the
        // player's GameObject.
        tag.Tag();
        Assert.Empty(died);
        tag.Tag();
        Assert.Same(p.gameObject, Assert.Single(died));
        Host.Run(0.6f);

        // Two spawns are counted: the first at load and the respawn after death.
        Assert.Equal(2, spawned);
        Assert.Equal(0, tag.currentTags);
        // Platform b stays in the list, while the fallen a is destroyed and replaced by a new
        // active platform at (3, 0), and nothing is left inactive.
        Assert.Equal(2, plats.activeList.Count);
        Assert.Contains(b, plats.activeList);
        var back = plats.activeList.Single(f => f != b);
        Near(new Vector3(3, 0), back.transform.position);
        Assert.True(back.gameObject.activeSelf);
        Assert.True(a == null);
        Assert.Empty(plats.inActive);
        Near(new Vector3(2, 2), box.transform.position);
        Near(new Vector3(4, 1), crate.transform.position);
        // The crate gets its start rotation back as well as its position, and ends kinematic.
        Assert.Equal(0f, crate.transform.rotation.eulerAngles.z, 0.01);
        Assert.True(crate.isKinematic);
        Assert.Equal(Vector2.zero, ball.velocity);
        Assert.Equal(0f, ball.angularVelocity);
        // Unity's overloaded null check is why a destroyed object compares equal to null here.
        Assert.True(debris == null);
        Assert.False(smoke.activeSelf);
        Assert.Equal(1, cue);
        // The spine flag plays the configured wave animation on track 1.
        Assert.Equal("wave", flag.state.GetCurrent(1).Animation.Name);
        Near(new Vector3(1, 0), baddie.transform.position);
        // The ledge is back at (5, 0) and keeps its 0.2 s fall delay.
        Near(new Vector3(5, 0), ledge.transform.position);
        Assert.Equal(0.2f, ledge.TimeBeforeFall);
    }

    [Fact]
    public void J20_PullAndLiftCancelsAndSnapsBack() {
        Fresh();
        Character p;
        PullAndLift lift;
        Transform weight;
        using(Host.Loading()) {
            p = Level();
            weight = At("Weight", 5, 1).transform;
            lift = Put<PullAndLift>("Lift", 1, 1);
            lift.pullToTarget = At("Anchor", 3, 1).transform;
            lift.linkedTransform = weight;
            // New GameObjects start on layer 0, so the mask holds that layer and the rock on layer
            // 5 falls outside it.
            lift.layermask = 1 << p.gameObject.layer;
            lift.timeToAnimate = 2f;
        }
        Host.Step();
        var rock = At("Rock", 0, 0);
        rock.layer = 5;
        // The rock's trigger is ignored by the mask and starts no movement.
        Host.TriggerEnter(lift.gameObject, rock.AddComponent<BoxCollider2D>());
        Enter(lift, p);
        Host.Run(0.5f);
        // Leaving after 0.5 s cancels the lift, and within 2 s it is back at its start.
        Host.TriggerExit(lift.gameObject, Col(p));
        Host.Run(2f);
        Near(new Vector3(1, 1), lift.transform.position);

        Enter(lift, p);
        // Staying 3.1 s completes the move: the lift reaches the anchor and the weight rises from
        // (5, 1) to (5, 3).
        Host.Run(3.1f);
        Near(new Vector3(3, 1), lift.transform.position);
        Near(new Vector3(5, 3), weight.position);

        Enter(lift, p);
        Host.Run(2f);
        // Dying partway through a third lift and respawning puts both the lift and the weight back
        // at their starting positions.
        Kill(p);
        Host.Run(0.6f);
        Near(new Vector3(1, 1), lift.transform.position);
        Near(new Vector3(5, 1), weight.position);
    }

    [Fact]
    public void J27_SpawnRunsForwardAndATurnZoneReversesTheNextRun() {
        Fresh();
        Character p;
        GameObject turn;
        using(Host.Loading()) {
            var run = Put<DirectionalRunManager>("Run");
            var go = Put<ActionOnPlayerSpawn>("On spawn");
            go.spawn = new UnityEvent();
            go.spawn.AddListener(run.Forward);
            p = Level(true);
            turn = Put<SwitchForwardDirection>("Turn", 3, 0).gameObject;
        }
        Host.Run(0.5f);
        Assert.True(p.transform.position.x > 2);
        Enter(turn, p);
        Kill(p);
        Host.Run(1f);
        Assert.True(p.transform.position.x < -2);
    }

    /// <summary>
    /// Makes a hidden shell with a Rigidbody2D, named after the prefab, the object pooled by a
    /// pooler on the owner. The owner is returned so callers can add more components to it.
    /// </summary>
    static GameObject Pooled(GameObject owner, string prefab) {
        var shell = Hidden(prefab);
        shell.AddComponent<Rigidbody2D>();
        owner.AddComponent<SimpleObjectPooler>().GameObjectToPool = shell;
        return owner;
    }

    /// <summary>
    /// Finds active bodies by exact name, which is how the pooled shells, bolts and gems are
    /// counted.
    /// </summary>
    static List<Rigidbody2D> Live(string name) =>
        Object.FindObjectsOfType<Rigidbody2D>().Where(r => r.name == name && r.gameObject.activeInHierarchy).ToList();

    [Fact]
    public void J28_ZonesMoveCarryAndSpawnForThePlayer() {
        Fresh();
        Character p;
        GameObject door, zone, platform, chest;
        int spawns = 0;
        using(Host.Loading()) {
            p = Level();
            door = new GameObject("Door");
            var anim = Put<AnimateOnTrigger>("Door zone", 9, 0);
            zone = anim.gameObject;
            anim.objToAnimate = door;
            anim.endPoint = At("Open", 0, 4);
            anim.duration = 1f;
            platform = new GameObject("Platform");
            platform.AddComponent<AttatchToPlatform>()._release = 1f;
            chest = Pooled(new GameObject("Chest"), "Gem");
            var hit = chest.AddComponent<SpawnWhenHit>();
            hit.pool = chest.GetComponent<SimpleObjectPooler>();
            hit.SpawnPoint = At("Mouth", 5, 2);
            hit.evtSpawn = new UnityEvent();
            hit.evtSpawn.AddListener(() => spawns++);
        }
        Host.Step();
        Enter(zone, p);
        Enter(platform, p);
        // Entering the platform makes it the player's parent at once.
        Assert.Same(platform.transform, p.transform.parent);
        var rock = Put<BoxCollider2D>("Rock");
        // A rock hitting the chest spawns nothing, and the player's hit spawns one gem after a
        // step.
        Host.TriggerEnter(chest, rock);
        Enter(chest, p);
        Host.Step();
        Assert.Equal(1, spawns);
        Host.Run(1.1f);
        Near(new Vector3(0, 4), door.transform.localPosition);
        // After 1.1 s the door has reached its end point and the player has been released from the
        // platform.
        Assert.Null(p.transform.parent);

        Enter(chest, p);
        Host.Run(2f);
        // Another hit brings the count to 4 within 2 s, with four live gems, each at the mouth and
        // moving at (0, 5).
        Assert.Equal(4, spawns);
        var gems = Live("Gem");
        Assert.Equal(4, gems.Count);
        Assert.All(gems, g => Assert.Equal(new Vector2(0, 5), g.velocity));
        Assert.All(gems, g => Near(new Vector3(5, 2), g.transform.position));
        // Reset makes the chest spawn again on the next hit, bringing the count to 5.
        chest.GetComponent<SpawnWhenHit>().Reset();
        Enter(chest, p);
        Host.Step();
        Assert.Equal(5, spawns);
    }

    [Fact]
    public void J28_ShootersFireNextPhysicsFrameAndTimedPiecesActOnSchedule() {
        Fresh();
        Grenedeer gren;
        ShootInDirection gun;
        Animator anim;
        BoxCollider2D wall;
        Flappy.FlowToMe magnet;
        GameObject spawner;
        var prefab = new GameObject("Follower");
        prefab.AddComponent<FolowObject>()._toFollow = prefab.transform;
        using(Host.Loading()) {
            gren = Pooled(At("Grenadier", 2, 3), "Shell").AddComponent<Grenedeer>();
            gun = Pooled(At("Gun", -4, 1), "Bolt").AddComponent<ShootInDirection>();
            anim = Put<Animator>("Banner");
            var stager = anim.gameObject.AddComponent<StagerMechanimAnimation>();
            stager._animation = anim;
            stager.animName = "Wave";
            wall = Put<BoxCollider2D>("Wall");
            wall.gameObject.AddComponent<ForceEnableMono.ForceEnableMono>().behavior = wall;
            magnet = Put<Flappy.FlowToMe>("Magnet");
            spawner = new GameObject("Spawner");
            spawner.AddComponent<SpawnOnEnable>().prefab = prefab;
        }
        Host.Step();
        gren.Next();
        gun.Shoot(10);
        gun.Shoot(50);
        // No shell exists right after Next, only after the following step.
        Assert.Empty(Live("Shell"));
        Host.Step();
        var shell = Assert.Single(Live("Shell"));
        Near(new Vector3(2, 3), shell.transform.position);
        // The shell leaves at speed 2, aimed upward within 45 degrees of vertical.
        Assert.Equal(2f, shell.velocity.magnitude, 0.001);
        Assert.True(shell.velocity.y >= Mathf.Abs(shell.velocity.x) - 0.001f);
        var bolt = Assert.Single(Live("Bolt"));
        Near(new Vector3(-4, 1), bolt.transform.position);
        // Of the two Shoot calls only one bolt exists, and its velocity comes from the 50, scaled
        // by the fixed time step and sent left.
        Assert.Equal(new Vector2(-50 * Time.fixedDeltaTime, 0), bolt.velocity);
        Assert.Equal(gun.zUp, bolt.transform.eulerAngles.z, 0.01);

        // The Wave trigger has not fired at 0.9 s and has fired once by 1.1 s. The wall disabled
        // in between is enabled again by then.
        Host.Run(0.9f);
        Assert.Empty(anim.triggers);
        wall.enabled = false;
        Host.Run(0.2f);
        Assert.Equal(new[] { "Wave" }, anim.triggers);
        Assert.True(wall.enabled);

        magnet.DisableFlow();
        // A one-second enable at 0 would end at 1.0 s, but the magnet is still on at 1.2 s and off
        // by 1.7 s. The call at 0.6 s restarted the timer, moving the end to about 1.6 s.
        magnet.EnableFlow(1f);
        Host.Run(0.6f);
        magnet.EnableFlow(1f);
        Host.Run(0.6f);
        Assert.True(magnet.enabled);
        Host.Run(0.5f);
        Assert.False(magnet.enabled);

        // Only the prefab exists before the toggle, and re-enabling the spawner creates one copy
        // that follows the spawner.
        Assert.Single(Object.FindObjectsOfType<FolowObject>());
        spawner.SetActive(false);
        spawner.SetActive(true);
        var copy = Object.FindObjectsOfType<FolowObject>().Single(f => f.gameObject != prefab);
        Assert.Same(spawner.transform, copy.targetPosition);
        spawner.GetComponent<SpawnOnEnable>().DestroySpawned();
        // The copy is gone after one step following DestroySpawned.
        Host.Step();
        Assert.True(copy == null);
    }

    [Fact]
    public void J28_UiPiecesFollowTheClockAndTheEventHub() {
        Fresh();
        Text clock;
        Image icon;
        SendAnimationOverride sender;
        using(Host.Loading()) {
            Put<StrangeEventManager>("Events");
            clock = Put<Text>("Clock");
            clock.gameObject.AddComponent<CurrentTime>().text = clock;
            icon = Put<Image>("Icon");
            icon.gameObject.AddComponent<ListenForAvatarIcon>();
            Put<CloseAndExitManager>("Keeper");
            sender = Put<SendAnimationOverride>("Sender");
            sender.aniOverride = PlayerAnimOverride.overlayHappy;
        }
        var before = System.DateTime.Now.TimeOfDay;
        Host.Step();
        var after = System.DateTime.Now.TimeOfDay;
        // Accepts the time from either side of the step, so a minute changing during the step does
        // not fail the check. Minutes are zero-padded to two digits and hours are not.
        Assert.Contains(clock.text, new[] { before, after }.Select(t => string.Format("{0}:{1:00}", t.Hours, t.Minutes)));

        var face = new Sprite();
        Events.characterUIIcon.OnNext(face);
        Assert.Same(face, icon.sprite);
        var sent = new List<PlayerAnimOverride>();
        Events.animationOverride.Subscribe(sent.Add);
        // One Send publishes its configured override exactly once.
        sender.Send();
        Assert.Equal(new[] { PlayerAnimOverride.overlayHappy }, sent);

        Host.RegisterScene("Next", () => new GameObject("Fresh"));
        // Loading another scene keeps CloseAndExitManager and destroys objects from the old scene,
        // such as the sender.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Next");
        Host.Step();
        Assert.NotNull(Object.FindObjectOfType<CloseAndExitManager>());
        Assert.True(sender == null);
    }
}
