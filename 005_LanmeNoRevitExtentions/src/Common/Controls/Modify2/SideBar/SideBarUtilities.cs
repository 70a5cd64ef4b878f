/*
 * Places a new sidebar control beside the element browser's data grid in its left-side table
 * layout and returns that sidebar.
 */
using System.Windows.Controls;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using System.Windows.Forms.Integration;
using System.Windows;
using System.Windows.Interop;
using LanmeNo.Utilities;
using System.Windows.Forms;
using Clipboard = System.Windows.Clipboard;
using DataFormats = System.Windows.Forms.DataFormats;
using DataGridViewAutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.SideBar
{
    public static class SideBarUtilities
    {
        public static SideBarBase AddSideBarToElementBrowser(ElementBrowserModify2 elementBrowser)
        {
            try
            {
                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.SuspendLayout();
                // Limiting the grid to one column frees column 1 of row 0 for the sidebar.
                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.SetColumnSpan(elementBrowser.bidBrowser.dataGridView, 1);

                var sideBarControl = new SideBarBase();
                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.Controls.Add(sideBarControl, 1, 0);
                sideBarControl.Dock = DockStyle.Fill;

                // Layout stays suspended until both changes are made, so the panel relays out
                // once.
                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.ResumeLayout(false);
                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.PerformLayout();
                return sideBarControl;
            }
            catch
            {
            }
            // Any exception is swallowed, so callers get null instead of a sidebar and must check
            // for it.
            return null;
        }
    }
}
