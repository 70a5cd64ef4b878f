/*
 * Brings the built-in filters of a loaded dimensioning configuration up to date. The family and
 * type filters a rule's element filter offers are built-in parameter filters, known by the
 * parameter's number (AvailableParameterFiltersRepository); a filter stored under the parameter's
 * name, as parameter filters are, is pointed at that number, so it finds its built-in filter again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions
{
    public static class DimensionBuiltinFiltersMigrator
    {
        private static readonly BuiltInParameter[] BuiltinFilterParameters =
        {
            BuiltInParameter.ELEM_FAMILY_PARAM,
            BuiltInParameter.ELEM_TYPE_PARAM
        };

        public static void Migrate(MeasureConfiguration configuration)
        {
            var byName = BuiltinFilterParameters.ToDictionary(p => LabelUtils.GetLabelFor(p), p => ((int)p).ToString());
            foreach (var rule in configuration.Rules.Where(r => r?.CommonDetails?.HostFilter != null))
            {
                Migrate(rule.CommonDetails.HostFilter, byName);
            }
        }

        private static void Migrate(RecursiveFilterSetModel filterSet, IDictionary<string, string> byName)
        {
            foreach (var filter in filterSet.Filters ?? Enumerable.Empty<CommonControls.Filtering.Implementations.Persistance.PersistedFilterWithBooleanOperation>())
            {
                if (filter.FilterByGuid != null && byName.TryGetValue(filter.FilterByGuid, out var guid))
                {
                    filter.FilterByGuid = guid;
                }
            }

            foreach (var set in filterSet.RecursiveSets ?? new List<RecursiveFilterSetModel>())
            {
                Migrate(set, byName);
            }
        }
    }
}
