/*
 * Lets the user pick one entry (a parameter or function name) from a list. After OK, SelectedId is
 * the index of the picked entry in the list given, or -1 when nothing was picked.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.CalculateValue
{
    public class SelectParameterListForm : Form
    {
        private readonly ListBox listItems;

        public SelectParameterListForm(List<string> items)
        {
            listItems = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            listItems.Items.AddRange((items ?? new List<string>()).ToArray());
            listItems.DoubleClick += (s, e) =>
            {
                if (listItems.SelectedIndex >= 0)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            var buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK", "OK"), DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK });

            Controls.Add(listItems);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(300, 400);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public SelectParameterListForm(List<string> items, string title)
            : this(items)
        {
            Text = title;
        }

        /// <summary>Index of the picked entry in the list given, -1 when none is picked.</summary>
        public int SelectedId => listItems.SelectedIndex;
    }
}
