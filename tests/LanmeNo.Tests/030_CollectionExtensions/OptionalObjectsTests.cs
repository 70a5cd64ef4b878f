/*
 * Tests the optional-value helpers through their public calls only. It covers Option with Map,
 * Where, GetValue and equality, and the sequence extensions that produce or flatten options. It
 * also covers Maybe, Either, GetMin/GetMax and IsSingleItem. Each result is pinned for a value, no
 * value, an empty sequence and a sequence of several items.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.CollectionExtensions.OptionalObjects;
using Xunit;

namespace LanmeNo.Tests.CollectionExtensions
{
    public class OptionalObjectsTests
    {
        [Fact]
        public void Option_maps_and_falls_back_by_case()
        {
            // Some(3) maps to Some(6), so the fallback 0 is not used. On None the map is skipped
            // and the fallback delegate supplies -1.
            Assert.Equal(6, Option.Some(3).Map(x => x * 2).GetValue(0));
            Assert.Equal(-1, Option.None<int>().Map(x => x * 2).GetValue(() => -1));
            Assert.Empty(Option.Some(3).Where(x => x > 5).AsEnumerable());
        }

        [Fact]
        public void Option_equality_tells_some_from_none()
        {
            // A Some holding null still counts as a value, so it equals another Some(null) but not
            // None.
            Assert.True(Option.Some<string>(null).Equals(Option.Some<string>(null)));
            Assert.False(Option.Some<string>(null).Equals(Option.None<string>()));
            Assert.True(Option.None<int>().Equals(Option.None<int>()));
            Assert.True(Option.Some(4).Equals((object)Option.Some(4)));
        }

        [Fact]
        public void Sequences_turn_into_options()
        {
            Assert.Equal(Option.Some(5), new[] { 5 }.SingleOrNone());
            Assert.Equal(Option.None<int>(), new int[0].SingleOrNone());
            // An empty sequence gives None, but two items throw instead.
            Assert.Throws<System.InvalidOperationException>(() => new[] { 5, 6 }.SingleOrNone());
            // Flatten drops the None entries and unwraps the rest, keeping their order.
            Assert.Equal(new[] { 1, 3 }, new[] { Option.Some(1), Option.None<int>(), Option.Some(3) }.Flatten());
            Assert.Equal(Option.None<string>(), new Dictionary<int, string>().TryGetValue(1));
        }

        [Fact]
        public void Maybe_turns_null_into_none()
        {
            // Maybe, unlike Option, treats a null value as no value at all.
            Assert.False(Maybe<string>.Some(null).HasValue);
            Assert.Equal("a", Maybe<string>.Some("a").Value);
        }

        [Fact]
        public void Either_applies_only_its_own_side()
        {
            Either<int, string> left = new Left<int, string>(2);
            Either<int, string> right = new Right<int, string>("abc");
            // On the left side, MapLeft doubles 2 to 4 and Reduce passes it through. On the right
            // side MapLeft is skipped, and Reduce turns "abc" into its length, 3.
            Assert.Equal(4, left.MapLeft(x => x * 2).Reduce(s => s.Length));
            Assert.Equal(3, right.MapLeft(x => x * 2).Reduce(s => s.Length));
        }

        [Fact]
        public void GetMin_and_GetMax_pair_item_with_key()
        {
            var words = new[] { "ccc", "a", "bb" };
            Assert.Equal("a", words.GetMin(w => w.Length).Item1);
            Assert.Equal(3, words.GetMax(w => w.Length).Item2);
            // An empty sequence gives null rather than a tuple.
            Assert.Null(new string[0].GetMin(w => w.Length));
        }

        [Fact]
        public void Only_a_sequence_of_one_is_a_single_item()
        {
            Assert.True(new[] { 5 }.IsSingleItem());
            Assert.False(new int[0].IsSingleItem());
            Assert.False(new[] { 5, 6 }.IsSingleItem());
        }
    }
}
