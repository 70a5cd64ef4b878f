/*
 * The optional value that Option's factories create: either Some, holding a value, or None.
 * Its two cases are the private classes in Option.cs.
 */
using System;
using System.Collections.Generic;

namespace LanmeNo.CollectionExtensions.OptionalObjects
{
    public abstract class Option<T> : IEquatable<Option<T>>, IEquatable<T>
    {
        public abstract void Do(Action<T> action);

        public abstract Option<TNew> Map<TNew>(Func<T, TNew> mapping);

        public abstract T GetValue(Func<T> whenNone);

        public abstract T GetValue(T whenNone);

        public abstract IEnumerable<T> AsEnumerable();

        public abstract Option<T> Where(Func<T, bool> predicate);

        public abstract bool Equals(Option<T> other);

        public abstract bool Equals(T other);

        public override bool Equals(object obj) => obj is Option<T> option && Equals(option);

        public override abstract int GetHashCode();
    }
}
