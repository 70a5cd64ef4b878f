/*
 * A filter of element types together with a test of its own that the elements must pass (such as
 * "used as a plate"), named by the postfix in its uid, so that it is cached apart from the plain
 * filter of the same rules.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.CommonControls.Filtering.Implementations.Persistance
{
    public class TypesFilterWithAdditionalFilter : TypesFilter
    {
        public TypesFilterWithAdditionalFilter(TypesFilter typesFilter, Predicate<Element> additionalFilter, string uidPostfix)
        {
            if (typesFilter?.Filters != null)
                Filters = typesFilter.Filters;
            AdditionalFilter = additionalFilter;
            UidPostfix = uidPostfix;
        }

        public Predicate<Element> AdditionalFilter { get; }

        public string UidPostfix { get; }

        public override string GetUid() => base.GetUid() + UidPostfix;
    }
}
