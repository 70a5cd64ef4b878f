/*
 * Stores a direction vector and a flag for offsetting separately; the constructor fixes both, and
 * their setters are private.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class Offset
    {
        public Offset(XYZ direction, bool offsetSeparately)
        {
            this.Direction = direction;
            this.OffsetSeparately = offsetSeparately;
        }

        public XYZ Direction { get; private set; }

        public bool OffsetSeparately { get; private set; }
    }
}
