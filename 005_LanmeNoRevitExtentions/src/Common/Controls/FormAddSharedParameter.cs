/*
 * Collects the definition of a new shared parameter in a two-column dialog built in code, and
 * turns it into a ParameterInfo plus file settings. The discipline combo is filled from the keys
 * of parameterTypes. Choosing a discipline refills the type combo with that discipline's type
 * names, sorted, and selects the first. Accept maps the chosen discipline and type name back to a
 * spec. Only when every check passes does it set ParameterForCreation and Settings and close with
 * OK; Cancel closes without setting them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.StorageClasses;
using Form = System.Windows.Forms.Form;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Asks for a new shared parameter: its name (one no existing shared parameter has), its kind
    /// of value by discipline, its group, instance or type, and the shared parameter file it goes
    /// into. After OK, ParameterForCreation describes it and Settings names the file.
    /// </summary>
    public class FormAddSharedParameter : Form
    {
        /// <summary>
        /// The fixed set of groups offered. The group combo starts on the first of them.
        /// </summary>
        private static readonly ForgeTypeId[] Groups = { GroupTypeId.Data, GroupTypeId.IdentityData, GroupTypeId.General, GroupTypeId.Graphics, GroupTypeId.Mechanical };

        private readonly Dictionary<string, SharedParameterInfo> _existingSharedParameters;
        /// <summary>
        /// Maps each discipline to its type names and their specs. The type combo shows the names,
        /// and Accept looks the spec up again by discipline and name.
        /// </summary>
        private readonly Dictionary<ForgeTypeId, Dictionary<string, ForgeTypeId>> _parameterTypes;
        private readonly TextBox _textName = new TextBox { Dock = DockStyle.Fill };
        private readonly ComboBox _comboDiscipline = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _comboType = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _comboGroup = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox _checkInstance = new CheckBox { Checked = true, AutoSize = true };
        private readonly CheckBox _checkGeneralFile = new CheckBox { Checked = true, AutoSize = true };
        private readonly TextBox _textFile = new TextBox { Dock = DockStyle.Fill, Enabled = false };
        private readonly TextBox _textFileGroup = new TextBox { Dock = DockStyle.Fill, Enabled = false };

        public ParameterInfo ParameterForCreation;

        public AddSharedParameterSettings Settings;

        public FormAddSharedParameter(Document document, Dictionary<string, SharedParameterInfo> existingSharedParameters,
            Dictionary<ForgeTypeId, Dictionary<string, ForgeTypeId>> parameterTypes)
        {
            // Null arguments become empty dictionaries, so every lookup below still works. With no
            // disciplines both combos stay empty, and Accept then reports the missing type.
            _existingSharedParameters = existingSharedParameters ?? new Dictionary<string, SharedParameterInfo>();
            _parameterTypes = parameterTypes ?? new Dictionary<ForgeTypeId, Dictionary<string, ForgeTypeId>>();

            _comboDiscipline.Items.AddRange(_parameterTypes.Keys.Cast<object>().ToArray());
            // The items stay ForgeTypeIds. Format only changes the text shown to their localized
            // label, so SelectedItem is still the id.
            _comboDiscipline.Format += (s, e) => e.Value = LabelUtils.GetLabelForGroup((ForgeTypeId)e.ListItem);
            _comboDiscipline.SelectedIndexChanged += (s, e) =>
            {
                // Cleared first so that types of the previous discipline don't remain. If the new
                // discipline has no types, the type selection stays null.
                _comboType.Items.Clear();
                if (_comboDiscipline.SelectedItem is ForgeTypeId discipline)
                {
                    _comboType.Items.AddRange(_parameterTypes[discipline].Keys.OrderBy(k => k).Cast<object>().ToArray());
                }
                if (_comboType.Items.Count > 0)
                {
                    _comboType.SelectedIndex = 0;
                }
            };
            _comboGroup.Items.AddRange(Groups.Cast<object>().ToArray());
            _comboGroup.Format += (s, e) => e.Value = LabelUtils.GetLabelForGroup((ForgeTypeId)e.ListItem);
            _comboGroup.SelectedIndex = 0;
            // Setting the index fires SelectedIndexChanged, which fills the type combo. The
            // handler is attached above so that it also runs for this first discipline.
            if (_comboDiscipline.Items.Count > 0)
            {
                _comboDiscipline.SelectedIndex = 0;
            }
            // The file and group boxes accept input only when the general shared parameter file is
            // not used. They start disabled because the check box starts checked.
            _checkGeneralFile.CheckedChanged += (s, e) => _textFile.Enabled = _textFileGroup.Enabled = !_checkGeneralFile.Checked;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Each AddRow adds a label and then its control, and the two-column panel places them
            // side by side as one row.
            AddRow(table, "globalCaptionName", "Name", _textName);
            AddRow(table, "globalCaptionDiscipline", "Discipline", _comboDiscipline);
            AddRow(table, "globalCaptionParameterType", "Type of parameter", _comboType);
            AddRow(table, "globalCaptionParameterGroup", "Group parameter under", _comboGroup);
            AddRow(table, "globalCaptionInstance", "Instance", _checkInstance);
            AddRow(table, "globalCaptionUseGeneralSharedFile", "General shared parameter file", _checkGeneralFile);
            AddRow(table, "globalCaptionSharedParameterFile", "Shared parameter file", _textFile);
            AddRow(table, "globalCaptionSharedParameterGroup", "Shared parameter group", _textFileGroup);

            // OK has no DialogResult of its own, so a click or Enter runs Accept, which can keep
            // the dialog open. Cancel and Escape close it with Cancel.
            var buttonOK = new Button { Text = Ac.Mui.Localization.GetString("buttonOK", "OK") };
            var buttonCancel = new Button { Text = Ac.Mui.Localization.GetString("buttonCancel", "Cancel"), DialogResult = DialogResult.Cancel };
            buttonOK.Click += (s, e) => Accept();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
            buttons.Controls.AddRange(new Control[] { buttonCancel, buttonOK });
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(450, 300);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = Ac.Mui.Localization.GetString("globalCaptionCreateNewSharedParameter", "New shared parameter");
        }

        private static void AddRow(TableLayoutPanel table, string mlCode, string text, Control control)
        {
            table.Controls.Add(new Label { Text = Ac.Mui.Localization.GetString(mlCode, text), AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        /// <summary>Closes with OK once a new name and a type are given; otherwise says what is missing.</summary>
        private void Accept()
        {
            string name = _textName.Text.Trim();
            // The checks run in order and only the first problem is shown: first an empty name,
            // then a trimmed name that is already a key of the existing shared parameters, then a
            // missing discipline or type.
            string message = string.IsNullOrEmpty(name) ? Ac.Mui.Localization.GetString("messageEnterParameterName", "Enter the parameter's name.")
                : _existingSharedParameters.ContainsKey(name) ? Ac.Mui.Localization.GetString("messageParameterExists", "A shared parameter of that name exists.")
                : _comboDiscipline.SelectedItem == null || _comboType.SelectedItem == null ? Ac.Mui.Localization.GetString("messageSelectParameterType", "Select the type of parameter.")
                : null;
            if (message != null)
            {
                MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Both selections are non-null here because the checks above passed, so both
            // dictionary lookups use keys the combos were filled from.
            ForgeTypeId spec = _parameterTypes[(ForgeTypeId)_comboDiscipline.SelectedItem][(string)_comboType.SelectedItem];
            ParameterForCreation = new ParameterInfo(name, GetStorageType(spec))
            {
                ParameterType = spec,
                ParameterGroup = (ForgeTypeId)_comboGroup.SelectedItem,
                Instance = _checkInstance.Checked,
            };
            // File and group are stored trimmed even when UseGeneral is true, when their boxes
            // were disabled and kept whatever text they had.
            Settings = new AddSharedParameterSettings { UseGeneral = _checkGeneralFile.Checked, File = _textFile.Text.Trim(), Group = _textFileGroup.Text.Trim() };
            DialogResult = DialogResult.OK;
            Close();
        }

        private static StorageType GetStorageType(ForgeTypeId spec)
        {
            // For example, Text gives String, Integer and YesNo give Integer, and every other
            // spec, such as a length, gives Double.
            if (spec == SpecTypeId.String.Text)
            {
                return StorageType.String;
            }
            return spec == SpecTypeId.Int.Integer || spec == SpecTypeId.Boolean.YesNo ? StorageType.Integer : StorageType.Double;
        }
    }
}
