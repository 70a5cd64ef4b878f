/*
 * Checks the chained value providers. ChainValueProvider asks each link in turn and returns the
 * value of the first link whose predicate matches. ChainedProcessor runs its own provider only on
 * a match, always hands the item on, and returns the next provider's value. FuncProvider wraps a
 * lambda so each link can be written inline.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Common.ChainedRules.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using Xunit;

namespace LanmeNo.Tests.Common
{
    public class ChainedRulesTests
    {
        private class FuncProvider : IValueProvider<int, string>
        {
            private readonly Func<int, string> _func;
            public FuncProvider(Func<int, string> func) => _func = func;
            public string Provide(int item) => _func(item);
        }

        [Fact]
        public void Chain_gives_the_value_of_the_first_link_whose_predicate_matches()
        {
            var chain = new ChainValueProvider<int, string>
            {
                Predicate = x => x > 0,
                ValueProvider = new FuncProvider(x => "positive"),
                NextValueProvider = new ChainValueProvider<int, string>
                {
                    Predicate = x => x < 0,
                    ValueProvider = new FuncProvider(x => "negative"),
                    NextValueProvider = new ChainValueProvider<int, string>(),
                },
            };

            Assert.Equal("positive", chain.Provide(5));
            Assert.Equal("negative", chain.Provide(-1));
            // 0 is neither positive nor negative, so it falls through to the empty last link.
            Assert.Null(chain.Provide(0));
        }

        [Fact]
        public void Processor_runs_its_provider_only_on_a_match_and_returns_the_next_value()
        {
            var seen = new List<int>();
            var processor = new ChainedProcessor<int, string>
            {
                Predicate = x => x > 0,
                ValueProvider = new FuncProvider(x => { seen.Add(x); return "ignored"; }),
                NextValueProvider = new FuncProvider(x => "next " + x),
            };

            // The processor's own result, "ignored", is thrown away, and the value from
            // NextValueProvider is returned.
            Assert.Equal("next 2", processor.Provide(2));
            Assert.Equal("next -2", processor.Provide(-2));
            // The provider ran only for 2, because -2 fails the predicate.
            Assert.Equal(new[] { 2 }, seen);
        }
    }
}
