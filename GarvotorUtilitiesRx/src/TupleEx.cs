/*
 * Overloads of Select for streams of 2-, 3- and 4-item Tuples that pass each item as a separate
 * selector argument, so callers can write (a, b) => ... instead of reading t.Item1 and t.Item2.
 */
using System;
using UniRx;

namespace Garvotor.Utilities.Rx
{
    public static class TupleEx
    {
        public static IObservable<C> SelectTup<A, B, C>(this IObservable<Tuple<A, B>> observable, Func<A, B, C> selector)
        {
            return observable.Select(t => selector(t.Item1, t.Item2));
        }

        public static IObservable<D> SelectTup<A, B, C, D>(this IObservable<Tuple<A, B, C>> observable, Func<A, B, C, D> selector)
        {
            return observable.Select(t => selector(t.Item1, t.Item2, t.Item3));
        }

        public static IObservable<E> SelectTup<A, B, C, D, E>(this IObservable<Tuple<A, B, C, D>> observable, Func<A, B, C, D, E> selector)
        {
            return observable.Select(t => selector(t.Item1, t.Item2, t.Item3, t.Item4));
        }
    }
}
