/*
 * Decides whether a splitting line really cuts a part. It projects the line onto the plane of the
 * part's outer profile and counts crossings with the outer and inner profile curves. The
 * constructor reads the profile, inner profiles and plane once; if that throws, the fields stay
 * null and later calls fall into their catch blocks. Intersects treats hits that lie only on
 * profile curve endpoints as touches, unless a shifted-copy test shows the line has the part on
 * both sides. IntersectsInOnePoint keeps non-crossing curves that meet the outer profile exactly
 * once and join a crossing curve, and flags them as inner splitting curves.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.OtherElements;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;

public class PartProfileWithInnerProfilesIntersector : IIntersectionCheck
{
    private Part _part;

    private FrameVectorBase _fv;

    private readonly List<Curve> _partProfile;

    private readonly List<List<Curve>> _partInnerProfiles;

    private readonly Plane _partPlane;

    public PartProfileWithInnerProfilesIntersector(Part part, FrameVectorBase fv)
    {
        try
        {
            _part = part;
            _fv = fv;
            _partProfile = PartAnalyzer.GetPartProfile(part, fv, out _partInnerProfiles);
            // The plane passes through the first profile curve's start point with the frame
            // normal; an empty profile throws here and leaves the plane null.
            _partPlane = Plane.CreateByNormalAndOrigin(fv.Normal, _partProfile.First().GetEndPoint(0));
        }
        catch
        {
            
        }
    }

    public bool Intersects(Line line)
    {
        Curve projected;
        try
        {
            // Projecting onto the profile plane lets the line and the planar profile curves be
            // intersected on the same plane.
            projected = ProjectionUtils.CurveProjectionOnPlane(line, _partPlane);
            var intersections = _partProfile.Select(x =>
                new
                {
                    Intersection = IntersectionUtils.GetCurvesIntersectionPoint(LengthenProfileCurve(x), projected),
                    IntersectedProfileCurve = x
                }).Where(x => x.Intersection != null).ToList();
            // When every hit sits on an endpoint of its profile curve, the line only passes
            // through corners, so those hits are cleared unless the shifted-copy test says
            // otherwise; an empty hit list also passes All, and clearing it changes nothing.
            if (intersections.All(x => CurveUtils.IsPointEqualToAnyOfCurveEndPoints(x.IntersectedProfileCurve, x.Intersection)))
            {
                if (!IsSpecialCalseOfIntersection(projected)) intersections.Clear();
            }
            // Two or more real outer crossings mean the line enters and leaves the outer boundary.
            if (intersections.Count >=2 ) return true;
            if (_partInnerProfiles?.Any() == true)
            {
                // For inner profiles, hits on curve endpoints are excluded outright rather than
                // tested with the shifted copies.
                var moreIntersections = _partInnerProfiles
                    .SelectMany((x) => x)
                    .Select(x => new
                    {
                        Intersection = IntersectionUtils.GetCurvesIntersectionPoint(LengthenProfileCurve(x), projected),
                        IntersectedProfileCurve = x
                    })
                    .Where(x => x.Intersection != null && !CurveUtils.IsPointEqualToAnyOfCurveEndPoints(x.IntersectedProfileCurve, x.Intersection))
                    .ToList();
                // Two inner hits count as a cut, and so does one inner hit with at least one outer
                // hit, such as a line running from the outer edge into an opening.
                if (moreIntersections.Count >= 2 || 
                    (moreIntersections.Count == 1 && intersections.Count > 0)) return true;
            }
        }
        catch
        {
        }

        // Also reached when any step throws.
        return false;
    }
    private bool IsSpecialCalseOfIntersection(Curve projected) 
    {
        Curve oneSide;
        Curve otherSide;
        XYZ distancingMove = null;
        var vector = projected.GetVectorOfCurve();
        if ((_fv.BottomToTop.IsVectorsEqualAnySide(vector)))
        {
            distancingMove = _fv.LeftToRight;
        }
        else
        {
            distancingMove = _fv.BottomToTop;
        }
        if (distancingMove != null)
        {
            var oneSideTransform = Transform.CreateTranslation(distancingMove * 0.16);
            var otherSideTransform = Transform.CreateTranslation(distancingMove.Negate() * 0.16);
            oneSide = projected.CreateTransformed(oneSideTransform);
            otherSide = projected.CreateTransformed(otherSideTransform);
            return _partProfile.Any((x) => IntersectionUtils.GetCurvesIntersectionPoint(LengthenProfileCurve(x), oneSide) != null) &&
                _partProfile.Any((x) => IntersectionUtils.GetCurvesIntersectionPoint(LengthenProfileCurve(x), otherSide) != null);
        }
        return false;
    }

    public List<SplittingCurve> IntersectsInOnePoint(List<SplittingCurve> crossingCurves, List<SplittingCurve> allCurves)
    {
        var ret = new List<SplittingCurve>();
        // Curves not already crossing; Except relies on SplittingCurve equality.
        var nonCrossingCurves = allCurves.Except(crossingCurves).ToList();
        try
        {
            if (crossingCurves.Any())
            {
                var w = new List<SplittingCurve>();
                foreach (var nonCrossingCurve in nonCrossingCurves)
                {
                    var c = nonCrossingCurve.SplitCurve;
                    var projected = ProjectionUtils.CurveProjectionOnPlane(c, _partPlane);

                    var intersections = _partProfile.Select(x =>
                        new
                        {
                            Intersection = IntersectionUtils.GetCurvesIntersectionPoint(LengthenProfileCurve(x), projected),
                            IntersectedProfileCurve = x
                        }).Where(x => x.Intersection != null).ToList();
                    // Corner-only hits are cleared here without the shifted-copy test used in
                    // Intersects.
                    if (intersections.All(x =>CurveUtils.IsPointEqualToAnyOfCurveEndPoints(x.IntersectedProfileCurve, x.Intersection)))
                    {
                        intersections.Clear();
                    }
                    // Exactly one real crossing means the curve enters the part and stops inside
                    // it.
                    if (intersections.Count == 1)
                    {
                        w.Add(nonCrossingCurve);
                    }
                }

                foreach (var crossigCurve in crossingCurves)
                {
                    // A candidate joined to several crossing curves within 0.031 is added once per
                    // match; the Distinct below removes the repeats.
                    ret.AddRange(w.Where(x =>
                        CurveUtils.GetConnectionPoint(x.SplitCurve, crossigCurve.SplitCurve, 0.031) != null));
                }
                ret = ret.Distinct().ToList();
            }
        }
        catch {
            // On failure an empty list is returned and no curve is flagged.
            return new List<SplittingCurve>();
        }
        // Sets the flag on the returned SplittingCurve objects themselves, so the caller's lists
        // see the change.
        ret.ForEach(x => x.IsInnerSplittingCurve = true);
        return ret;
    }

    /// <summary>
    /// Returns each curve that connects to at least one other within 0.031, in the order first
    /// found. For curves A, B and C where only A and C connect, pair (0,2) adds index 0, then index
    /// 2, giving [A, C].
    /// </summary>
    private List<SplittingCurve> GetConnectedCurvesWithTolerance(List<SplittingCurve> inputList)
    {
        var result = new List<SplittingCurve>();
        var connectedIndices = new List<int>();

        for (int i = 0; i < inputList.Count; i++)
        {
            for (int j = i + 1; j < inputList.Count; j++)
            {
                var conPoint = CurveUtils.GetConnectionPoint(inputList[i].SplitCurve, inputList[j].SplitCurve,
                    0.031);
                if (conPoint != null)
                {
                    if (connectedIndices.All(x => x != i))
                    {
                        connectedIndices.Add(i);
                    }
                }

                if (conPoint != null && connectedIndices.All(x => x != j))
                {
                    connectedIndices.Add(j);
                }
            }
        }

        foreach (var index in connectedIndices)
        {
            result.Add(inputList[index]);
        }

        return result;
    }

    private Curve LengthenProfileCurve(Curve curve)
    {
        // Returns the curve unchanged, so every intersection test uses profile curves at their
        // real length.
        return curve;
    }
}
