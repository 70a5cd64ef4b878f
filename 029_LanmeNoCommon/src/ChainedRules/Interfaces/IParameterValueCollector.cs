/*
 * Chained collector that also carries the getter-setter used to reach a parameter value.
 */
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.Common.ChainedRules.Interfaces {
    public interface IParameterValueCollector<T, TParamSource, TSource, TParamValue> : IChainedCollector<T> {
        IValueGeterAndSetter<TParamSource, TSource, TParamValue> ParameterValueProvider { get; set; }
    }
}
