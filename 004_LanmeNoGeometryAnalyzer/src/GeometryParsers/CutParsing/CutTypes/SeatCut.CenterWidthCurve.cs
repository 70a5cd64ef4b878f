/*
 * The seat's centre line across its width: from the middle of its reference-side edge to the
 * middle of the edge across from it, so its middle point is the centre of the seat face. The BTL
 * writer starts its side probes there.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public partial class SeatCut
{
    /// <summary>Null without both width edges or when they share a middle point.</summary>
    public Curve CenterFaceCenterWidthCurve
    {
        get
        {
            if (BottomSideCenterFaceCurve == null || TopSideCenterFaceCurve == null)
            {
                return null;
            }

            XYZ a = BottomSideCenterFaceCurve.Evaluate(0.5, true);
            XYZ b = TopSideCenterFaceCurve.Evaluate(0.5, true);
            return a.IsAlmostEqualTo(b) ? null : Line.CreateBound(a, b);
        }
    }
}
