/*
 * Limits nogging placement to everywhere, skipping openings, only at openings, or only at the
 * window, door or opening categories.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum NoggingPlacementLimits
    {
        All = 0,
        SkipOpenings = 1,
        OnlyOpenings = 2,
        OnlyWindowsCat = 3,
        OnlyDoorsCat = 4,
        OnlyOpeningsCat = 5,

    }
}
