/*
 * Frame-driven time streams built on EveryUpdate: per-frame deltas, a bounded timer and a running
 * clock.
 */
using UniRx;
using System;
using UnityEngine;

namespace Garvotor.Utilities.Rx
{
    public static class TimeFactory
    {
        public static IObservable<float> Timeline()
        {
            return
                Observable
                    .EveryUpdate()
                    .Select(_ => Time.deltaTime);
        }

        public static IObservable<Tuple<float, float>> Timer(float time)
        {
            var elapsed =
                Timeline()
                    .Scan(0.0f, (accum, t) => accum + t);

            // Emits elapsed time starting at 0, paired with the target, and completes at the first
            // frame where elapsed reaches time; a time of zero or less completes with no values.
            return
                elapsed
                    .StartWith(0.0f)
                    .TakeWhile(t => t < time)
                    .Select(t => Tuple.Create(t, time));
        }

        public static IObservable<Tuple<float, float>> AccumTimeline()
        {
            // Item1 is the latest frame delta and Item2 the running total; the zero seed itself is
            // never emitted.
            return
                Timeline()
                    .Scan(Tuple.Create(0.0f, 0.0f), (accum, t) => Tuple.Create(t, accum.Item2 + t));
        }
    }
}
