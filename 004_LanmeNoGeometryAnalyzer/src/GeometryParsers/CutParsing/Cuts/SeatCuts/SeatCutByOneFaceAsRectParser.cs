using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

/// <summary>
/// The by-one-face seats with their outline as a rectangle on the seat face (for machines that mill
/// a seat along its contour): the sides at the start and at the end, on the reference side and
/// across from it.
/// </summary>
public class SeatCutByOneFaceAsRectParser : ICutParser
{
    private readonly GeneralSeatCutByOneFaceParser _byOneFaceParser = new GeneralSeatCutByOneFaceParser();

    public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
    {
        try
        {
            var seats = _byOneFaceParser.Calculate(beamM, cut).OfType<SeatCut>().ToList();
            seats.ForEach(SetRectangle);
            return seats.Cast<ICut>().ToList();
        }
        catch
        {
        }

        return new List<ICut>();
    }

    internal static void SetRectangle(SeatCut seat)
    {
        XYZ n = seat.CutPositionPlane.Normal;
        XYZ across = n.CrossProduct(seat.AngleDir);
        if (across.DotProduct(seat.RightSidePlane.Normal) > 0)
            across = across.Negate();

        // The outline on the cut position plane, dropped along its normal onto the seat face.
        XYZ OnSeat(XYZ p) => p - n * ((p - seat.CenterFace.C).DotProduct(seat.CenterFace.N) / n.DotProduct(seat.CenterFace.N));
        XYZ p1 = OnSeat(seat.InsertionPoint);
        XYZ p2 = OnSeat(seat.InsertionPoint + seat.AngleDir * seat.CutLenght);
        XYZ p3 = OnSeat(seat.InsertionPoint + seat.AngleDir * seat.CutLenght + across * seat.CutWidth);
        XYZ p4 = OnSeat(seat.InsertionPoint + across * seat.CutWidth);

        seat.BottomSideCenterFaceCurve = Line.CreateBound(p1, p2);
        seat.RightSideCenterFaceCurve = Line.CreateBound(p2, p3);
        seat.TopSideCenterFaceCurve = Line.CreateBound(p3, p4);
        seat.LeftSideCenterFaceCurve = Line.CreateBound(p4, p1);
    }
}
