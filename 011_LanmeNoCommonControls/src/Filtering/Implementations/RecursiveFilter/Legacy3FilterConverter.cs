/*
 * Turns a three-slot flat filter list into a recursive filter set model. The input is first padded
 * in place to three entries with the manager's none filter, so slots 0 to 2 are always present.
 * Slot 0 sets the top-level boolean operation. If slot 1 has the same operation, slots 1 and 2
 * join the top level; otherwise they form one nested set that uses slot 1's operation.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using System.Collections.Generic;


namespace LanmeNo.CommonControls.Filtering.Implementations.RecursiveFilter
{
    public static class Legacy3FilterConverter
    {
        public static RecursiveFilterSetModel ConstructRecursiveModelFromLegacy3Filter(IFilters legacyFilter)
        {
            // This changes the caller's object, because missing slots are appended to its own
            // Filters list.
            legacyFilter = CreateMissingFiltersIfNeeded(legacyFilter, 3);

            var newModel = new RecursiveFilterSetModel();

            var nonEmptyFilters = new List<PersistedFilterWithBooleanOperation>();

            if (!legacyFilter.Filters[0].IsEmpty())
            {
                nonEmptyFilters.Add(legacyFilter.Filters[0]);
            }

            // The operation is taken even when slot 0 is empty, so an empty first filter still
            // decides how the top level combines.
            newModel.BooleanOperation = legacyFilter.Filters[0].BooleanOperation;

            var recursiveFiltersSetModels = new List<RecursiveFilterSetModel>();

            // Slot 2's own operation is never read. For example, And, Or, And gives an And top set
            // holding slot 0 and a nested Or set holding slots 1 and 2.
            if (legacyFilter.Filters[0].BooleanOperation == legacyFilter.Filters[1].BooleanOperation)
            {
                if (!legacyFilter.Filters[1].IsEmpty())
                {
                    nonEmptyFilters.Add(legacyFilter.Filters[1]);
                }
                if (!legacyFilter.Filters[2].IsEmpty())
                {
                    nonEmptyFilters.Add(legacyFilter.Filters[2]);
                }
            }
            else
            {
                var recursiveFilterSectionModel = new RecursiveFilterSetModel();
                var nonEmptyFilters2 = new List<PersistedFilterWithBooleanOperation>();

                for (var i = 1; i < 3; i++)
                {
                    if (!legacyFilter.Filters[i].IsEmpty())
                    {
                        nonEmptyFilters2.Add(legacyFilter.Filters[i]);
                    }
                }

                recursiveFilterSectionModel.Filters = nonEmptyFilters2;
                recursiveFilterSectionModel.BooleanOperation = legacyFilter.Filters[1].BooleanOperation;

                recursiveFiltersSetModels.Add(recursiveFilterSectionModel);
            }

            // When the operations match, this stays an empty list rather than null.
            newModel.RecursiveSets = recursiveFiltersSetModels;

            newModel.Filters = nonEmptyFilters;

            return newModel;
        }

        public static IFilters CreateMissingFiltersIfNeeded(IFilters legacyFilter, int nFilters)
        {
            // Nothing is added when the list already holds nFilters or more entries.
            for (var i = legacyFilter.Filters.Count; i < nFilters; i++)
            {
                legacyFilter.Filters.Add(PersitedFilterWithBooleanOperationManager<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>.GetNone());
            }
            return legacyFilter;
        }
    }
}
