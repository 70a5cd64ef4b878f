/*
 * Lets the user choose which parameters a browser shows, and in which order. The list holds the
 * previously chosen parameters first, checked and in their saved order, then the other known
 * parameters sorted by shown name. "Common only" narrows the unchecked ones to the parameters
 * every listed element has. After OK, SelectedParameters holds the checked ones in list order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class SelectElementsForm : Form
    {
        private readonly Dictionary<string, ParameterInfo> allParameters;
        private readonly Dictionary<string, ParameterInfo> commonParameters;
        private readonly CheckedListBox listParameters;
        private readonly CheckBox checkCommonOnly;

        public SelectElementsForm(Dictionary<string, ParameterInfo> allParameters, Dictionary<string, ParameterInfo> commonParameters, List<ParameterInfo> selectedParameters)
        {
            this.allParameters = allParameters ?? new Dictionary<string, ParameterInfo>();
            this.commonParameters = commonParameters ?? new Dictionary<string, ParameterInfo>();

            listParameters = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            listParameters.Format += (s, e) => e.Value = ShownName((ParameterInfo)e.ListItem);
            checkCommonOnly = new CheckBox { Text = Ac.Mui.Localization.GetString("checkBoxCommonParameters", "Common parameters only"), Dock = DockStyle.Top };
            checkCommonOnly.CheckedChanged += (s, e) => Fill(SelectedParameters);
            var buttonUp = new Button { Text = Ac.Mui.Localization.GetString("buttonMoveUp", "Up") };
            var buttonDown = new Button { Text = Ac.Mui.Localization.GetString("buttonMoveDown", "Down") };
            buttonUp.Click += (s, e) => Move(-1);
            buttonDown.Click += (s, e) => Move(1);
            var buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK", "OK"), DialogResult = DialogResult.OK };
            var buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK, buttonDown, buttonUp });

            Controls.Add(listParameters);
            Controls.Add(checkCommonOnly);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(350, 500);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Ac.Mui.Localization.GetString("SelectElementsForm", "Select parameters");

            Fill(selectedParameters ?? new List<ParameterInfo>());
        }

        /// <summary>The checked parameters in list order.</summary>
        public List<ParameterInfo> SelectedParameters => listParameters.CheckedItems.Cast<ParameterInfo>().ToList();

        private void Fill(List<ParameterInfo> selected)
        {
            listParameters.Items.Clear();
            var names = new HashSet<string>();
            foreach (ParameterInfo parameter in selected)
            {
                if (names.Add(parameter.Name))
                {
                    listParameters.Items.Add(allParameters.TryGetValue(parameter.Name, out ParameterInfo known) ? known : parameter, true);
                }
            }

            var rest = (checkCommonOnly.Checked ? commonParameters : allParameters).Values.Where(p => !names.Contains(p.Name)).OrderBy(ShownName);
            foreach (ParameterInfo parameter in rest)
            {
                listParameters.Items.Add(parameter, false);
            }
        }

        private void Move(int step)
        {
            int index = listParameters.SelectedIndex;
            int target = index + step;
            if (index < 0 || target < 0 || target >= listParameters.Items.Count)
            {
                return;
            }
            object item = listParameters.Items[index];
            bool isChecked = listParameters.GetItemChecked(index);
            listParameters.Items.RemoveAt(index);
            listParameters.Items.Insert(target, item);
            listParameters.SetItemChecked(target, isChecked);
            listParameters.SelectedIndex = target;
        }

        private static string ShownName(ParameterInfo parameter) =>
            string.IsNullOrEmpty(parameter.mlCode) ? parameter.Name : Ac.Mui.Localization.GetString(parameter.mlCode, parameter.Name);
    }
}
