/*
 * What the advanced export configuration window shows for the saw the export is made for: which
 * nodes of the tree it has, which tabs and which settings on them, the saw and the frame material;
 * and how each configuration read back is made ready for the window.
 */
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Holds settings and no logic, apart from ManageConfigurationItems. Each bool is an
    /// auto-property that stays false unless the caller sets it. CncSawType and FrameMaterial start
    /// at their enums' zero value.
    /// </summary>
    public class AdvancedExportSettingsVisibility
    {
        public CncType CncSawType { get; set; }

        public StructuralMaterialType FrameMaterial { get; set; }

        /// <summary>
        /// Node flags and the tab and setting flags below are independent here. Setting a node's
        /// flag to false changes none of its tab flags, so callers must set each flag they need.
        /// </summary>
        public bool ElementIdentificationTreeNodeVisible { get; set; }

        public bool ElementIdNameConfigTabVisibleWup { get; set; }

        public bool PanelsUserAttributesTabVisible { get; set; }

        public bool ElementsUserAttributesTabVisible { get; set; }

        public bool SheathingUserAttributesTabVisible { get; set; }

        public bool MainFrameTreeNodeVisible { get; set; }

        public bool AdditionalFramesTreeNodeVisible { get; set; }

        /// <summary>
        /// The Add... flags are plain bools like the ...Visible ones. They also default to false,
        /// so each tab they name must be turned on explicitly.
        /// </summary>
        public bool AddRotatedPlatesNailingTab { get; set; }

        public bool AddPadsNailingTab { get; set; }

        public bool AddPlatesSettingsTab { get; set; }

        public bool AddBottomPlatesNailingTab { get; set; }

        public bool AddTopPlatesNailingTab { get; set; }

        public bool MembraneNailingConfigTreeNodeVisible { get; set; }

        public bool InteriorSheatingNailingTreeNodeVisible { get; set; }

        public bool ExteriorSheatingNailingTreeNodeVisible { get; set; }

        public bool SheathingNestingTreeNodeVisible { get; set; }

        public bool SheetingTrimmingConfigTreeNodeVisible { get; set; }

        public bool SheetingTrimmingConfigTabControlCodeVisible { get; set; }

        public bool SheetingTrimmingConfigTabCommandCodeVisible { get; set; }

        public bool SheetingTrimmingCombineLayersVisible { get; set; }

        public bool SheetingTrimmingConfigTabOverlapingRoundHolesCommandCodeVisible { get; set; }

        public bool NailersMarkingConfigTabProviderVisible { get; set; }

        public bool SidingTrimmingConfigTreeNodeVisible { get; set; }

        public bool SidingTrimmingConfigTabControlCodeVisible { get; set; }

        public bool SidingTrimmingConfigTabCommandCodeVisible { get; set; }

        public bool SidingTrimmingConfigTabSawPositionVisible { get; set; }

        public bool SidingNailingConfigTreeNodeVisible { get; set; }

        /// <summary>
        /// This flag and BlockedAreaSheathingTabVisible are separate settings. Nothing here keeps
        /// the two in step.
        /// </summary>
        public bool SheetingTrimmingConfigTabBlockedAreaVisible { get; set; }

        public bool SheetingTrimmingTreatRoundEdgeHolesAsInnerVisible { get; set; }

        public bool SheetingTrimmingTreatOverlapingRoundHolesAsInnerVisible { get; set; }

        public bool SheetingTrimmingOverlapingRoundHolesCommandTypeVisible { get; set; }

        public bool SheetingTrimmingRoundHolesCommandTypeVisible { get; set; }

        public bool SheetingNominalSheathingWidthVisible { get; set; }

        public bool SidingNailingDeviceIndexVisible { get; set; }

        public bool SidingNailingNailsInBlockedAreaVisible { get; set; }

        public bool SidingNailingCommandTypeVisible { get; set; }

        public bool SheetingTrimmingRectangularHoleTrimOverrideSizeVisible { get; set; }

        public bool BlockedAreaTreeNodeVisible { get; set; }

        public bool BlockedAreaSheathingTabVisible { get; set; }

        public bool BlockedAreaSidingTabVisible { get; set; }

        /// <summary>Makes a configuration read back ready for the window: fills the settings missing from its file with the defaults.</summary>
        public void ManageConfigurationItems(AdvancedConfigVM configuration)
        {
            // A null configuration is skipped. Otherwise the object is changed in place: null
            // settings are filled, and an empty siding nailing list gets one new rule. The fills
            // use ??=, and the list is only replaced when empty. ElementIdNameConfig and
            // NailersMarkingConfig add only the item kinds they lack. A second call therefore adds
            // nothing.
            configuration?.AddMissingConfigItems();
        }
    }
}
