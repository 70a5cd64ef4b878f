/*
 * One element filter of a rule as the filtering settings show it: the filter to apply, what it
 * filters by and the criteria text it compares with.
 */
using LanmeNo.Common.Model;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class FilteringConfiguration
    {
        public DisplayModel FilterBy { get; set; } = new DisplayModel();

        public DisplayModel Filter { get; set; } = new DisplayModel();

        public string FilterCriteria { get; set; }
    }
}
