namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    using System.Windows.Forms;

    /// <summary>
    /// A form hosting a browser that fills the grid itself for tree nodes tagged with TreeViewNodeCommands.
    /// </summary>
    public interface ITreeViewNodeCommandsProceeder
    {
        void AfterSelect(ref DataGridView dataGridView, TreeNode node);
    }
}
