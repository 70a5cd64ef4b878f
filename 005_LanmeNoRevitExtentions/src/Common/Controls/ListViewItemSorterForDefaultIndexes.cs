using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Orders field rows by their default order within the group; rows with the same default order
    /// keep their current order.
    /// </summary>
    public class ListViewItemSorterForDefaultIndexes : IComparer<ListViewFieldsOrderListClass>
    {
        public int Compare(ListViewFieldsOrderListClass x, ListViewFieldsOrderListClass y)
        {
            int result = x.defaultOrderIndexInGroup.CompareTo(y.defaultOrderIndexInGroup);
            return result != 0 ? result : x.currentIndex.CompareTo(y.currentIndex);
        }
    }
}
