/*
 * Adds a group name and a Windows Forms grid cell-change handler to a rule parameter provider.
 */
using System.Windows.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public interface IRuleParameterProviderExtended : IRuleParameterProvider
    {
        void CellValueChanged(object sender, DataGridViewCellEventArgs e);
        string GroupName { get; set; }
    }
}
