/*
 * Checks that a lensed int recomputes and publishes its value as lenses are added and removed,
 * that a lens on an array leaves the stored base intact, and that a scale tween restarts from its
 * start scale each time its object is enabled.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Xunit;

public class LensAndTweenTests {
    [Fact]
    public void LensesPushRecomputedValuesInPriorityOrder() {
        var value = new LensedValue<int>(10);
        var seen = new List<int>();
        value.lenseChanged.Subscribe(v => seen.Add(v));

        // Lower priority runs first, so with both lenses the value is (10 + 5) * 2 = 30, not 10 *
        // 2 + 5 = 25.
        var twice = value.AddLens(new Lens<int>(1, v => v * 2));
        var plusFive = value.AddLens(new Lens<int>(0, v => v + 5));
        Assert.Equal(30, value.GetValue());

        plusFive.Remove();
        // A second Remove on the same lens pushes nothing, which the expected sequence below
        // depends on.
        plusFive.Remove();
        Assert.Equal(20, value.GetValue());
        twice.Remove();

        // The 10 comes from subscribing, then 20 after the doubling lens, 30 with both, 20 after
        // removing plusFive and 10 after removing twice.
        Assert.Equal(new[] { 10, 20, 30, 20, 10 }, seen);
    }

    [Fact]
    public void LensesOnACloneableValueLeaveTheBaseValueAsItWas() {
        var value = new LensedValue<int[]>(new[] { 10 });
        value.AddLens(new Lens<int[]>(0, v => { v[0] += 5; return v; }));
        Assert.Equal(15, value.GetValue()[0]);
        // Reading twice still gives 15 rather than 20, so each read applies the lens to a copy and
        // the stored array keeps 10.
        Assert.Equal(15, value.GetValue()[0]);
    }

    [Fact]
    public void ScaleOverTimeGrowsOnEveryEnable() {
        Host.Reset();
        GameObject go;
        using (Host.Loading()) {
            go = new GameObject("grow");
            var s = go.AddComponent<ScaleOverTime.ScaleOverTime>();
            s.startScale = 1f; s.endScale = 3f; s.duration = 1f;
            go.transform.localScale = new Vector3(5f, 5f, 5f);
        }
        // The 5 set during loading is replaced by startScale once loading ends.
        Assert.Equal(1f, go.transform.localScale.x);

        Host.Run(0.5f);
        // Halfway through the one-second tween the scale is near 2, halfway from 1 to 3, and all
        // axes match.
        Assert.InRange(go.transform.localScale.x, 1.9f, 2.1f);
        Assert.Equal(go.transform.localScale.x, go.transform.localScale.z);

        Host.Run(1f);
        Assert.Equal(new Vector3(3f, 3f, 3f), go.transform.localScale);

        go.SetActive(false);
        go.SetActive(true);
        // Re-enabling restarts the tween from 1, and it reaches 3 again after a full duration.
        Assert.Equal(1f, go.transform.localScale.y);
        Host.Run(1.1f);
        Assert.Equal(3f, go.transform.localScale.y);
    }
}
