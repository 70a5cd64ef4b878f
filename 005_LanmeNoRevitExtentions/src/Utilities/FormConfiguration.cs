using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Moves a dialog's settings between a name-to-value dictionary and the controls mapped to the
    /// same names: a text box holds the value as text, a check box or radio button as its checked
    /// state. Names without a mapped control, or controls of other kinds, are left alone.
    /// </summary>
    public static class FormConfiguration
    {
        public static void SetControlValues(Dictionary<string, object> values, Dictionary<string, Control> controls)
        {
            foreach (var pair in controls)
            {
                if (!values.TryGetValue(pair.Key, out object value) || value == null)
                {
                    continue;
                }
                switch (pair.Value)
                {
                    case TextBox textBox:
                        textBox.Text = Convert.ToString(value);
                        break;
                    case CheckBox checkBox:
                        checkBox.Checked = Convert.ToBoolean(value);
                        break;
                    case RadioButton radioButton:
                        radioButton.Checked = Convert.ToBoolean(value);
                        break;
                }
            }
        }

        public static void GetControlValues(ref Dictionary<string, object> values, Dictionary<string, Control> controls)
        {
            foreach (var pair in controls)
            {
                switch (pair.Value)
                {
                    case TextBox textBox:
                        values[pair.Key] = textBox.Text;
                        break;
                    case CheckBox checkBox:
                        values[pair.Key] = checkBox.Checked;
                        break;
                    case RadioButton radioButton:
                        values[pair.Key] = radioButton.Checked;
                        break;
                }
            }
        }
    }
}
