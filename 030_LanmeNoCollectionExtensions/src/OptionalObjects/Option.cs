/*
 * Factories plus the two concrete cases of Option<T>. Each member is implemented once for presence
 * and once for absence. SomeImpl always runs actions and mappings on its content, while NoneImpl
 * ignores them and answers with the fallback or an empty sequence. Both classes are private, so
 * these factories are the only way to create instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CollectionExtensions.OptionalObjects
{
    public static class Option
    {
        /// <summary>
        /// There is no null check, so Some(null) is a present value holding null.
        /// </summary>
        public static Option<T> Some<T>(T value) => new SomeImpl<T>(value);
        public static Option<T> None<T>() => new NoneImpl<T>();

        private class SomeImpl<T> : Option<T>
        {
            public SomeImpl(T content)
            {
                Content = content;
            }

            private T Content { get; }

            public override void Do(Action<T> action) => action(Content);

            public override Option<TNew> Map<TNew>(Func<T, TNew> mapping)
                => new SomeImpl<TNew>(mapping(Content));

            public override T GetValue(Func<T> whenNone) => Content;

            public override T GetValue(T whenNone) => Content;

            public override IEnumerable<T> AsEnumerable() => new[] { Content };

            public override Option<T> Where(Func<T, bool> predicate)
                => predicate(Content) ? new SomeImpl<T>(Content) : new NoneImpl<T>();

            /// <summary>
            /// The as cast turns a None into null, so a Some never equals a None.
            /// </summary>
            public override bool Equals(Option<T> other) => Equals(other as SomeImpl<T>);

            public override bool Equals(T other) => ContentEquals(other);

            private bool Equals(SomeImpl<T> other) => other != null && ContentEquals(other.Content);

            /// <summary>
            /// Two null contents count as equal; otherwise the content's own Equals decides.
            /// </summary>
            private bool ContentEquals(T other)
            {
                if (Content is null && other is null)
                    return true;

                return Content is not null && Content.Equals(other);
            }

            public override int GetHashCode()
            {
                var content = Content;
                // Null content hashes to 0, the same as None, but Equals still tells them apart.
                return content is null ? 0 : content.GetHashCode();
            }
        }

        private class NoneImpl<T> : Option<T>
        {
            public override void Do(Action<T> action)
            {
            }

            public override Option<TNew> Map<TNew>(Func<T, TNew> mapping) => new NoneImpl<TNew>();

            /// <summary>
            /// The fallback factory runs only for None, so a costly default is built only when
            /// needed.
            /// </summary>
            public override T GetValue(Func<T> whenNone) => whenNone();

            public override T GetValue(T whenNone) => whenNone;

            public override IEnumerable<T> AsEnumerable() => Enumerable.Empty<T>();

            public override Option<T> Where(Func<T, bool> predicate) => this;

            public override bool Equals(Option<T> other) => Equals(other as NoneImpl<T>);

            public override bool Equals(T other) => false;

            /// <summary>
            /// Every None equals every other None of the same T, whatever the instance.
            /// </summary>
            private bool Equals(NoneImpl<T> other) => other != null;

            public override int GetHashCode() => 0;
        }
    }
}
