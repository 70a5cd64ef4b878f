/*
 * Provides a WPF binding whose source is always Properties.Settings.Default in two-way mode, so a
 * control bound with or without a path both reads and writes that setting.
 */
using System.Windows.Data;
using LanmeNo.Revit.Extentions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class SettingBindingExtension : Binding
    {
        public SettingBindingExtension()
        {
            Initialize();
        }
        public SettingBindingExtension(string path)
            : base(path)
        {
            Initialize();
        }

        private void Initialize()
        {
            Source = Properties.Settings.Default;
            Mode = BindingMode.TwoWay;
        }
    }
}
