using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// What the filter-parameter category box asks of a rule: the category whose parameters its
    /// filters offer, and the group checks that decide which categories it may choose from.
    /// </summary>
    public partial interface IRuleTaggingMeasure
    {
        BuiltInCategory FilterParameterCategory { get; set; }

        bool IsFaceOrHostPointBasedDetails();

        bool IsMultiCategoryFiltersAvailable();
    }
}
