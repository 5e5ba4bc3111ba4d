/*
 * Checks the Rx extension operators for derivatives, integrals, frame timelines and tuple
 * unpacking, either by pushing values into Subjects by hand or by running Engine frames. The
 * constructor resets Engine before each test, and the assembly attribute turns off parallel runs
 * so tests never share the static Engine at the same time. Record subscribes and collects what a
 * stream emits; Push applies an operator to a fresh Subject and feeds it values.
 */
using System.Collections.Generic;
using System.Reactive.Subjects;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilitiesTests
{
    public UtilitiesTests()
    {
        Engine.Reset();
    }

    static List<T> Record<T>(IObservable<T> source)
    {
        var values = new List<T>();
        source.Subscribe(values.Add);
        return values;
    }

    static List<float> Push(Func<Subject<float>, IObservable<float>> operation, params float[] xs)
    {
        var subject = new Subject<float>();
        var values = Record(operation(subject));
        // The subscription is made before any value is pushed, so no value is missed.
        foreach (var x in xs) subject.OnNext(x);
        return values;
    }

    [Fact]
    public void DeriveFormsDivideEachChangeByItsTime()
    {
        var ts = new Subject<float>();
        var derived = Push(xs => xs.Derive(ts), 1, 4, 10);
        ts.OnNext(0);
        ts.OnNext(0.5f);
        ts.OnNext(1.5f);
        // Values arrive before their times; the pairs give (4−1)/0.5 = 6 and (10−4)/1 = 6.
        Assert.Equal(new[] { 6f, 6f }, derived);

        // With a fixed delta of 0.5: 3/0.5 = 6 and 6/0.5 = 12.
        Assert.Equal(new[] { 6f, 12f }, Push(xs => xs.DeriveWithDelta(0.5f), 1, 4, 10));

        var dts = new Subject<float>();
        var withDeltas = Push(xs => xs.DeriveWithDeltas(dts), 1, 4, 10);
        dts.OnNext(9);
        dts.OnNext(0.5f);
        dts.OnNext(2);
        // The first delta, 9, has no earlier value to go with it; then 3/0.5 = 6 and 6/2 = 3.
        Assert.Equal(new[] { 6f, 3f }, withDeltas);

        var perFrame = Record(Observable.EveryUpdate().Select(frame => frame * 2f).DeriveWithUnityDelta());
        Engine.Run(0.1f);
        Assert.Equal(4, perFrame.Count);
        // The input rises by 2 each frame, so every derivative is 2/deltaTime; 0.1 s gives four of
        // them because the first frame has no earlier value.
        Assert.All(perFrame, value => Assert.Equal(2 / Time.deltaTime, value, 3));
    }

    [Fact]
    public void IntegrateFormsSumValueTimesTime()
    {
        var ts = new Subject<float>();
        var integrated = Push(xs => xs.Integrate(ts), 2, 2, 2);
        ts.OnNext(0);
        ts.OnNext(0.5f);
        ts.OnNext(1.5f);
        // 2×0.5 = 1, then 1 + 2×1 = 3.
        Assert.Equal(new[] { 1f, 3f }, integrated);

        // The trapezoid rule: (1+4)/2×0.5 = 1.25, then 1.25 + (4+10)/2×0.5 = 4.75.
        Assert.Equal(new[] { 1.25f, 4.75f }, Push(xs => xs.IntegrateWithDelta(0.5f), 1, 4, 10));

        var dts = new Subject<float>();
        var withDeltas = Push(xs => xs.IntegrateWithDeltas(dts), 1, 4, 10);
        dts.OnNext(9);
        dts.OnNext(0.5f);
        dts.OnNext(2);
        // (1+4)/2×0.5 = 1.25, then 1.25 + (4+10)/2×2 = 15.25; the first delta is unused.
        Assert.Equal(new[] { 1.25f, 15.25f }, withDeltas);

        var perFrame = Record(Observable.EveryUpdate().Select(frame => frame * 50f).IntegrateWithUnityDelta());
        Engine.Run(0.1f);
        // Consecutive inputs differ by 50 and each frame lasts 0.02 s, so each step adds 1 more
        // than the one before: 1.5, 2.5, 3.5, 4.5.
        Assert.Equal(new[] { 1.5f, 4f, 7.5f, 12f }, perFrame.ConvertAll(value => (float) Math.Round(value, 3)));
    }

    [Fact]
    public void TimeFactoryFollowsTheFrames()
    {
        var deltas = Record(TimeFactory.Timeline());
        var timer = Record(TimeFactory.Timer(0.05f));
        var accumulated = Record(TimeFactory.AccumTimeline());
        Engine.Run(0.1f);

        // Five frames in 0.1 s, each lasting 0.02 s.
        Assert.Equal(5, deltas.Count);
        Assert.All(deltas, delta => Assert.Equal(Time.deltaTime, delta));
        // Timer(0.05) emits three times in that span, with first items 0, 0.02 and 0.04.
        Assert.Equal(new[] { 0f, 0.02f, 0.04f }, timer.ConvertAll(t => (float) Math.Round(t.Item1, 3)));
        Assert.Equal(Time.deltaTime, accumulated[4].Item1);
        // The fifth pair holds that frame's delta and the running total of 0.1 s.
        Assert.Equal(0.1f, accumulated[4].Item2, 3);
    }

    [Fact]
    public void SelectTupUnpacksTheItems()
    {
        // SelectTup passes the tuple's items as separate arguments; string + int concatenates.
        Assert.Equal(new[] { "a1" }, Record(Observable.Return(Tuple.Create("a", 1)).SelectTup((a, b) => a + b)));
        Assert.Equal(new[] { "a12" }, Record(Observable.Return(Tuple.Create("a", 1, 2)).SelectTup((a, b, c) => a + b + c)));
        Assert.Equal(new[] { "a123" }, Record(Observable.Return(Tuple.Create("a", 1, 2, 3)).SelectTup((a, b, c, d) => a + b + c + d)));
    }
}
