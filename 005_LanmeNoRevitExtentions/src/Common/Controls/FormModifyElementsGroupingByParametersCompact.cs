/*
 * The dialog that hosts an ElementBrowserCompact filling the form. The browser closes it with
 * ExitCode Continue after a new column choice was saved, so the caller can reopen it with the new
 * columns.
 */
using System.Windows.Forms;
using LanmeNo.Global;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class FormModifyElementsGroupingByParametersCompact : Form
    {
        public FormExitCodes ExitCode;

        public ElementBrowserCompact elementBrowser;

        public FormModifyElementsGroupingByParametersCompact()
        {
            elementBrowser = new ElementBrowserCompact();
            elementBrowser.Dock = DockStyle.Fill;
            Controls.Add(elementBrowser);
        }
    }
}
