/*
 * Converts between IEnumerable and Option. Flatten drops None entries and unwraps Some values.
 * SingleOrNone and FirstOrNone read at most two elements or one element and wrap the outcome in an
 * Option.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CollectionExtensions.OptionalObjects
{
    public static class OptionExtensions
    {
        public static IEnumerable<T> Flatten<T>(this IEnumerable<Option<T>> sequence)
            => sequence.SelectMany(x => x.AsEnumerable());

        public static IEnumerable<TResult> Flatten<T, TResult>(this IEnumerable<T> sequence,
            Func<T, Option<TResult>> map)
            => sequence.Select(map).Flatten();

        public static Option<T> SingleOrNone<T>(this IEnumerable<T> sequence)
        {
            // Take(2) reads just enough to detect a second element, so even an endless sequence
            // returns or throws. [5] gives Some(5), [5, 6] throws, and [] gives None.
            using (var enumerator = sequence.Take(2).ToList().GetEnumerator())
            {
                if (!enumerator.MoveNext())
                    return Option.None<T>();

                var item = enumerator.Current;
                if (enumerator.MoveNext())
                    throw new InvalidOperationException("Sequence contains more than one element.");

                return Option.Some(item);
            }
        }

        public static Option<T> FirstOrNone<T>(this IEnumerable<T> sequence)
        {
            // A null or default first element still comes back as Some, so None always means the
            // sequence was empty.
            using (var enumerator = sequence.Take(1).ToList().GetEnumerator())
            {
                return enumerator.MoveNext()
                    ? Option.Some(enumerator.Current)
                    : Option.None<T>();
            }
        }

        public static Option<T> FirstOrNone<T>(this IEnumerable<T> sequence, Func<T, bool> predicate)
        {
            return sequence.Where(predicate).FirstOrNone();
        }
    }
}
