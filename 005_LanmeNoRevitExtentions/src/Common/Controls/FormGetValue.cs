/*
 * Collects one value whose kind comes from the Type given to the constructor. Booleans show the
 * checkbox, while strings and numbers show the label and text box. On OK, CheckFields validates
 * the text box: number ranges go through MyGUI, strings are tested against InvalidStringValues,
 * and string cells of double parameters are tried as display-unit or plain numbers. Only when that
 * passes are ReturnValue and ReturnValueObject filled and the dialog closed with OK. Leaving the
 * text box runs the same check without forcing error messages.
 */
namespace LanmeNo.Revit.Extentions.Common.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using LanmeNo.Revit.Extentions.Utilities;
    using Autodesk.Revit.DB;
    using MyInteraction = Microsoft.VisualBasic.Interaction;
    using MyMsgBox =Microsoft.VisualBasic.MsgBoxStyle;
    using TriState = Microsoft.VisualBasic.TriState;

    public partial class FormGetValue : Form , IF1Help
    {
        /// <summary>
        /// Keeps its default unless the five-argument constructor sets it; CheckField treats string
        /// entries as numbers only when this is Double.
        /// </summary>
        private StorageType _parameterStorageType;
        private Autodesk.Revit.DB.Units _units;
        /// <summary>
        /// Starts as the text spec, so a dialog built without Revit units still has a unit type;
        /// the five-argument constructor replaces it.
        /// </summary>
        private ForgeTypeId _unitType = SpecTypeId.String.Text;
        public string ReturnValue = "";
        /// <summary>
        /// After OK this holds a bool, string, double or int matching _typeString; after Cancel it
        /// is left unset.
        /// </summary>
        public object ReturnValueObject;
        private Type _type;
        private string _typeString;
        /// <summary>
        /// The ±1e18 range passed to MyGUI.CheckNumber for decimal values.
        /// </summary>
        private const double DOUBLE_MIN_VALUE = -1000000000000000000;
        private const double DOUBLE_MAX_VALUE = 1000000000000000000;
        /// <summary>
        /// Entries matching one of these exactly are refused on OK, but only when the value type is
        /// string.
        /// </summary>
        public List<string> InvalidStringValues;


        public TextBox TexBoxValue
        {
            get { return tbValue; }
            set { tbValue = value; }
        }

        public FormGetValue()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                // Auto-translate
                Ac.Mui.Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            }
        }

        public FormGetValue(string formCaption, Type valueType, string labelCaption) : this(formCaption, valueType)
        {
            this.labelValue.Text = labelCaption;
        }

        /// <summary>
        /// The switch compares full type names, so any other type leaves both inputs hidden;
        /// CheckField then skips the hidden text box and OK returns an empty ReturnValue.
        /// </summary>
        public FormGetValue(string formCaption, Type valueType) : this()
        {
            _type = valueType;
            _typeString = _type.ToString();

            switch (_typeString)
            {
                case "System.Boolean":
                    checkBoxValue.Visible = true;
                    checkBoxValue.Focus();
                    checkBoxValue.Select();
                    break;
                case "System.String":
                case "System.Double":
                case "System.Int32":
                case "System.Int16":
                case "System.Integer":
                    labelValue.Visible = true;
                    tbValue.Visible = true;
                    tbValue.Focus();
                    tbValue.Select();
                    break;
            }
            Text = formCaption;
        }

        public FormGetValue(string formCaption, DataGridViewCell oCell1): this(formCaption, oCell1.ValueType)
        {

        }

        /// <summary>
        /// Supplies the Revit context CheckField needs to accept string entries for double
        /// parameters typed with display units.
        /// </summary>
        public FormGetValue(string formCaption, DataGridViewCell oCell1, StorageType parameterStorageType, Autodesk.Revit.DB.Units units, ForgeTypeId unitType) : this(formCaption, oCell1.ValueType)
        {
            _parameterStorageType = parameterStorageType;
            _units = units;
            _unitType = unitType;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Runs with showError true so failures are reported; the dialog stays open until the
            // entry passes.
            if (!CheckFields(true))
            {
                return;
            }

            switch (_typeString)
            {
                case "System.Boolean":
                    ReturnValue = checkBoxValue.Checked.ToString();
                    ReturnValueObject = checkBoxValue.Checked;
                    break;
                case "System.String":
                    ReturnValue = tbValue.Text;
                    ReturnValueObject = tbValue.Text;
                    break;
                case "System.Double":
                    ReturnValue = tbValue.Text;
                    double doubleValue = 0;
                    // The text already passed CheckNumber in CheckFields, so the parsed value is
                    // stored without testing the parse result.
                    LanmeNo.Utilities.DoubleUtilities.TryParse(ReturnValue, ref doubleValue);
                    ReturnValueObject = doubleValue;
                    break;
                case "System.Int32":
                case "System.Int16":
                case "System.Integer":
                    ReturnValue = tbValue.Text;
                    int intValue = 0;
                    // int.TryParse sets intValue to 0 when the text cannot be parsed.
                    int.TryParse(ReturnValue, out intValue);
                    ReturnValueObject = intValue;
                    break;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private bool CheckFields(bool showError)
        {
            bool returnValue = true;
            // Both checks always run, and &= keeps a failed text box check false even though the
            // forbidden-value test can only lower the result.
            returnValue &= CheckField(tbValue, showError);

            if (_typeString == "System.String")
            {
                // Compared against the untrimmed text, so " abc" does not match a listed "abc".
                if (InvalidStringValues != null && InvalidStringValues.Contains(tbValue.Text))
                {
                    returnValue = false;
                    MessageBox.Show(Ac.Mui.Localization.GetString("messageInvalidValue"), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            return returnValue;
        }

        private bool CheckField(TextBox ctrl, bool showError)
        {
            bool strict = false;

            if (!ctrl.Visible)
            {
                return true;
            }

            // Becomes True when errors must be shown; on Leave (showError false) it stays
            // UseDefault, leaving message behaviour to MyGUI.
            TriState msgBoxErrors = TriState.UseDefault;

            if (strict)
            {
                msgBoxErrors = TriState.False;
            }

            if (showError)
            {
                msgBoxErrors = TriState.True;
            }

            // Passed as the precision argument for decimal values only.
            int integerPercision = 2;

            if (ctrl.Name == "tbValue")
            {
                switch (_typeString)
                {
                    case "System.Double":
                        return MyGUI.CheckNumber(ref ctrl, DOUBLE_MIN_VALUE, DOUBLE_MAX_VALUE, msgBoxErrors, integerPercision);
                    case "System.Int16":
                        return MyGUI.CheckNumber(ref ctrl, short.MinValue, short.MaxValue, msgBoxErrors, 0);
                    case "System.Int32":
                    case "System.Integer":
                        // The other whole-number type names share the ±1e8 range.
                        return MyGUI.CheckNumber(ref ctrl, -1E+8, 1E+8, msgBoxErrors, 0);
                    case "System.String":
                        // The trimmed entry is read first as a display-unit string, which requires
                        // a unit type with display units and non-null units, and then as a plain
                        // number. CheckString decides only if both attempts fail.
                        if (_parameterStorageType == StorageType.Double)
                        {
                            double value = 0;
                            if (LanmeNo.Revit.UnitUtilities.MyUnit.HasDisplayUnitType(_unitType) && _units != null && LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToApiFromVisibleStringValue(ctrl.Text.Trim(), _units, _unitType, ref value))
                            {
                                return true;
                            }
                            if (LanmeNo.Utilities.DoubleUtilities.TryParse(ctrl.Text.Trim(), ref value))
                            {
                                return true;
                            }
                            return MyGUI.CheckString(ref ctrl, msgBoxErrors);
                        }
                        break;
                    default:
                        return true;
                }
            }
            else
            {
                // Only tbValue is supported; any other text box is reported and fails.
                MyInteraction.MsgBox("Error: CheckField: field '" + ctrl.Name + "' not supported", MyMsgBox.Exclamation, "CheckFieldError");
                return false;
            }

            return true;
        }

        private void tbValue_Leave(object sender, EventArgs e)
        {
            TextBox ctrl = sender as TextBox;
            CheckField(ctrl, false);
        }

        private void FormGetValue_Load(object sender, EventArgs e)
        {
            // Places the dialog relative to the mouse pointer when it loads.
            MyGUI.SetFormLocationByMouse(this);
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();
        }

        /// <summary>
        /// Prefills the text box; for booleans the text box stays hidden, so the value is neither
        /// shown nor returned.
        /// </summary>
        public void SetDefaultValueString(string value)
        {
            tbValue.Text = value;
        }
    }
}
