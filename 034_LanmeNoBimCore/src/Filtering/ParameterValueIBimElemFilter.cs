/*
 * Filters IBimElement items by one parameter criterion. Belongs passes the wrapped element, the
 * value provider and the criterion, converted when a converter is set, to the comparer. When no
 * comparer is set, every item belongs.
 */
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueConverter;
using LanmeNo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Filtering
{
    public class ParameterValueIBimElemFilter : IFilter<IBimElement>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        public object Criteria { get; set; }

        public IValueGeterAndSetter<Element, Parameter, object> ValueProvider { get; set; }

        public ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; }

        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }

        public bool Belongs(IBimElement item)
        {
            // The comparer receives item.E, not the wrapper itself. A null CriteriaComparer
            // short-circuits to true before any comparison runs.
            return CriteriaComparer?.MeetsCriteria(item.E, ValueProvider, CriteriaValueConverterToApi != null ? CriteriaValueConverterToApi.Convert(Criteria,true) : Criteria) ?? true;
        }

        public void Reset()
        {
        }
    }
}
