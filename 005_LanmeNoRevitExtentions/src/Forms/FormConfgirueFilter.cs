/*
 * The dialog that configures a browser's grouping: one ElementFilterControl filled from the filter
 * and its saved selection. The control's OK stores the new selection through the filter and closes
 * the dialog with DialogResult.OK; its Cancel closes it and stores nothing.
 */
using System.Drawing;
using System.Windows.Forms;

using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;

namespace LanmeNo.Revit.Extentions.Forms
{
    public class FormConfgirueFilter : Form
    {
        private readonly ElementFilterControl elementFilterControl;

        public FormConfgirueFilter(ElementFilter filter, ElementFilterSelected filterSelected, string caption)
        {
            elementFilterControl = new ElementFilterControl { Dock = DockStyle.Fill, Name = "elementFilterControl" };
            Controls.Add(elementFilterControl);
            ClientSize = new Size(300, 450);
            MinimumSize = new Size(183, 322);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = caption;
            elementFilterControl.Init(filter, filterSelected);
            Load += (s, e) => MyGUI.SetFormLocationByMouse(this);
        }
    }
}
