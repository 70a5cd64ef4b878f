namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// One search of a family browser, kept as XML between sessions: the text, what it is matched
    /// against (SearchType) and how (SearchCondition), both as the captions the search box shows.
    /// </summary>
    public class SearchRequestManager
    {
        public string SearchText { get; set; }
        public string SearchType { get; set; }
        public string SearchCondition { get; set; }
    }
}
