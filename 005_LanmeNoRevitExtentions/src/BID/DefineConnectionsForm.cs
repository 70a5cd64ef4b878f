/*
 * Builds the dialog entirely in code. The rules offered are the saved list. The OK handler closes
 * the dialog only when some text is given. A rule not yet in the list is appended, saved back to
 * the same file and rebound, so callers read cbAccordingTo and checkBoxGoodCooperation after
 * ShowDialog returns OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.BID
{
    /// <summary>
    /// Asks how the selected members' connections are defined: the rule they follow (picked from
    /// the ones used before, or typed) and whether the members cooperate well. The rules typed are
    /// kept for next time in the application data folder.
    /// </summary>
    public class DefineConnectionsForm : Form
    {
        private const string OptionsFileName = "DefineConnectionsOptions.xml";

        public ComboBox cbAccordingTo;
        public CheckBox checkBoxGoodCooperation;

        public DefineConnectionsForm(string caption)
        {
            // When the file does not deserialize to a list of strings, the list starts empty; this
            // one list instance is bound and later extended by the OK handler.
            List<string> options = ApplicationData.DeserializeXml(typeof(List<string>), OptionsFileName) as List<string> ?? new List<string>();
            cbAccordingTo = new ComboBox { Dock = DockStyle.Top, DataSource = options };
            checkBoxGoodCooperation = new CheckBox { Dock = DockStyle.Top, Text = Ac.Mui.Localization.GetString("checkBoxGoodCooperation", "Good cooperation") };
            var label = new Label { Dock = DockStyle.Top, Text = Ac.Mui.Localization.GetString("labelAccordingTo", "According to") };
            var buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK", "OK") };
            var buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            buttonOK.Click += (s, e) =>
            {
                string text = cbAccordingTo.Text.Trim();
                // OK carries no DialogResult of its own, so returning here on blank text leaves
                // the dialog open.
                if (text.Length == 0)
                {
                    return;
                }
                if (!options.Contains(text))
                {
                    options.Add(text);
                    ApplicationData.SerializeXml(options, OptionsFileName);
                    // Assigning the same list again would not refresh the combo box, because a
                    // List raises no change events; clearing the source first forces a rebind that
                    // shows the new rule.
                    cbAccordingTo.DataSource = null;
                    cbAccordingTo.DataSource = options;
                }
                // Selects the typed rule so SelectedItem and Text both hold it for the caller.
                cbAccordingTo.SelectedItem = text;
                DialogResult = DialogResult.OK;
                Close();
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            // Right-to-left flow puts Cancel at the right edge with OK to its left.
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK });
            // Top-docked controls stack with the last added uppermost: label, then combo box, then
            // check box.
            Controls.Add(checkBoxGoodCooperation);
            Controls.Add(cbAccordingTo);
            Controls.Add(label);
            Controls.Add(buttons);
            // Enter runs the OK handler; Escape closes through Cancel's DialogResult.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(320, 130);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = caption;
        }
    }
}
