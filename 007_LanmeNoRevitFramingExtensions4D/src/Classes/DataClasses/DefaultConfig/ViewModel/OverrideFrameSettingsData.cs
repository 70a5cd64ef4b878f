/*
 * Mutable holder for frame override choices: three override flags plus four plate and pad counts.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public class OverrideFrameSettingsData
    {
        public bool OverrideSettings { get; set; }

        public bool OverrideBottomPlateSettings { get; set; }

        public int TopPlateCount { get; set; }

        public int BottomPlateCount { get; set; }

        public bool OverrideBottomPadSettings { get; set; }

        public int BottomPadPlateCount { get; set; }

        public int BottomPadRowCount { get; set; }

        public OverrideFrameSettingsData()
        {
        }

        /// <summary>
        /// Only the three flags are read, so nonzero counts with every flag false still give false.
        /// </summary>
        public bool IsAnySettingActive()
        {
            return OverrideSettings || OverrideBottomPlateSettings || OverrideBottomPadSettings;
        }
    }
}
