using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// A row of the fields list waiting to be put back in default order: the row itself, its
    /// current index, its default order within its group and its check state.
    /// </summary>
    public class ListViewFieldsOrderListClass
    {
        public ListViewItem clone;
        public int currentIndex;
        public int defaultOrderIndexInGroup;
        public bool isChecked;

        public ListViewFieldsOrderListClass(ListViewItem clone, int currentIndex, int defaultOrderIndexInGroup, bool isChecked)
        {
            this.clone = clone;
            this.currentIndex = currentIndex;
            this.defaultOrderIndexInGroup = defaultOrderIndexInGroup;
            this.isChecked = isChecked;
        }
    }
}
