/*
 * Wraps the type-rule filter with a caller-supplied element predicate, whose role depends on
 * GLOBAL_SETTINGS.ActivateTypesFilter.
 */
using System;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    public class TypesFilterInstanceWithAdditionalFilter : TypesFilterInstance
    {
        public Predicate<Element> AdditionalFilter;
        private readonly string _uidPostfix;

        public TypesFilterInstanceWithAdditionalFilter(TypesFilter typesFilter, Document doc, Predicate<Element> additionalFilter, string uidPostfix) : base(typesFilter, doc)
        {
            AdditionalFilter = additionalFilter;
            _uidPostfix = uidPostfix;
        }

        public override bool AllowElement(Element element)
        {
            // When type filtering is on, an element must pass both the type rules and the
            // predicate; otherwise only the predicate counts. A null predicate rejects every
            // element.
            if (GLOBAL_SETTINGS.ActivateTypesFilter)
            {
                return base.AllowElement(element) && (AdditionalFilter?.Invoke(element) ?? false);
            }

            return AdditionalFilter?.Invoke(element) ?? false;
        }

        public override string GetUid()
        {
            // The postfix is appended to the type-rule uid, or used alone when type filtering is
            // off.
            if (GLOBAL_SETTINGS.ActivateTypesFilter)
            {
                return base.GetUid() + _uidPostfix;
            }

            return _uidPostfix;
        }
    }
}
