/*
 * The planes, across the frame's left-to-right direction, that bound the zone above an opening
 * where its top cripples stand: the ends of its headers (of the header beams placed), else the
 * outer faces of its top cripples. Studs between openings that fall in this zone are moved out of
 * it. Written from BridazoStudsCalculator, after HorizontalOpeningBoundsProvider.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds;

public class HorizontalOpeningBoundsByTopCrippleZoneProvider
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;

    public HorizontalOpeningBoundsByTopCrippleZoneProvider(TotalFrame frame, Document doc)
    {
        _frame = frame;
        _doc = doc;
    }

    /// <summary>The planes bounding the opening's top cripple zone, left then right; null without headers or cripples.</summary>
    public TwoBoundingPlanes GetOpeningBound(FrameOpening opening)
    {
        try
        {
            XYZ leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            List<XYZ> points = EndPoints(opening.GetHeaderBeams(_doc));
            if (!points.Any())
            {
                List<FamilyInstance> cripples = opening.GetTopCrippleBeams(_doc);
                points = cripples.SelectMany(c =>
                {
                    XYZ p = c.GetLocationCurveCurve()?.GetEndPoint(0);
                    double half = FramingBeamUtils.GetB(c) / 2;
                    return p == null ? new List<XYZ>() : new List<XYZ> { p - leftToRight * half, p + leftToRight * half };
                }).ToList();
            }
            if (!points.Any())
            {
                return null;
            }

            XYZ left = points.OrderBy(p => p.DotProduct(leftToRight)).First();
            XYZ right = points.OrderBy(p => p.DotProduct(leftToRight)).Last();
            return new TwoBoundingPlanes(PlaneUtils.NewPlane(leftToRight, left), PlaneUtils.NewPlane(leftToRight, right));
        }
        catch
        {
            return null;
        }
    }

    private static List<XYZ> EndPoints(IEnumerable<FamilyInstance> beams)
    {
        return beams.Select(b => b?.GetLocationCurveCurve()).Where(c => c != null && c.IsBound)
            .SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
    }
}
