/*
 * Carries a search request as plain strings: a text, type and condition, plus a second set of the
 * same three under the And-suffixed names.
 */
namespace LanmeNo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    public class MSearchRequestManager
    {
        public string SearchText { get; set; }
        public string SearchType { get; set; }
        public string SearchCondition { get; set; }
        public string SearchTextAnd { get; set; }
        public string SearchTypeAnd { get; set; }
        public string SearchConditionAnd { get; set; }
    }
}
