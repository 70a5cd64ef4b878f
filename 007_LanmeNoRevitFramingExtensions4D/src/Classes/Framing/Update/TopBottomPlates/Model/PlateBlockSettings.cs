/*
 * How the plates of a plate block are placed and cut: whether they stay level on a sloped profile
 * instead of turning with it, how many of them run uncut through an opening, and how they are cut
 * with the studs.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    public class PlateBlockSettings
    {
        public bool DoNotRotateBySlope { get; set; }

        public int CountOfUncutPlatesThroughOpening { get; set; }

        public BridgingCutType CutType { get; set; }
    }
}
