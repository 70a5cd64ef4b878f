using LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers;

namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A form hosting the modify browser whose sort-filter controller works out the tree's row filter.
    /// </summary>
    public interface IBidBrowserSortFilter2
    {
        SortFilterController2 SortFilterController { get; }
    }
}
