/*
 * A frame beam a part is divided along, with the division profile the divided part takes there.
 * Only the profile data is used so far: PartSplittingUtils.SetDivisionProfile sets it on the part
 * maker's divide-volumes method (the profile type and how it is flipped).
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

public class BeamWithDivisionProfile
{
    public class DivisionProfileData
    {
        /// <summary>Whether the division takes a profile at all (otherwise the cut stays straight).</summary>
        public bool ApplyDivisionProfile { get; set; }

        /// <summary>The division profile's type; invalid when none is chosen.</summary>
        public ElementId DivisionProfile { get; set; } = ElementId.InvalidElementId;

        public bool FlipAcross { get; set; }

        public bool FlipAlong { get; set; }
    }
}
