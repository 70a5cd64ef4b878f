/*
 * Selects the trimming operation, PSG or PAF; captions use the Localized attribute from the
 * orientation form namespace.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TrimmingOperationType
    {
        [Localized("globalCaptionPSG", "PSG")] PSG,
        [Localized("globalCaptionPAF", "PAF")] PAF,
        // Names the CNC export uses for the same values.
        PSGref = PSG, PAFref = PAF
    }
}
