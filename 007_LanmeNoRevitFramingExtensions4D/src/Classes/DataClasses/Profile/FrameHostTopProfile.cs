/*
 * The directions of the frame host's top at its left and right ends, as the stud line work reads
 * them (StudLineModifier cuts studs of a frame whose two top directions differ). Null until set by
 * the framing run that knows the host profile.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class FrameHostTopProfile
    {
        private const double Tolerance = 1e-9;

        public XYZ LeftTopVector { get; set; }

        public XYZ RightTopVector { get; set; }

        /// <summary>Both directions are known and they differ.</summary>
        public bool LeftTopVectorNotEqualsRightTopVector =>
            LeftTopVector != null && RightTopVector != null && !LeftTopVector.IsAlmostEqualTo(RightTopVector, Tolerance);
    }
}
