/*
 * Matches an element when any one of several string criteria satisfies the comparer. Each
 * criterion is converted separately before it is compared. Criteria must be assigned before
 * Belongs is called.
 */
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.Filtering.ParameterFilters
{
    public class ParameterMultiValueFilter : IFilter<Autodesk.Revit.DB.Element>
    {
        public string Name { get; set; }

        public string Guid { get; set; }

        public List<string> Criteria { get; set; }

        public IValueGeterAndSetter<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object> ValueProvider { get; set; }

        public ICriteriaComparer<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object> CriteriaComparer { get; set; }

        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; } = new EmptyValueConverter();

        public bool Belongs(Autodesk.Revit.DB.Element item)
        {
            // Any stops at the first match: with ["A","B"], a match on "A" means "B" is never
            // converted or compared. An empty list gives false for every element. With a null
            // comparer, any non-empty list accepts everything.
            return Criteria.Any(
                c =>
                CriteriaComparer?.MeetsCriteria(item, ValueProvider, CriteriaValueConverterToApi.Convert(c,true)) ??
                true
            );
        }

        public void Reset()
        {
        }
    }
}
