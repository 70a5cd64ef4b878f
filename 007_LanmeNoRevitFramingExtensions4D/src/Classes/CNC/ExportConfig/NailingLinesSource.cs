/*
 * Selects whether nailing lines are taken from the stored configuration or from the model itself.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum NailingLinesSource
    {
        [LocalizationKey("globalCaptionConfiguration", "Configuration")]
        Configuration,
        [LocalizationKey("globalCaptionModel", "Model")]
        Model,
        // Names the CNC export uses for the same values.
        None = Configuration, Family = Model, FromPartInfo = Model
    }
}
