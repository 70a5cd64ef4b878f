/*
 * The siding and sheathing trimming and blocked area, element naming and nailer marking settings of
 * an advanced configuration, as the CNC export reads them; saved with the configuration.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class AdvancedConfigVM
    {
        public SidingTrimmingConfig SidingTrimmingSettings { get; set; }

        public SidingBlockedAreaConfig SidingBlockedArea { get; set; }

        public ElementIdNameConfig ElementIdNameSettings { get; set; }

        public NailersMarkingConfig NailersMarkingSettings { get; set; }

        public SheathingTrimmingConfiguration SheathingTrimmingSettings { get; set; }

        public SheetingBlockedAreaConfig SheethingBlockedArea { get; set; }

        /// <summary>Fills the settings above that a configuration read back lacks.</summary>
        private void AddMissingExportConfigItems()
        {
            SidingTrimmingSettings ??= new SidingTrimmingConfig();
            SidingBlockedArea ??= new SidingBlockedAreaConfig();
            ElementIdNameSettings ??= new ElementIdNameConfig();
            ElementIdNameSettings.AddMissingConfigItems();
            NailersMarkingSettings ??= new NailersMarkingConfig();
            NailersMarkingSettings.AddMissingConfigItems();
            SheathingTrimmingSettings ??= new SheathingTrimmingConfiguration();
            SheathingTrimmingSettings.AddMissingConfigItems();
            SheethingBlockedArea ??= new SheetingBlockedAreaConfig();
            SheethingBlockedArea.AddMissingConfigItems();
        }
    }
}
