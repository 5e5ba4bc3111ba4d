// Stand-in for the Functional.Maybe library (not its code): an optional value and the
// conversions, queries and side effects the game calls.
using System.Collections.Generic;

namespace Functional.Maybe
{
    public readonly struct Maybe<T>
    {
        public static readonly Maybe<T> Nothing = new Maybe<T>();

        public T Value { get; }
        public bool HasValue { get; }

        internal Maybe(T value)
        {
            Value = value;
            HasValue = true;
        }
    }

    public static class MaybeConvertions
    {
        public static Maybe<T> ToMaybe<T>(this T value)
        {
            return value == null ? Maybe<T>.Nothing : new Maybe<T>(value);
        }
    }

    public static class MaybeLinq
    {
        public static Maybe<R> Select<T, R>(this Maybe<T> maybe, Func<T, R> selector)
        {
            return maybe.HasValue ? selector(maybe.Value).ToMaybe() : Maybe<R>.Nothing;
        }

        public static R SelectOrElse<T, R>(this Maybe<T> maybe, Func<T, R> selector, Func<R> orElse)
        {
            return maybe.HasValue ? selector(maybe.Value) : orElse();
        }

        public static Maybe<T> FirstMaybe<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            foreach (var item in items)
            {
                if (predicate(item)) return item.ToMaybe();
            }
            return Maybe<T>.Nothing;
        }
    }

    public static class MaybeReturns
    {
        public static T OrElse<T>(this Maybe<T> maybe, T orElse)
        {
            return maybe.HasValue ? maybe.Value : orElse;
        }
    }

    public static class MaybeSideEffects
    {
        public static Maybe<T> Do<T>(this Maybe<T> maybe, Action<T> action)
        {
            if (maybe.HasValue) action(maybe.Value);
            return maybe;
        }

        public static Maybe<T> DoWhenAbsent<T>(this Maybe<T> maybe, Action action)
        {
            if (!maybe.HasValue) action();
            return maybe;
        }
    }
}
