/*
 * Finds where a member of an opening (trimmer, cripple) placed from a point along a direction first
 * meets the frame: the top and bottom plates, the support noggings above openings and, as the caller
 * asks, the headers and sills of the openings. Written from its callers (OpeningOverlayManager holds
 * it; the trimmer, cripple and ridge updaters ask it). The hit is taken on the members' location
 * lines within the frame plane; the callers then apply the flange of the member that was hit.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;

public class OpeningIntersector
{
    private const double Tolerance = 1e-6;

    private readonly TotalFrame _frame;
    private readonly Document _doc;
    private List<LineAndFamilyInstance> _plates = new();

    public OpeningIntersector(TotalFrame frame, Document doc)
    {
        _frame = frame;
        _doc = doc;
    }

    /// <summary>While false, no intersection is searched and every call answers null.</summary>
    public bool CheckIntersections { get; set; }

    /// <summary>The noggings placed above openings as supports; they stop members like plates.</summary>
    public List<LineAndFamilyInstance> SupportNoggings { get; set; } = new();

    /// <summary>Takes the frame's top and bottom plates as they stand now; the support noggings are emptied.</summary>
    public void Init()
    {
        _plates = _frame.GetAllBottomPlateBeams(_doc).Select(x => new LineAndFamilyInstance(x, StudType.BottomStud))
            .Concat(_frame.GetAllTopPlateBeams(_doc).Select(x => new LineAndFamilyInstance(x, StudType.TopStud)))
            .Where(x => x.Line != null).ToList();
        SupportNoggings = new List<LineAndFamilyInstance>();
    }

    /// <summary>Forgets the plates and the support noggings.</summary>
    public void InitEmpty()
    {
        _plates = new List<LineAndFamilyInstance>();
        SupportNoggings = new List<LineAndFamilyInstance>();
    }

    /// <summary>
    /// The first member met going from start along direction (the point lies on the ray, in the plane of
    /// the given normal). Plates and support noggings are always searched; the headers and sills of the
    /// other openings when intersectWithBeams; of the opening itself its top support header, its header
    /// (triangle or sloped header) and its sill (triangle or sloped sill) as the flags say.
    /// </summary>
    public PointAndElement IntersectWithElement(XYZ start, XYZ direction, XYZ normal, string openingUid, StudType studType,
        bool toTopSupportHeader = false, bool isTriangleHeader = false, bool isTriangleSill = false,
        bool intersectWithBeams = false, bool isSlopedHeader = false, bool isSlopedSill = false)
    {
        if (!CheckIntersections || start == null || direction == null || normal == null)
            return null;

        var candidates = _plates.Concat(SupportNoggings ?? new List<LineAndFamilyInstance>())
            .Select(x => x.FamilyInstance).ToList();
        foreach (var opening in _frame.FrameOpenings ?? new List<FrameOpening>())
        {
            bool isOwn = opening?.OpeningInfo?.OpeningUID == openingUid;
            if (!isOwn && intersectWithBeams)
            {
                AddBeams(candidates, opening.OpeningHeader?.GetAllBeams(_doc));
                AddBeams(candidates, opening.OpeningSill?.GetAllBeams(_doc));
            }
            else if (isOwn)
            {
                if (toTopSupportHeader)
                    AddBeams(candidates, opening.TopSupportHeader?.GetAllBeams(_doc));
                if (isTriangleHeader || isSlopedHeader)
                    AddBeams(candidates, opening.OpeningHeader?.GetAllBeams(_doc));
                if (isTriangleSill || isSlopedSill)
                    AddBeams(candidates, opening.OpeningSill?.GetAllBeams(_doc));
            }
        }

        return Nearest(start, direction.Normalize(), normal.Normalize(), candidates);
    }

    /// <summary>
    /// The first member met going from start along direction, the headers and sills of the other openings
    /// included (the edge of an opening above or below); includeOwnOpening adds the opening's own header and sill.
    /// </summary>
    public PointAndElement IntersectWithElementOrOpeningEdgeHeader(XYZ start, XYZ direction, string openingUid, StudType studType,
        XYZ normal, bool includeOwnOpening)
    {
        return IntersectWithElement(start, direction, normal, openingUid, studType, false, false, false, true,
            includeOwnOpening, includeOwnOpening);
    }

    private static void AddBeams(List<FamilyInstance> candidates, List<FamilyInstance> beams)
    {
        if (beams != null)
            candidates.AddRange(beams.Where(x => x != null && candidates.All(c => c?.Id != x.Id)));
    }

    /// <summary>
    /// Each member's location line is met by the ray within the frame plane; the nearest hit ahead of the
    /// start that falls on the member's length is taken.
    /// </summary>
    private static PointAndElement Nearest(XYZ start, XYZ direction, XYZ normal, List<FamilyInstance> candidates)
    {
        PointAndElement nearest = null;
        double nearestT = double.MaxValue;
        foreach (var beam in candidates)
        {
            var line = beam?.GetLocationCurveLine();
            if (line == null || !line.IsBound)
                continue;
            var p0 = line.GetEndPoint(0);
            var u = line.GetEndPoint(1) - p0;
            var denominator = direction.CrossProduct(u).DotProduct(normal);
            if (System.Math.Abs(denominator) < Tolerance)
                continue;
            var w = p0 - start;
            var t = w.CrossProduct(u).DotProduct(normal) / denominator;
            var s = w.CrossProduct(direction).DotProduct(normal) / denominator;
            if (t <= Tolerance || s < -Tolerance || s > 1 + Tolerance || t >= nearestT)
                continue;
            nearestT = t;
            nearest = new PointAndElement(start + direction * t, beam);
        }

        return nearest;
    }
}
