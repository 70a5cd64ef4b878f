using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// The row above a settings form that lists the saved configurations in a drop-down.
    /// </summary>
    public class ControlMulticonfiguration : UserControl
    {
        public ComboBox _comboBoxSavedConfiguration;

        public ControlMulticonfiguration()
        {
            _comboBoxSavedConfiguration = new ComboBox();
            _comboBoxSavedConfiguration.Name = "_comboBoxSavedConfiguration";
            _comboBoxSavedConfiguration.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxSavedConfiguration.Dock = DockStyle.Left;
            Controls.Add(_comboBoxSavedConfiguration);
        }
    }
}
