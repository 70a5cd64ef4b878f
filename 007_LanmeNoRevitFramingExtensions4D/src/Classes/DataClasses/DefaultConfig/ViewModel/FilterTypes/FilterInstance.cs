/*
 * One stored type-filter rule bound to a type parameter of the document: the value it reads, the
 * comparison and the converters between the criteria the user typed and the API's values. An
 * element passes when its value meets the criteria (as the API holds it).
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    public class FilterInstance
    {
        private readonly PersistedFilterWithBooleanOperation _filter;

        public FilterInstance(PersistedFilterWithBooleanOperation filter)
        {
            _filter = filter;
        }

        public string FilterByGuid => _filter.FilterByGuid;

        public FilterBooleanOperation BooleanOperation => _filter.BooleanOperation;

        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        public ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; }

        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }

        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }

        /// <summary>The criteria as the API holds it: as stored, or converted from what the user typed.</summary>
        private object Criteria => _filter.CriteriaApi ?? CriteriaValueConverterToApi?.Convert(_filter.Criteria, false) ?? _filter.Criteria;

        /// <summary>Without a comparison (an unknown one), every element passes.</summary>
        public bool AllowElement(Element element) =>
            CriteriaComparer == null || ValueProvider == null || CriteriaComparer.MeetsCriteria(element, ValueProvider, Criteria);

        public string GetUid() => $"{_filter.FilterByGuid}|{_filter.FilterCriteriaGuid}|{_filter.Criteria}|{_filter.CriteriaApi}|{_filter.BooleanOperation};";
    }
}
