/*
 * Two-case result type: each value is either a Left or a Right, and each subclass applies only the
 * mapping for its own side. MapLeft transforms a Left's value and passes a Right through with only
 * its type parameter changed. MapRight does the same in reverse. Reduce collapses either case to
 * TLeft, returning a Left's value directly or converting a Right's value through the mapping.
 */
using System;

namespace LanmeNo.CollectionExtensions.OptionalObjects
{
    public abstract class Either<TLeft, TRight>
    {
        public abstract Either<TNewLeft, TRight> MapLeft<TNewLeft>(Func<TLeft, TNewLeft> mapping);

        public abstract Either<TLeft, TNewRight> MapRight<TNewRight>(Func<TRight, TNewRight> mapping);

        public abstract TLeft Reduce(Func<TRight, TLeft> mapping);
    }

    public class Left<TLeft, TRight> : Either<TLeft, TRight>
    {
        public Left(TLeft value)
        {
            Value = value;
        }

        private TLeft Value { get; }

        public override Either<TNewLeft, TRight> MapLeft<TNewLeft>(Func<TLeft, TNewLeft> mapping)
            => new Left<TNewLeft, TRight>(mapping(Value));

        /// <summary>
        /// The mapping is never called; a new Left is built only to change the TRight type
        /// parameter.
        /// </summary>
        public override Either<TLeft, TNewRight> MapRight<TNewRight>(Func<TRight, TNewRight> mapping)
            => new Left<TLeft, TNewRight>(Value);

        public override TLeft Reduce(Func<TRight, TLeft> mapping)
            => Value;
    }

    public class Right<TLeft, TRight> : Either<TLeft, TRight>
    {
        public Right(TRight value)
        {
            Value = value;
        }

        private TRight Value { get; }

        public override Either<TNewLeft, TRight> MapLeft<TNewLeft>(Func<TLeft, TNewLeft> mapping)
            => new Right<TNewLeft, TRight>(Value);

        public override Either<TLeft, TNewRight> MapRight<TNewRight>(Func<TRight, TNewRight> mapping)
            => new Right<TLeft, TNewRight>(mapping(Value));

        /// <summary>
        /// Only a Right runs the mapping, which is why Reduce always yields a TLeft.
        /// </summary>
        public override TLeft Reduce(Func<TRight, TLeft> mapping)
            => mapping(Value);
    }
}
