/*
 * Selects which siding nailing command is written, FST, NPA or both; Both is first and so the
 * default.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SidingNailingCommand
    {
        [Localized("globalCaptionBoth", "Both")]
        Both,
        [Localized("globalCaptionFST", "FST")]
        FST,
        [Localized("globalCaptionNPA", "NPA")]
        NPA,
        // Names the CNC export uses for the same values: NPA the nail points, FST the nailing features.
        NailsAndNailingFeatures = Both, NailPoints = NPA, NailingFeatures = FST
    }
}
