using System.Windows.Controls;
using dgvElementBrowser = LanmeNo.ElementUtils.DataGridView.ElementBrowserModifyDgv;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using System.Windows.Forms.Integration;
using System.Windows;
using System.Windows.Interop;
using LanmeNo.Revit.Extentions.Common.Utilities;
using LanmeNo.Utilities;
using static LanmeNo.Utilities.Constants;
using LanmeNo.Common.Controls.Common;
using System.Windows.Forms;
using static LanmeNo.ElementString.DgvElementString;
using static LanmeNo.Revit.Extentions.BIDGUI.SideBar.sideBarMessageContent;
using LanmeNo.Revit.Extentions.BIDGUI.Utils;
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
                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.SetColumnSpan(elementBrowser.bidBrowser.dataGridView, 1);

                var sideBarControl = new SideBarBase();
                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.Controls.Add(sideBarControl, 1, 0);
                sideBarControl.Dock = DockStyle.Fill;

                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.ResumeLayout(false);
                elementBrowser.bidBrowser.tableLayoutPanelLeftSide.PerformLayout();
                return sideBarControl;
            }
            catch
            {
            }
            return null;
        }
    }
}
