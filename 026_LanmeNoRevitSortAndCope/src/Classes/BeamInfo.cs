/*
 * Bundles a beam with its location curve and a line form of it, stored exactly as the caller
 * passes them.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.SortAndCope.Classes
{
    public class BeamInfo
    {
        public FamilyInstance Beam;
        public Curve LC;
        public Line LL;

        public BeamInfo(FamilyInstance beam, Curve locationCurve, Line locationLine)
        {
            this.Beam = beam;
            this.LC = locationCurve;
            this.LL = locationLine;
        }
    }
}
