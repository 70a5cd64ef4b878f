using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>The dialog around ConfigureRulesControl: the rules of the library location, under the caption.</summary>
    public class ConfigureRulesForm : Form
    {
        private readonly ConfigureRulesControl _configureRulesControl = new ConfigureRulesControl { Dock = DockStyle.Fill };

        public ConfigureRulesForm(UIApplication uiApp, string caption, string libraryLocation)
        {
            Text = caption;
            Controls.Add(_configureRulesControl);
            _configureRulesControl.Init(uiApp, libraryLocation);
        }
    }
}
