/*
 * Shows a modal prompt for one value whose editor depends on a .NET type: a check box for Boolean,
 * a text box for string and numeric types, and three drop-down lists that the caller fills and
 * reads through public fields. The constructors chain down to the parameterless one, which builds
 * and localizes the controls; the typed constructor then stores the type name that the OK handler
 * and validation switch on. OK validates the text box, copies the entry as a string into
 * ReturnValue and closes with DialogResult.OK, while Cancel closes without touching it. On load
 * the form moves near the mouse.
 */
#pragma warning disable IDE0028, CA1416, CA1512, CA2208

using Autodesk.Revit.UI.Selection;

using System;
using System.Windows.Forms;

using Ac.Mui;

using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;

using Microsoft.VisualBasic;

namespace LanmeNo.Revit.Extentions.Common.Controls;

public partial class FormGetValueComboBoxEPPx3 : Form, IF1Help
{
    private Type _type;
    /// <summary>
    /// Full type name such as "System.Double"; the constructor, the OK handler and CheckField each
    /// switch on it, so a type added to one switch must be added to the others.
    /// </summary>
    private string _typeString;

    /// <summary>
    /// Bounds passed to MyGUI.CheckNumber for Double entries; Int16 entries use the Int16 range
    /// and other integer entries ±100000000 instead.
    /// </summary>
    private const double DOUBLE_MIN_VALUE = -1.0E+18;
    private const double DOUBLE_MAX_VALUE =  1.0E+18;

    public string ReturnValue = "";
    /// <summary>
    /// Decimal places allowed for Double entries; set it before the user presses OK, since
    /// CheckField reads it on every check.
    /// </summary>
    public int digitsAfterDecimal = 2;

    public FormGetValueComboBoxEPPx3()
    {
        InitializeComponent();

        if (!DesignMode)
        {
            Localization.SetControlsText(this);

            // Добавить в форму кнопку Открыть help:
            HelpRequested += OpenHelp;
        }
    }

    public FormGetValueComboBoxEPPx3(string formCaption, Type valueType, string labelCaption) : this(formCaption, valueType)
    {
        labelValue.Text = labelCaption;
    } // public FormGetValueComboBoxEPPx3(string formCaption, Type valueType, string labelCaption)

    public FormGetValueComboBoxEPPx3(string formCaption, Type valueType) : this()
    {
        // valueType must not be null, as ToString is called on it next. For a type missing from
        // the switch no editor becomes visible, validation passes because tbValue is hidden, and
        // OK returns an empty ReturnValue.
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
        } //switch (... )
        
        Text = formCaption;
    } // public FormGetValueComboBoxEPPx3(string formCaption, Type valueType)

    public FormGetValueComboBoxEPPx3(string formCaption, DataGridViewCell oCell1) : this(
        formCaption,
        oCell1.ValueType)
    {
    }

    #region Buttons & CheckFields

    private void buttonOK_Click(object sender, EventArgs e)
    {
        if (!CheckFields(true))
            return;

        switch (_typeString)
        {
            case "System.Boolean":
                // Boolean.ToString gives "True" or "False".
                ReturnValue = checkBoxValue.Checked.ToString();
                break;
            case "System.String":
                ReturnValue = tbValue.Text;
                break;
            case "System.Double":
                ReturnValue = tbValue.Text;
                break;
            case "System.Int32":
            case "System.Int16":
            case "System.Integer":
                ReturnValue = tbValue.Text;
                break;
        } //switch (_typeString)

        DialogResult = DialogResult.OK;
        Close();
    } // private void buttonOK_Click(object sender, EventArgs e)

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    } // private void buttonCancel_Click(object sender, EventArgs e)

    private bool CheckFields(bool showError)
    {
        bool Result = true;

        // Check Controls
        Result &= CheckField(tbValue, showError);

        return Result;
    } // private bool CheckFields(bool showError)

    private bool CheckField(TextBox ctrl, bool showError)
    {
        if (ctrl.Visible == false)
            return true; // Чтобы не ругалась среда, если не заполнены скрытые поля

        bool valueSnapshot = false;
        TriState ts = TriState.UseDefault;
        if (valueSnapshot == true) // можно не использовать, т.к. установлено в false выше
            ts = TriState.False;

        // Only when showError is set does ts become TriState.True; the Leave handler passes false,
        // which leaves TriState.UseDefault.
        if (showError == true)
            ts = TriState.True;

        if (ctrl.Name == "tbValue")
        {
            switch (_typeString)
            {
                case "System.Double":
                    return MyGUI.CheckNumber(ref ctrl, DOUBLE_MIN_VALUE, DOUBLE_MAX_VALUE, ts, digitsAfterDecimal);
                case "System.Int16":
                    return MyGUI.CheckNumber(ref ctrl, short.MinValue, short.MaxValue, ts, 0);
                case "System.Int32":
                case "System.Integer":
                    return MyGUI.CheckNumber(ref ctrl, -100000000, 100000000, ts, 0);
                default:
                    return true;
            } //switch (... )
        } // if (ctrl.Name == "tbValue")
        else
        {
            // Any text box other than tbValue reaches this message and then returns false.
            Interaction.MsgBox("Error: CheckField: field '" + ctrl.Name + "' not supported", MsgBoxStyle.Exclamation, "CheckFieldError");
        }
        return false;
    } // private bool CheckField(TextBox ctrl, bool showError)

    private void tbValue_Leave(object sender, EventArgs e)
    {
        TextBox ctrl = sender as TextBox;
        // The result is ignored here, so leaving the field never blocks focus; only the OK handler
        // stops the form closing on a failed check.
        CheckField(ctrl, false);
    }

    #endregion

    private void FormGetValue_Load(object sender, EventArgs e)
    {
        // Only the first drop-down is disabled when empty; comboBoxValues1 and comboBoxValues2
        // stay enabled whatever they hold.
        if (comboBoxValues != null)
            if (!(comboBoxValues.Items.Count > 0))
                comboBoxValues.Enabled = false;

        MyGUI.SetFormLocationByMouse(this);
    }

    public void OpenHelp(object sender, HelpEventArgs hlpevent)
    {
        ConfigAppDomain.ShowHelp();
    }
}
