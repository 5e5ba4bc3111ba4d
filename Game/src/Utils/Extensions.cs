using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Utils.Extensions
{
    public static class Extensions
    {
        public static T Random<T>(this List<T> items)
        {
            return items.Random(items.Count);
        }

        /// <summary>
        /// Picks among the first n items only, so a sorted list gives one of its n best.
        /// </summary>
        public static T Random<T>(this List<T> items, int n)
        {
            return items[RandomUtils.RandomInt(0, Math.Min(n, items.Count) - 1)];
        }

        public static List<T> Shuffle<T>(this List<T> items)
        {
            return items.OrderBy(_ => RandomUtils.RandomInt(0, int.MaxValue - 1)).ToList();
        }

        /// <summary>
        /// Endless walk from start, wrapping past either end: -1 is the last item.
        /// </summary>
        public static IEnumerable<T> Cycle<T>(this List<T> items, int start)
        {
            for (var i = start; ; i++)
            {
                yield return items[(i % items.Count + items.Count) % items.Count];
            }
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }

        public static void ForEach(this int times, Action action)
        {
            for (var i = 0; i < times; i++) action();
        }

        /// <summary>
        /// FIRE_DRAKE gives fireDrake.
        /// </summary>
        public static string ToCamelCase(this string text)
        {
            var words = text.ToLower().Split('_');
            return words[0] + string.Concat(words.Skip(1).Select(word => char.ToUpper(word[0]) + word.Substring(1)));
        }

        public static IObservable<bool> DoOnTrue(this IObservable<bool> source, Action action)
        {
            return source.Do(value => { if (value) action(); });
        }

        public static IObservable<bool> DoOnFalse(this IObservable<bool> source, Action action)
        {
            return source.Do(value => { if (!value) action(); });
        }

        /// <summary>
        /// Acts on each value while the condition is false, whatever the value is.
        /// </summary>
        public static IObservable<bool> DoOnFalse(this IObservable<bool> source, Func<bool> condition, Action<bool> action)
        {
            return source.Do(value => { if (!condition()) action(value); });
        }

        /// <summary>
        /// Emits once the animation has had its seconds to play.
        /// </summary>
        public static IObservable<Unit> SetTriggerAndWait(this Animator animator, string trigger, float seconds)
        {
            return Observable.ReturnUnit()
                .Do(_ => animator.SetTrigger(trigger))
                .Delay(TimeSpan.FromSeconds(seconds));
        }
    }
}
