namespace LanmeNo.Revit.Extentions.ElementsFilter
{
    /// <summary>
    /// One level of a grouping tree: the element field grouped by at this level, and the level below it.
    /// </summary>
    public class GroupingNodeInfo
    {
        public string filterTypeString;

        public GroupingNodeInfo NextLevelInfo;
    }
}
