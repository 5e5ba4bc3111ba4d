/*
 * Extension methods that turn a float stream into its rate of change or its running integral, one
 * output per adjacent pair of samples. Each method pairs neighbours with Pairwise, so nothing is
 * emitted until the second sample arrives. The time step comes from one of four sources: a stream
 * of timestamps, a fixed number, Unity's Time.deltaTime read as each pair forms, or a stream of
 * per-sample deltas. Variants fed by a second stream combine it with Zip, which matches items by
 * index, so both streams must emit once per sample.
 */
using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Utilities.Rx
{
    public static class RxMath
    {
        public static IObservable<float> Derive(
            this IObservable<float> xs,
            IObservable<float> ts)
        {
            var dxs =
                xs
                    .Pairwise((x0, x1) => x1 - x0);

            var dts =
                ts
                    .Pairwise((t0, t1) => t1 - t0);

            // Zip pairs the n-th change in x with the n-th change in t. For example, xs 0,2,6 and
            // ts 0,1,3 give 2/1 and 4/2, so 2 and 2. A zero time step yields infinity or NaN.
            var xdts =
                Observable
                    .Zip(
                        dxs,
                        dts,
                        (dx, dt) => dx / dt
                    );

            return xdts;
        }

        public static IObservable<float> DeriveWithDelta(
            this IObservable<float> xs,
            float dt)
        {
            var dxs =
                xs
                    .Pairwise((x0, x1) => (x1 - x0) / dt);

            return dxs;
        }

        public static IObservable<float> DeriveWithUnityDelta(
            this IObservable<float> xs)
        {
            // Time.deltaTime is read when each pair is formed, so the divisor is the frame time
            // current at that moment.
            var dxs =
                xs
                    .Pairwise((x0, x1) => (x1 - x0) / Time.deltaTime);

            return dxs;
        }

        public static IObservable<float> DeriveWithDeltas(
            this IObservable<float> xs,
            IObservable<float> dts)
        {
            var dxs =
                xs
                    .Pairwise((x0, x1) => x1 - x0);

            // Skip(1) drops the first delta, which comes before the first sample and has no
            // difference to pair with; the second delta then divides the first difference.
            var xdts =
                Observable
                    .Zip(
                        dxs,
                        dts.Skip(1),
                        (dx, dt) => dx / dt
                    );

            return xdts;
        }

        /// <summary>
        /// Each contribution is the mean of two neighbouring x values times the change in t. The
        /// values are summed, with no seed, so the first output equals the first contribution.
        /// </summary>
        public static IObservable<float> Integrate(
            this IObservable<float> xs,
            IObservable<float> ts)
        {
            var meanXs =
                xs
                    .Pairwise((x0, x1) => (x0 + x1) / 2);

            var dts =
                ts
                    .Pairwise((t0, t1) => t1 - t0);

            // Trapezoid areas: for example, xs 1,3 and ts 0,2 give a mean of 2 times a step of 2,
            // so 4.
            var cs =
                Observable
                    .Zip(
                        meanXs,
                        dts,
                        (x, dt) => x * dt
                    );

            var integrals =
                cs
                    .Scan((i, c) => i + c);

            return integrals;
        }

        public static IObservable<float> IntegrateWithDelta(
            this IObservable<float> xs,
            float dt)
        {
            var cs =
                xs
                    .Pairwise((x0, x1) => (x0 + x1) / 2 * dt);

            var integrals =
                cs
                    .Scan((i, c) => i + c);

            return integrals;
        }

        public static IObservable<float> IntegrateWithUnityDelta(
            this IObservable<float> xs)
        {
            var cs =
                xs
                    .Pairwise((x0, x1) => (x0 + x1) / 2 * Time.deltaTime);

            var integrals =
                cs
                    .Scan((i, c) => i + c);

            return integrals;
        }

        public static IObservable<float> IntegrateWithDeltas(
            this IObservable<float> xs,
            IObservable<float> dts)
        {
            var meanXs =
                xs
                    .Pairwise((x0, x1) => (x0 + x1) / 2);

            // As in DeriveWithDeltas, the first delta is skipped so that each delta lines up with
            // the gap ending at its sample.
            var cs =
                Observable
                    .Zip(
                        meanXs,
                        dts.Skip(1),
                        (x, dt) => x * dt
                    );

            var integrals =
                cs
                    .Scan((i, c) => i + c);

            return integrals;
        }
    }
}
