// Stand-in for UniRx over System.Reactive (not UniRx's code): the operators the game calls, with
// time on the engine's frame clock, so everything runs on one thread as in Unity.
using System.Collections.Generic;
using System.Linq;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public static class Observable
    {
        public static IObservable<Unit> ReturnUnit()
        {
            return Rx.Return(Unit.Default);
        }

        public static IObservable<T> Return<T>(T value)
        {
            return Rx.Return(value);
        }

        public static IObservable<long> EveryUpdate()
        {
            return UnityEngine.Engine.Frames;
        }

        public static IObservable<Unit> NextFrame()
        {
            return Rx.Take(UnityEngine.Engine.Frames, 1).AsUnitObservable();
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return Rx.Interval(period, UnityEngine.Engine.Clock);
        }

        public static IObservable<R> Zip<A, B, R>(IObservable<A> first, IObservable<B> second, Func<A, B, R> selector)
        {
            return Rx.Zip(first, second, selector);
        }

        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] others)
        {
            return Rx.Merge(others.Prepend(first));
        }

        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Rx.Merge(sources);
        }

        public static IObservable<T> Concat<T>(this IObservable<T> first, IObservable<T> second)
        {
            return Rx.Concat(first, second);
        }

        public static IObservable<R> Pairwise<T, R>(this IObservable<T> source, Func<T, T, R> selector)
        {
            return Rx.Create<R>(observer =>
            {
                var previous = default(T);
                var hasPrevious = false;
                return source.Subscribe(current =>
                {
                    if (hasPrevious) observer.OnNext(selector(previous, current));
                    previous = current;
                    hasPrevious = true;
                }, observer.OnError, observer.OnCompleted);
            });
        }

        public static IObservable<T> Scan<T>(this IObservable<T> source, Func<T, T, T> accumulator)
        {
            return Rx.Scan(source, accumulator);
        }

        public static IObservable<A> Scan<T, A>(this IObservable<T> source, A seed, Func<A, T, A> accumulator)
        {
            return Rx.Scan(source, seed, accumulator);
        }

        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value)
        {
            return Rx.StartWith(source, value);
        }

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.TakeWhile(source, predicate);
        }

        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector)
        {
            return Rx.Select(source, selector);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector)
        {
            return Rx.SelectMany(source, selector);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> action)
        {
            return Rx.Do(source, action);
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan delay)
        {
            return Rx.Delay(source, delay, UnityEngine.Engine.Clock);
        }

        public static IObservable<T> Last<T>(this IObservable<T> source)
        {
            return Rx.LastAsync(source);
        }

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.FirstAsync(source, predicate);
        }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
        {
            return Rx.Skip(source, count);
        }

        // Lets a value through, then drops the values that come within the window after it.
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan window)
        {
            return Rx.Defer(() =>
            {
                var open = DateTimeOffset.MinValue;
                return Rx.Where(source, _ =>
                {
                    var now = UnityEngine.Engine.Clock.Now;
                    if (now < open) return false;
                    open = now + window;
                    return true;
                });
            });
        }

        public static IObservable<T> DefaultIfEmpty<T>(this IObservable<T> source, T value = default)
        {
            return Rx.DefaultIfEmpty(source, value);
        }

        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source)
        {
            return Rx.ToObservable(source, System.Reactive.Concurrency.ImmediateScheduler.Instance);
        }

        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source)
        {
            return Rx.Select(source, _ => Unit.Default);
        }

        public static IObservable<Unit> OnClickAsObservable(this UnityEngine.UI.Button button)
        {
            return Rx.FromEvent(handler => button.onClick.AddListener(handler), handler => button.onClick.RemoveListener(handler))
                .AsUnitObservable();
        }
    }
}
