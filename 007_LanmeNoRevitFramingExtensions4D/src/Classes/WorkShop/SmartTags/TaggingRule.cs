using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// A smart-tags rule: the elements of one category or group (the group ids the dimensioning rules
    /// use) that are tagged alike. The filter-parameter category box takes it as it takes a
    /// dimensioning rule, leaving out the categories smart tags can't tag.
    /// </summary>
    public class TaggingRule : IRuleTaggingMeasure
    {
        public string DisplayName { get; set; } = "";

        public long Category { get; set; } = -1L;

        public int GroupId { get; set; } = -1;

        public BuiltInCategory FilterParameterCategory { get; set; } = (BuiltInCategory)(-1);

        /// <summary>Face based (1, 11) and hosted point based (3) groups.</summary>
        public bool IsFaceOrHostPointBasedDetails()
        {
            return GroupId == 1 || GroupId == 11 || GroupId == 3;
        }

        /// <summary>Face or hosted point based, line based (6) and point based (2) groups.</summary>
        public bool IsMultiCategoryFiltersAvailable()
        {
            return IsFaceOrHostPointBasedDetails() || GroupId == 6 || GroupId == 2;
        }
    }
}
