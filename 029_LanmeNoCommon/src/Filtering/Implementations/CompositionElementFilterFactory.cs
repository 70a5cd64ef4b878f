/*
 * Builds the empty composite filter that joins filters by the given boolean operation.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.Common.Filtering.Implementations {
    public class CompositionElementFilterFactory<T> : IFactory<ICompositionFilter<T>, FilterBooleanOperation> {
        public ICompositionFilter<T> Construct(FilterBooleanOperation operation) =>
            operation == FilterBooleanOperation.Or ? new CompositeElementOrFilter<T>() : new CompositeElementAndFilter<T>();
    }
}
