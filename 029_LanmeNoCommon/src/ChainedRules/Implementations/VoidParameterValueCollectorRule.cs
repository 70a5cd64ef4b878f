/*
 * Parameter value collector whose Collect does nothing: it neither reads ParameterValueProvider
 * nor calls NextStep, so collection stops at this link.
 */
using LanmeNo.Common.ChainedRules.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ChainedRules.Implementations {
    public class VoidParameterValueCollectorRule<T, TParamSource, TSource, TParamValue> : IParameterValueCollector<T, TParamSource, TSource, TParamValue> {
        public IValueGeterAndSetter<TParamSource, TSource, TParamValue> ParameterValueProvider { get; set; }
        public IChainedCollector<T> NextStep { get; set; }

        public void Collect(T item) { }
    }
}
