namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    using System.Windows.Forms;

    /// <summary>
    /// A form hosting a BidBrowser that decides itself the row filter for a selected tree node.
    /// </summary>
    public interface IBidBrowserForm
    {
        void SetRowFilter(TreeNode node);
    }
}
