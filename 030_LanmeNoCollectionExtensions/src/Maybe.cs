/*
 * Optional value stored in a list of zero or one element, so presence is just the count and
 * enumeration yields the value at most once. The constructor is private, so instances come only
 * from Some and None. Some turns a null argument into None.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LanmeNo.CollectionExtensions
{
    /// <summary>
    ///     Represents a value that may or may not exist.
    /// </summary>
    /// <typeparam name="T">The value type</typeparam>
    public class Maybe<T> : IEnumerable<T>
    {
        /// <summary>
        /// Either an empty array or a one-element array, set once by the factories.
        /// </summary>
        private IList<T> _item;

        private Maybe(IList<T> item)
        {
            _item = item;
        }

        /// <summary>
        ///     Gets maybe value.
        /// </summary>
        public T Value
        {
            get
            {
                // When there is one element it ends up in result; for None the loop never runs and
                // the default of T is returned.
                var result = default(T);
                _item.ForEachExt(v => result = v);
                return result;
            }
        }

        /// <summary>
        ///     Checks whether value is present.
        /// </summary>
        public bool HasValue => _item.Count > 0;


        /// <summary>
        /// Runs the action once when a value is present and not at all otherwise.
        /// </summary>
        public void Do(Action<T> action)
        {
            _item.ForEachExt(action);
        }

        /// <summary>
        ///     Executes the provided action if there is no value present.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        public void WhenNoneDo(Action action)
        {
            if (_item.Count == 0)
                action();
        }


        public IEnumerator<T> GetEnumerator()
        {
            return _item.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _item.GetEnumerator();
        }

        /// <summary>
        ///     Instantiate a Maybe instance with existing value.
        /// </summary>
        /// <param name="value">Available value.</param>
        /// <returns>New instance in a state with value.</returns>
        public static Maybe<T> Some(T value)
        {
            // For a reference type, Some(null) returns an instance whose HasValue is false; for a
            // non-nullable value type the test is always true.
            return value != null ? new Maybe<T>(new[] { value }) : None();
        }

        /// <summary>
        ///     Instantiate a Maybe instance without value.
        /// </summary>
        /// <returns>New instance in a state without value.</returns>
        public static Maybe<T> None()
        {
            return new Maybe<T>(new T[0]);
        }
    }
}
