/*
 * Which plates of a profile a split cuts: every plate row, or only the row its settings name
 * (SettingsConstants.PlateNumber / PlateRowNumber).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public enum SplitPlateTypes
    {
        All,
        OneWithNumber
    }
}
