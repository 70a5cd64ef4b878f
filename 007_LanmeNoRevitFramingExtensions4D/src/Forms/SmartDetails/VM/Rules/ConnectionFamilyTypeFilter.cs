/*
 * Keeps three persisted filter rows that decide whether an element passes, and serializes them to
 * XML. The Filters list itself is XmlIgnored, so XML goes through the array property instead.
 * Allow tops the rows up to three, builds a filter from them and the supplied filters, and tests
 * the element. If no filter is built or anything throws, the element is accepted.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class ConnectionFamilyTypeFilter : BindableBase, IFilters
    {
        public ConnectionFamilyTypeFilter()
        {
        }

        [XmlArray(ElementName = "Filters")]
        public PersistedFilterWithBooleanOperation[] FiltersSerializationHack
        {
            get
            {
                return Filters.ToArray();
            }

            set
            {
                // A null or empty array leaves the current list alone, so the three default rows
                // survive deserializing an empty element.
                if (value != null && value.Length > 0)
                {
                    Filters = value.ToList();
                }
            }
        }

        [XmlIgnore]
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new()
        {
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone(),
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone(),
            PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone()
        };

        private string _activeFilterName = "";
        [XmlIgnore]
        public string ActiveFilterName
        {
            get
            {
                // The first row's Criteria takes priority. The stored field is returned only when
                // reading Filters[0] throws, for example when the list is empty, so a value set
                // here is usually not what the getter returns.
                try
                {
                    return Filters[0].Criteria;
                }
                catch { }
                return _activeFilterName;
            }
            set
            {
                _activeFilterName = value;
                OnPropertyChanged(nameof(ActiveFilterName));
            }
        }

        public bool Allow(Element element, List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            try
            {
                CreateMissingFiltersIfNeeded();
                IFilter<Element> filter = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(this, availableFilters);
                if (filter != null)
                    return filter.Belongs(element);

            }
            catch { }
            // Reached when the filter is null or any step threw, so failures let every element
            // through.
            return true;

        }

        public bool HasFilters()
        {
            // True only if at least one row has a FilterByGuid other than the empty filter's Guid.
            // A null list gives false.
            return Filters?.Any(
                filter => filter.FilterByGuid != new EmptyFilterBy<Element, Parameter>().Guid
            ) == true;
        }

        public void CreateMissingFiltersIfNeeded()
        {
            // A list with one row gets two rows added. A list with three or more rows is
            // unchanged.
            for (int i = Filters.Count; i < 3; i++)
            {
                Filters.Add(PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone());
            }
        }
    }
}
