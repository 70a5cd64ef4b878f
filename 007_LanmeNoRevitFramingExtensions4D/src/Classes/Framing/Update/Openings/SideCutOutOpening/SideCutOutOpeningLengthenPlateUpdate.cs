/*
 * Holds how far a plate beside a side-cut opening is lengthened at each end, and which cripple
 * beam goes with that end. Both ends start as empty records, not null.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    public class LengthenPlatesNearSideCutOpening
    {
        public LengthenPlateNearSideCutOpening Start { get; set; }
            = new LengthenPlateNearSideCutOpening();

        public LengthenPlateNearSideCutOpening End { get; set; }
            = new LengthenPlateNearSideCutOpening();

        /// <summary>
        /// True when either end is non-null and has a non-zero distance. The cripple beam plays no
        /// part, so an end with a beam but a zero distance counts as no connection.
        /// </summary>
        public bool HasConnection() =>
            (Start != null && !DoubleUtilities.IsZero(Start.LengthenDistance)) ||
            (End != null && !DoubleUtilities.IsZero(End.LengthenDistance));
    }

    public class LengthenPlateNearSideCutOpening
    {
        public double LengthenDistance { get; set; }

        public Element CrippleBeam { get; set; }

        public LengthenPlateNearSideCutOpening() { }

        public LengthenPlateNearSideCutOpening(double lengthenDistance, Element crippleBeam)
        {
            LengthenDistance = lengthenDistance;
            CrippleBeam = crippleBeam;
        }
    }
}
