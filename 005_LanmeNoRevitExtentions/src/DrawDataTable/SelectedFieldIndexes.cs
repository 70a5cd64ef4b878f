/*
 * The indexes currently chosen in the drop-down lists and the field list of TableDataFormatForm.
 */
namespace LanmeNo.Revit.Extentions.DrawDataTable
{
    public class SelectedFieldIndexes
    {
        /// <summary>The field selected in the field list (0 is the row number).</summary>
        public int selectedIndex;
        public int selectedIndexHeader;
        public int selectedIndexText;
        public int selectedIndexFooter;
        public int selectedAlignmentIndex;
        public int selectedTextAlignmentIndex;
        public int selectedDraftingViewIndex;

        public SelectedFieldIndexes(int selectedIndex, int selectedIndexHeader, int selectedIndexText, int selectedIndexFooter,
            int selectedAlignmentIndex, int selectedTextAlignmentIndex, int selectedDraftingViewIndex)
        {
            this.selectedIndex = selectedIndex;
            this.selectedIndexHeader = selectedIndexHeader;
            this.selectedIndexText = selectedIndexText;
            this.selectedIndexFooter = selectedIndexFooter;
            this.selectedAlignmentIndex = selectedAlignmentIndex;
            this.selectedTextAlignmentIndex = selectedTextAlignmentIndex;
            this.selectedDraftingViewIndex = selectedDraftingViewIndex;
        }
    }
}
