/*
 * Covers small gameplay behaviours under simulated time: delayed and enable-driven UnityEvents,
 * staggered activation, a stunning barrel and random showing. It also covers gravity and velocity
 * changes, a hiding area, distance-based scaling, MathHelper results and vector extensions. Tests
 * drive frames with Step or Run and contacts with TriggerEnter or TriggerExit on the static Host.
 * The assembly attribute therefore turns off xUnit's parallel runs for every test class here.
 */
using System;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using zendator;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UnityBehaviourTests {
    static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Compares with a 1e-4 distance tolerance and puts both vectors in the failure message, since
    /// float arithmetic need not land exactly.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) => Assert.True(Vector3.Distance(a, b) < 1e-4f, a + " vs " + b);

    /// <summary>
    /// Each invocation raises a counter captured by the listener closure and reports the new total,
    /// so the first call reports 1.
    /// </summary>
    static UnityEvent Counter(Action<int> set) {
        var e = new UnityEvent();
        int n = 0;
        e.AddListener(() => set(++n));
        return e;
    }

    [Fact]
    public void ActionAfterDelayFiresOncePerTrigger() {
        Host.Reset();
        int fired = 0;
        ActionAfterDelay a;
        using (Host.Loading()) {
            a = Make<ActionAfterDelay>("delay");
            a.delay = 0.5f;
            a.evt = Counter(n => fired = n);
        }
        // Two triggers within the delay are both kept. Nothing has fired by 0.4 s, and both have
        // fired by 0.6 s, for a count of 2.
        a.Trigger();
        a.Trigger();
        Host.Run(0.4f);
        Assert.Equal(0, fired);
        Host.Run(0.2f);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void ActionOnEnableStateFollowsActivation() {
        Host.Reset();
        int on = 0, off = 0;
        GameObject parent;
        ActionOnEnableState s;
        using (Host.Loading()) {
            parent = new GameObject("parent");
            s = Make<ActionOnEnableState>("child");
            s.transform.SetParent(parent.transform);
            s.evtEnabled = Counter(n => on = n);
            s.evtDisabled = Counter(n => off = n);
        }
        // Enabling during load counts once. Deactivating the parent fires the disabled event.
        // Reactivating the parent while the child itself is inactive fires nothing, and only
        // reactivating the child fires enabled a second time.
        Assert.Equal((1, 0), (on, off));
        parent.SetActive(false);
        Assert.Equal((1, 1), (on, off));
        s.gameObject.SetActive(false);
        parent.SetActive(true);
        Assert.Equal((1, 1), (on, off));
        s.gameObject.SetActive(true);
        Assert.Equal((2, 1), (on, off));
    }

    [Fact]
    public void StaggeredActivationShowsOneEveryIntervalAndPausesWhenDisabled() {
        Host.Reset();
        var objs = new List<GameObject>();
        StaggeredActivation st;
        using (Host.Loading()) {
            for (int i = 0; i < 3; i++) objs.Add(new GameObject("o" + i));
            st = Make<StaggeredActivation>("stagger");
            st.ObjList = objs;
        }
        // Every object is hidden after the first Step, and after 2 s only the first is shown.
        // While the component's object is inactive for 5 s the second stays hidden, and 4 s after
        // reactivation all three are shown.
        Host.Step();
        Assert.All(objs, o => Assert.False(o.activeSelf));
        Host.Run(2f);
        Assert.Equal(new[] { true, false, false }, objs.ConvertAll(o => o.activeSelf));
        st.gameObject.SetActive(false);
        Host.Run(5f);
        Assert.False(objs[1].activeSelf);
        st.gameObject.SetActive(true);
        Host.Run(4f);
        Assert.All(objs, o => Assert.True(o.activeSelf));
    }

    [Fact]
    public void BarrelStunsControllerForASecondAndLeavesColdEffect() {
        Host.Reset();
        Barrel barrel;
        CorgiController ctrl;
        BoxCollider2D plain;
        GameObject cold;
        using (Host.Loading()) {
            cold = new GameObject("Cold");
            cold.SetActive(false);
            barrel = Make<Barrel>("barrel");
            barrel.transform.position = new Vector3(3, 4, 0);
            barrel.Cold = cold;
            ctrl = Make<CorgiController>("player");
            ctrl.gameObject.AddComponent<BoxCollider2D>();
            plain = Make<BoxCollider2D>("rock");
        }
        // A collider with no CorgiController leaves the player's controller on. The player's own
        // collider disables it, and about 1 s later it is enabled again with no DisableComponent
        // left behind.
        Host.Step();
        Host.TriggerEnter(barrel.gameObject, plain);
        Assert.True(ctrl.enabled);
        Host.TriggerEnter(barrel.gameObject, ctrl.GetComponent<BoxCollider2D>());
        Assert.False(ctrl.enabled);
        Host.Run(1.02f);
        Assert.True(ctrl.enabled);
        Assert.Null(ctrl.GetComponent<DisableComponent>());

        // Deactivating the barrel spawns a copy of Cold at the barrel's position (3, 4, 0). The
        // copy is destroyed about 1 s later, while the inactive source object remains.
        barrel.gameObject.SetActive(false);
        var copy = GameObject.Find("Cold(Clone)");
        Assert.Equal(new Vector3(3, 4, 0), copy.transform.position);
        Host.Run(1.02f);
        // Uses == because a destroyed Unity object equals null only through Unity's overloaded
        // operator, which Assert.Null's reference check would not see.
        Assert.True(copy == null);
        Assert.False(cold == null);
    }

    [Fact]
    public void ShowRandomlyOnEnableShowsAboutFortyPercent() {
        Host.Reset();
        GameObject target;
        ShowRandomlyOnEnable.ShowRandomlyOnEnable s;
        using (Host.Loading()) {
            target = new GameObject("target");
            s = Make<ShowRandomlyOnEnable.ShowRandomlyOnEnable>("random");
            s.objectToShow = target;
        }
        int shown = 0;
        // 500 disable and enable cycles at a 40 percent chance give an expected count of 200; the
        // 140 to 260 range allows for random spread.
        for (int i = 0; i < 500; i++) {
            s.enabled = false;
            s.enabled = true;
            if (target.activeSelf) shown++;
        }
        Assert.InRange(shown, 140, 260);
    }

    [Fact]
    public void GravityScaleIsShiftedThenRestored() {
        Host.Reset();
        Rigidbody2D rb;
        using (Host.Loading()) {
            rb = Make<Rigidbody2D>("body");
            rb.gravityScale = 3f;
            var c = rb.gameObject.AddComponent<RigidbodyGravityScaleChange>();
            c.tempGravityScale = 0.25f;
            c.timeToKeepShifted = 1f;
        }
        // The scale is 0.25 after the first Step and still 0.25 at 0.9 s. It is back to the
        // original 3 by 1.1 s, so the previous value is kept and restored.
        Host.Step();
        Assert.Equal(0.25f, rb.gravityScale);
        Host.Run(0.9f);
        Assert.Equal(0.25f, rb.gravityScale);
        Host.Run(0.2f);
        Assert.Equal(3f, rb.gravityScale);
    }

    [Fact]
    public void ReverseVelocityZeroesOnceAfterDelay() {
        Host.Reset();
        Rigidbody2D rb;
        ReverseVelocity rv;
        using (Host.Loading()) {
            rb = Make<Rigidbody2D>("body");
            rb.velocity = new Vector2(3, 4);
            rv = rb.gameObject.AddComponent<ReverseVelocity>();
        }
        // Reverse zeroes the velocity between 0.1 s and 0.3 s after the call, and only once: a
        // velocity set afterwards is unchanged 1 s later.
        Host.Step();
        rv.Reverse();
        Host.Run(0.1f);
        Assert.Equal(new Vector2(3, 4), rb.velocity);
        Host.Run(0.2f);
        Assert.Equal(Vector2.zero, rb.velocity);
        rb.velocity = new Vector2(1, 1);
        Host.Run(1f);
        Assert.Equal(new Vector2(1, 1), rb.velocity);
    }

    [Fact]
    public void HideInAreaHidesAfterEnteringAndShowsOnExit() {
        Host.Reset();
        HideInArea area;
        BoxCollider2D player, rock;
        GameObject sprite;
        using (Host.Loading()) {
            area = Make<HideInArea>("area");
            sprite = new GameObject("sprite");
            player = Make<BoxCollider2D>("player");
            player.gameObject.AddComponent<HideAnimation>().target = sprite;
            rock = Make<BoxCollider2D>("rock");
        }
        // The rock has no HideAnimation and changes nothing. The player's entry hides the sprite
        // only after a delay: it is still shown at once, hidden by 0.12 s, and shown again on
        // exit.
        Host.TriggerEnter(area.gameObject, rock);
        Host.TriggerEnter(area.gameObject, player);
        Assert.True(sprite.activeSelf);
        Host.Run(0.12f);
        Assert.False(sprite.activeSelf);
        Host.TriggerExit(area.gameObject, player);
        Assert.True(sprite.activeSelf);
        // Leaving within 0.1 s drops the pending hide.
        Host.TriggerEnter(area.gameObject, player);
        Host.TriggerExit(area.gameObject, player);
        Host.Run(0.12f);
        Assert.True(sprite.activeSelf);
    }

    [Fact]
    public void ScaleGrowsWithDistanceFromEnablePoint() {
        Host.Reset();
        ScaleOnDistanceTravled s;
        using (Host.Loading()) {
            s = Make<ScaleOnDistanceTravled>("shot");
            s.transform.position = new Vector3(2, 0, 0);
            s._maxScale = new Vector2(3, 3);
        }
        // _startPos is recorded as (2, 0) when the component is enabled during load. With
        // _maxScale (3, 3), a distance of 0.5 gives scale 1 and 4 gives 2. A distance of 18 is
        // capped at 3, and the scale's z is 0 each time.
        Assert.Equal(new Vector2(2, 0), s._startPos);
        s.transform.position = new Vector3(2.5f, 0, 0);
        Host.Step();
        Assert.Equal(new Vector3(1, 1, 0), s.transform.localScale);
        s.transform.position = new Vector3(6, 0, 0);
        Host.Step();
        Assert.Equal(new Vector3(2, 2, 0), s.transform.localScale);
        s.transform.position = new Vector3(20, 0, 0);
        Host.Step();
        Assert.Equal(new Vector3(3, 3, 0), s.transform.localScale);
    }

    [Fact]
    public void MathHelperStepsAndPicks() {
        Host.Reset();
        // With a 0.02 s frame, CapLerp from 0 toward 10 at rate 2 gives 0.4. From 9.9 it gives
        // exactly 10, so near the target the result stops at the target.
        Host.Step(0.02f);
        Near(new Vector3(0.4f, 0, 0), MathHelper.CapLerp(Vector3.zero, new Vector3(10, 0, 0), 2));
        Near(new Vector3(10, 0, 0), MathHelper.CapLerp(new Vector3(9.9f, 0, 0), new Vector3(10, 0, 0), 2));
        // Distance2D ignores z: (0, 0) to (3, 4) is 5 despite z values of 7 and -2.
        // CircularNextInt returns 5 for 4 and wraps 5 to 0 with bounds 0 and 5, so the upper bound
        // is inclusive.
        Assert.Equal(5f, MathHelper.Distance2D(new Vector3(0, 0, 7), new Vector3(3, 4, -2)));
        Assert.Equal(5, MathHelper.CircularNextInt(4, 0, 5));
        Assert.Equal(0, MathHelper.CircularNextInt(5, 0, 5));
        // Over 20 draws, excluding 1 from 0 to 3 yields only 0 or 2. The empty range 2 to 2 throws
        // ArgumentException or a subclass, since ThrowsAny accepts derived types.
        for (int i = 0; i < 20; i++) Assert.Contains(MathHelper.RandomRangeExcept(0, 3, 1), new[] { 0, 2 });
        Assert.ThrowsAny<ArgumentException>(() => MathHelper.RandomRangeExcept(2, 2, 0));
        // Asking for 4 unique values from 0 to 2 gives null. The B variant's 3 picks from 0 to 3
        // are distinct and within 0 to 3 inclusive.
        Assert.Null(MathHelper.GenerateNumberOfUniqueIntsInRange(4, 0, 2));
        var picks = MathHelper.GenerateNumberOfUniqueIntsInRangeB(3, 0, 3);
        Assert.Equal(3, new HashSet<int>(picks).Count);
        Assert.All(picks, p => Assert.InRange(p, 0, 3));
    }

    [Fact]
    public void VectorExtentionReplacesOneComponent() {
        // Each Up method changes one component, and the last assertion checks that v itself was
        // left unmodified.
        var v = new Vector3(1, 2, 3);
        Assert.Equal(new Vector3(9, 2, 3), v.UpX(9));
        Assert.Equal(new Vector3(1, 9, 3), v.UpY(9));
        Assert.Equal(new Vector3(1, 2, 9), v.UpZ(9));
        Assert.Equal(new Vector3(1, 2, 3), v);
    }
}
