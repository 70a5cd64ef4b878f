/*
 * Factory for an element filter that judges the Mark built-in parameter, read as a string, with
 * IsStringNotEmpty. Criteria is set to an empty string and passes through EmptyValueConverter.
 * Each Construct call builds a new ParameterValueFilter with a fixed Guid and name.
 */
using LanmeNo.BimCore.Services.Parameters;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.String;
using LanmeNo.BimCore.Services.Parameters.ValueConverter;
using LanmeNo.Common.Filtering.Implementations.CriteriaComparers.StringComparers;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Filtering.ParameterFilters
{
    public class NotEmptyMarkFilterProvider : IFactory<IFilter<Element>>
    {
        public IFilter<Element> Construct()
        {
            var result = new ParameterValueFilter<Element, Parameter>()
            {
                Guid = "B2CBD078-B5F7-4CE0-8BF1-7239A497F5E9",
                Name = "Not empty Mark",
                Criteria = "",
                ValueProvider = new StringByParamValueProvider(
                    new ParameterByBuiltInProvider(BuiltInParameter.ALL_MODEL_MARK)
                    ),
                CriteriaValueConverterToApi =
                    new EmptyValueConverter(),
                CriteriaComparer = new IsStringNotEmpty<Element, Parameter>(),
            };
            // Callers get a separate instance on every call.
            return result;
        }
    }
}
