/*
 * Asks for a single value and picks its editor from a .NET type: a check box for Boolean, or a
 * text box for string and numeric types. The typed constructors first chain to the parameterless
 * one, which builds and localizes the controls. They then show and focus the editor and set the
 * caption. On OK, CheckFields validates the text box, and only if it passes is the value stored as
 * text in ReturnValue and the dialog closed with OK.
 */
using Ac.Mui;
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public partial class FormGetValueComboBoxEPP : System.Windows.Forms.Form, IF1Help
    {
        /// <summary>
        /// Stays empty until OK passes validation, so read it only when the dialog returned OK. A
        /// Boolean comes back as "True" or "False".
        /// </summary>
        public string ReturnValue = "";
        /// <summary>
        /// Decimal places allowed for Double input. It is read at validation time, so set it before
        /// showing the dialog. Integer types always use 0.
        /// </summary>
        public int digitsAfterDecimal = 2;

        #region " Windows Form Designer"

        /// <summary>
        /// Set only by the typed constructors. With the parameterless one it stays null, so no
        /// editor is shown and OK closes with OK and an empty ReturnValue.
        /// </summary>
        private System.Type _type;
        private string _typeString;
        private const double DOUBLE_MIN_VALUE = -1.0E+18;
        private const double DOUBLE_MAX_VALUE = 1.0E+18;

        public FormGetValueComboBoxEPP()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            //Add any initialization after the InitializeComponent() call
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            }
        }
        public FormGetValueComboBoxEPP(string formCaption, Type valueType, string labelCaption) : this(formCaption, valueType)
        {
            labelValue.Text = labelCaption;
        }
        /// <summary>
        /// Because this() runs first, the caption set here replaces any form text set during
        /// localization.
        /// </summary>
        public FormGetValueComboBoxEPP(string formCaption, Type valueType) : this()
        {
            _type = valueType;
            _typeString = _type.ToString();

            // A type not listed leaves every editor hidden, but the caption is still set.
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
        public FormGetValueComboBoxEPP(string formCaption, DataGridViewCell oCell1) : this(formCaption, oCell1.ValueType)
        {
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region " Controls"
        private void buttonOK_Click(System.Object sender, System.EventArgs e)
        {
            // A failed check leaves the dialog open and ReturnValue unchanged.
            if (!CheckFields(true))
                return;

            switch (_typeString)
            {
                case "System.Boolean":
                    ReturnValue = checkBoxValue.Checked.ToString();
                    break;
                case "System.String":
                case "System.Double":
                case "System.Int32":
                case "System.Int16":
                case "System.Integer":
                    ReturnValue = tbValue.Text;
                    break;
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        //Validate input values.
        //Return: true = every input data is ok
        //        false = input data error
        private bool CheckFields(bool showError)
        {
            // The non-short-circuit &= checks every field even after one fails.
            bool myReturn = true;
            myReturn &= CheckField(tbValue, showError);
            return myReturn;
        }

        //Validate input values from textboxes.
        //Return: true = input data is ok or textbox not visible
        //        false = input data error
        private bool CheckField(TextBox ctrl, bool showError)
        {
            bool b = false;

            //If textbox not visible return true (Value not required)
            if (!ctrl.Visible)
                return true;

            // When called from OK the message is forced on. Otherwise UseDefault leaves the choice
            // to MyGUI.CheckNumber.
            TriState showMessageBox = TriState.UseDefault;
            if (b) showMessageBox = TriState.False;
            if (showError) showMessageBox = TriState.True;

            // Only tbValue is validated. Any other text box gets a debug message and fails.
            if (ctrl.Name == "tbValue")
            {
                switch (_typeString)
                {
                    case "System.Double":
                        return MyGUI.CheckNumber(ref ctrl, DOUBLE_MIN_VALUE, DOUBLE_MAX_VALUE, showMessageBox, this.digitsAfterDecimal);
                    case "System.Int16":
                        return MyGUI.CheckNumber(ref ctrl, short.MinValue, short.MaxValue, showMessageBox, 0);
                    case "System.Int32":
                    case "System.Integer":
                        // Whole numbers within ±100,000,000, with 0 decimals, for the other integer
                        // types.
                        return MyGUI.CheckNumber(ref ctrl, -100000000, 100000000, showMessageBox, 0);
                    default:
                        // String needs no check, so any text is accepted, even empty text.
                        return true;
                }
            }
            else
            {
                //Debug:
                Interaction.MsgBox("Error: CheckField: field '" + ctrl.Name + "' not supported", MsgBoxStyle.Exclamation, "CheckFieldError");
                return false;
            }
        }

        #endregion

        private void tbValue_Leave(System.Object sender, System.EventArgs e)
        {
            //Validate input values
            TextBox ctrl = sender as TextBox;
            // Checks on leaving the box without forcing a message. The result is ignored, so the
            // user can move on, and OK checks again.
            CheckField(ctrl, false);
        }

        /// <summary>
        /// Runs after the caller could fill comboBoxValues, so an empty list is caught here.
        /// </summary>
        private void FormGetValue_Load(System.Object sender, System.EventArgs e)
        {
            //Disable empty combobox
            if (comboBoxValues != null && comboBoxValues.Items.Count == 0)
                comboBoxValues.Enabled = false;

            MyGUI.SetFormLocationByMouse(this);
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
    }

    /// <summary>
    /// Plain holder for a column's name, unit type name and units. The parameterless constructor
    /// leaves all three null.
    /// </summary>
    public class ColumnInfo
    {
        public string ColumnName;
        public string UnitTypeName;
        public string Units;

        public ColumnInfo()
        {
        }

        public ColumnInfo(string columnName, string unitTypeName, string units)
        {
            ColumnName = columnName;
            UnitTypeName = unitTypeName;
            Units = units;
        }
    }
}
