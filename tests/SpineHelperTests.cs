/*
 * Drives Spine helper components against a stub skeleton whose clip lengths come from Skel, then
 * reads back what is current on each track. Each test resets the host and builds objects inside
 * Host.Loading. It then advances simulated time with Step or Run and checks the tracks at chosen
 * moments. The timings are therefore the contract, and a null track means nothing is playing
 * there.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using MoreMountains.CorgiEngine;
using Spine.Unity;
using UnityEngine;
using Xunit;
using zendator;
using zendator.anim;

public class SpineHelperTests {
    /// <summary>
    /// Each (name, length) pair goes into the asset's length table, so a test controls when a clip
    /// ends; passing no pairs leaves the table empty.
    /// </summary>
    static SkeletonAnimation Skel(GameObject go, params (string, float)[] lengths) {
        var s = go.AddComponent<SkeletonAnimation>();
        s.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        foreach (var (n, l) in lengths) s.skeletonDataAsset.animationLengths[n] = l;
        return s;
    }

    /// <summary>
    /// Returns null when the track has no entry, which several tests use to check that a track was
    /// cleared.
    /// </summary>
    static string Current(SkeletonAnimation s, int track) {
        var e = s.state.GetCurrent(track);
        return e == null ? null : e.Animation.Name;
    }

    static KeyedSpineAnimation Keyed(GameObject go, SkeletonAnimation s) {
        var k = go.AddComponent<KeyedSpineAnimation>();
        k._ani = s; k.anim = "jump"; k.idle = "idle";
        return k;
    }

    [Fact]
    public void KeyedAnimationPlaysOnceThenLoopsIdle() {
        Host.Reset();
        SkeletonAnimation s; KeyedSpineAnimation k;
        using (Host.Loading()) {
            var go = new GameObject("hero");
            s = Skel(go, ("jump", 0.5f));
            k = Keyed(go, s);
        }
        // jump lasts 0.5 s, so by 0.6 s the keyed clip has given way to idle, and idle is still
        // current 5 s later.
        k.DoAction();
        Assert.Equal("jump", Current(s, 0));
        Host.Run(0.6f);
        Assert.Equal("idle", Current(s, 0));
        Host.Run(5f);
        Assert.Equal("idle", Current(s, 0));
    }

    [Fact]
    public void DualSpineAnimKeysBothSkeletonsEveryDelay() {
        Host.Reset();
        SkeletonAnimation a, b;
        using (Host.Loading()) {
            var goA = new GameObject("a"); a = Skel(goA, ("jump", 0.5f));
            var goB = new GameObject("b"); b = Skel(goB, ("jump", 0.5f));
            var dual = new GameObject("dual").AddComponent<DualSpineAnim>();
            dual._aniA = Keyed(goA, a); dual._aniB = Keyed(goB, b); dual._delayBetweenAction = 1f;
        }
        // With _delayBetweenAction at 1 s, nothing has played at 0.9 s. By 1.2 s both skeletons
        // start jump. b is back on idle at 1.8 s, and at 2.2 s a has been keyed again.
        Host.Run(0.9f);
        Assert.Null(Current(a, 0));
        Host.Run(0.3f);
        Assert.Equal("jump", Current(a, 0));
        Assert.Equal("jump", Current(b, 0));
        Host.Run(0.6f);
        Assert.Equal("idle", Current(b, 0));
        Host.Run(0.4f);
        Assert.Equal("jump", Current(a, 0));
    }

    [Fact]
    public void PlayAnimListQueuesInOrder() {
        Host.Reset();
        SkeletonAnimation s; PlayAnimListOnCall list;
        using (Host.Loading()) {
            var go = new GameObject("npc");
            s = Skel(go, ("a", 0.3f), ("b", 0.3f), ("c", 0.3f));
            list = go.AddComponent<PlayAnimListOnCall>();
            list.animList = new List<string> { "a", "b", "c" }; list._track = 2;
        }
        // Each clip is 0.3 s on track 2. a is current at once, b after 0.4 s and c 0.3 s later.
        // The track is empty after c, so the list plays once and does not loop.
        Host.Step();
        list.Play();
        Assert.Equal("a", Current(s, 2));
        Host.Run(0.4f);
        Assert.Equal("b", Current(s, 2));
        Host.Run(0.3f);
        Assert.Equal("c", Current(s, 2));
        Host.Run(0.3f);
        Assert.Null(Current(s, 2));
    }

    static SpineAnimData Data(GameObject go, string name, int track, bool loop) {
        var d = go.AddComponent<SpineAnimData>();
        d.animName = name; d.trackNum = track; d.loop = loop;
        return d;
    }

    [Fact]
    public void PlayEveryXSeccondsReplays() {
        Host.Reset();
        SkeletonAnimation s;
        using (Host.Loading()) {
            var go = new GameObject("eye");
            s = Skel(go, ("blink", 0.5f));
            var p = go.AddComponent<PlayEveryXSecconds>();
            p._animation = s; p.data = Data(go, "blink", 1, false); p.timeBetweenPlays = 2f;
        }
        // With timeBetweenPlays at 2 s, blink starts within the first 0.1 s and is gone by 0.7 s,
        // its length being 0.5 s. It is playing again at 2.2 s.
        Host.Run(0.1f);
        Assert.Equal("blink", Current(s, 1));
        Host.Run(0.6f);
        Assert.Null(Current(s, 1));
        Host.Run(1.5f);
        Assert.Equal("blink", Current(s, 1));
    }

    [Fact]
    public void SpineAnimDataFollowsAndClears() {
        Host.Reset();
        SkeletonAnimation s; SpineAnimData run, wave;
        using (Host.Loading()) {
            var go = new GameObject("hero");
            s = Skel(go, ("run", 0.5f));
            run = Data(go, "run", 0, false);
            run.followedBy = Data(go, "idle", 0, true);
            wave = Data(go, "wave", 1, true);
            wave.clearTrack = true; wave.clearTime = 1f;
        }
        // run is followed by looping idle on track 0, while wave loops on track 1 until its
        // clearTime of 1 s. run is still current at 0.55 s and idle at 0.65 s. wave is still there
        // at 0.65 s and gone at 1.15 s, and Stop then empties track 0.
        run.Play(s);
        wave.Play(s);
        Host.Run(0.55f);
        Assert.Equal("run", Current(s, 0));
        Host.Run(0.1f);
        Assert.Equal("idle", Current(s, 0));
        Assert.Equal("wave", Current(s, 1));
        Host.Run(0.5f);
        Assert.Null(Current(s, 1));
        run.Stop(s);
        Assert.Null(Current(s, 0));
    }

    [Fact]
    public void HandHazardHitboxFollowsSpineEvents() {
        Host.Reset();
        SkeletonAnimation s; BoxCollider2D box;
        using (Host.Loading()) {
            var go = new GameObject("hand");
            s = Skel(go, ("attack", 0.8f), ("idle", 0.5f));
            box = new GameObject("hit").AddComponent<BoxCollider2D>();
            box.enabled = false;
            var h = go.AddComponent<HandHazard>();
            h.attackAnim = "attack"; h.idleAnim = "idle"; h.hitbox = box;
        }
        // The attack clip on track 1 has started by 1.1 s. The Attack and AttackDone events, fired
        // here by hand, switch the hitbox on and off. Attack, 0.8 s long, gives way to idle within
        // 0.9 s, and is current again 1.5 s after that.
        Host.Run(1.1f);
        Assert.Equal("attack", Current(s, 1));
        s.state.FireEvent("Attack", 1);
        Assert.True(box.enabled);
        s.state.FireEvent("AttackDone", 1);
        Assert.False(box.enabled);
        Host.Run(0.9f);
        Assert.Equal("idle", Current(s, 1));
        Host.Run(1.5f);
        Assert.Equal("attack", Current(s, 1));
    }

    [Fact]
    public void PlayAnimOnCallQueuesFollowAndPlaysNow() {
        Host.Reset();
        SkeletonAnimation s; PlayAnimOnCall p;
        using (Host.Loading()) {
            var go = new GameObject("door");
            s = Skel(go, ("open", 0.5f));
            p = go.AddComponent<PlayAnimOnCall>();
            p._anim = "open"; p._track = 1; p._animToFollow = "opened"; p._loopToFollow = true;
        }
        // Play before the first Step leaves track 1 empty, so a caller must wait one frame. After
        // that, open plays and is followed by the looping opened clip. PlayNow swaps to shut at
        // once, and within 1.1 s the track is empty.
        p.Play();
        Assert.Null(Current(s, 1));
        Host.Step();
        p.Play();
        Assert.Equal("open", Current(s, 1));
        Host.Run(0.6f);
        Assert.Equal("opened", Current(s, 1));
        p.PlayNow("shut");
        Assert.Equal("shut", Current(s, 1));
        Host.Run(1.1f);
        Assert.Null(Current(s, 1));
    }

    [Fact]
    public void AnimOnMoveWalksWhenMovingAndFacesDirection() {
        Host.Reset();
        SkeletonAnimation s; CorgiController c; GameObject go;
        using (Host.Loading()) {
            go = new GameObject("enemy");
            s = Skel(go);
            c = go.AddComponent<CorgiController>(); c.State.IsGrounded = true;
            go.AddComponent<Health>();
            go.AddComponent<BehaviorTree>().SetVariableValue("Direction", new Vector2(-1, 0));
            var m = go.AddComponent<AnimOnMove>();
            m.walk = Data(go, "walk", 0, true); m.idle = Data(go, "idle", 0, true); m.anim = s;
        }
        // The BehaviorTree Direction of (-1, 0) turns the x scale to -1 on the first Step. A
        // horizontal force of 2 switches the clip to walk, and a force of 0 switches it back to
        // idle.
        Host.Step();
        Assert.Equal("idle", Current(s, 0));
        Assert.Equal(-1f, go.transform.localScale.x);
        c.SetHorizontalForce(2f);
        Host.Step();
        Assert.Equal("walk", Current(s, 0));
        c.SetHorizontalForce(0f);
        Host.Step();
        Assert.Equal("idle", Current(s, 0));
    }

    [Fact]
    public void MuteBgmMutesWhileEnabled() {
        Host.Reset();
        GameObject go;
        using (Host.Loading()) {
            go = new GameObject("bgm");
            go.AddComponent<MuteBGM.MuteBGM>();
        }
        // Muted is already true right after loading and becomes false when the object is
        // deactivated; StopPlayingBGM is checked separately through MusicStopped.
        Assert.True(SoundManager.Muted);
        go.SetActive(false);
        Assert.False(SoundManager.Muted);
        go.GetComponent<MuteBGM.MuteBGM>().StopPlayingBGM();
        Assert.True(SoundManager.MusicStopped);
    }
}
