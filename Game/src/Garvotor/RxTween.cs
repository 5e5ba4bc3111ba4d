using System;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Garvotor.Utilities
{
    /// <summary>
    /// Eased values from one end to the other, one a frame, always ending exactly on the last.
    /// </summary>
    public static class RxTween
    {
        public static IObservable<float> Make(float from, float to, float seconds, Func<float, float> easing)
        {
            return TimeFactory.Timer(seconds)
                .SelectTup((elapsed, time) => from + (to - from) * easing(elapsed / time))
                .Concat(Observable.Return(to));
        }

        public static IObservable<Vector3> Make(Vector3 from, Vector3 to, float seconds, Func<float, float> easing)
        {
            return Make(0, 1, seconds, easing)
                .Select(progress => from + (to - from) * progress);
        }
    }
}
