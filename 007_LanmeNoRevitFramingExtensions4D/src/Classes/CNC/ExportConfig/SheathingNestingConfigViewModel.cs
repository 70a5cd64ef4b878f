/*
 * The sheathing nesting settings as the Sheathing Nesting tab edits them; GetNestingConfig gives
 * them back to be saved with the configuration.
 */
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SheathingNestingConfigViewModel : BindableBase
    {
        private readonly SheathingNestingConfig _config;

        public SheathingNestingConfigViewModel(SheathingNestingConfig config)
        {
            _config = config ?? new SheathingNestingConfig();
        }

        public SheathingNestingConfig GetNestingConfig() => _config;
    }
}
