/*
 * How a header (or top support header) is framed: its type, the custom connection laying out its
 * members, and whether it is framed like a skylight's and rotated by the frame's slope.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningHeaderSettings
    {
        public OpeningHeaderType HeaderType { get; set; }

        public CustomConnectionBase CustomConnection { get; set; }

        public bool IsSkylightLike { get; set; }

        public bool RotateBySlope { get; set; }
    }
}
