/*
 * A node of a frame's top or bottom profile: the point where two profile segments meet, kept with
 * the frame by its id and number, with its distance from the frame's side (DLR) and the ridge
 * standing on it, the segments meeting at it, and what the calculators found about the vertical
 * stud and perpendicular segments there.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class ProfileNode
    {
        public string UID { get; set; }

        public int Number { get; set; }

        /// <summary>Distance of the node from the frame's left or right side.</summary>
        public double DLR { get; set; }

        public bool Deleted { get; set; }

        public Ridge Ridge { get; set; }

        public bool IsHighestRidge { get; set; }

        /// <summary>
        /// A copy of this node that keeps the UID of the node it replaces (as the frame segments' CloneWithUID do),
        /// so the members recorded under that UID stay with it.
        /// </summary>
        public T CloneWithUID<T>(T additionalData) where T : ProfileNode
        {
            var retVal = (T)MemberwiseClone();
            retVal.UID = additionalData.UID;
            return retVal;
        }
        /// <summary>The profile segment ending at the node from the left, and the one starting from it to the right.</summary>
        public string LeftSegmentUID { get; set; }

        public string RightSegmentUID { get; set; }

        /// <summary>Half the pitch a vertical member standing on the node is cut to.</summary>
        public double HalfPitchForVertical { get; set; }

        public bool NeedsVerticalStud { get; set; }

        /// <summary>Set when a segment meeting at the node is perpendicular to the frame's horizontal.</summary>
        public PerpendicularSegmentsProfileNodeData PerpendicularInfo { get; set; }
    }
}
