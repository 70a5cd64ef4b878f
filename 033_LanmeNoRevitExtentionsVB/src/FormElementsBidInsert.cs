using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// The element-insertion dialog that holds an InsertElementsControl: the grid of the elements the
    /// components are inserted at.
    /// </summary>
    public class FormElementsBidInsert : Form
    {
        public DataGridView dgElements = new DataGridView { Dock = DockStyle.Fill };

        public FormElementsBidInsert()
        {
            Controls.Add(dgElements);
        }
    }
}
