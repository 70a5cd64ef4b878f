/*
 * Derives an ArcCut from a single cylindrical cut face whose axis lies parallel to the plane of
 * the cut's beam side. GetArcTrimmedByCutPositionPlane rebuilds the cylinder's circle, cuts it
 * with that side plane and keeps the arc on the side of the chord's midpoint. Calculate takes the
 * chord length and depth from that arc. IsPossibleArcCut accepts only arcs shorter than a half
 * circle.
 */
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.BirdMouths.HipValleyBirdMouth;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;


using static LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils;
using static LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutsByDetailsHelperUtils;
using static LanmeNo.Geometry.Extensions.VectorExtentions;
using static LanmeNo.Geometry.LocationUtils;
using static LanmeNo.Geometry.CurveUtils;
using static LanmeNo.Geometry.AngleUtils;
using static LanmeNo.Geometry.FaceUtils;
using static LanmeNo.Geometry.IntersectionUtils;
using static LanmeNo.Geometry.LineUtils;
using static LanmeNo.Geometry.PlaneUtils;
using static LanmeNo.Geometry.PointUtils;
using static LanmeNo.Geometry.ProjectionUtils;
using static LanmeNo.Geometry.VectorUtils;
using static LanmeNo.Utilities.CollectionUtils;
using static LanmeNo.Utilities.DoubleUtilities;



namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ArcCuts
{
    public class ArcCutParser : ICutParser
    {
        public List<ICut> Calculate(IParsedElement beam, CutInfo cutInfo)
        {
            try
            {
                // Calculate does not repeat IsPossibleArcCut's half-circle test, so it also
                // measures longer arcs.
                var arc = GetArcTrimmedByCutPositionPlane(beam, cutInfo);
                if (arc != null)
                {
                    var centralPointOfArc = arc.GetMiddlePointOfCurve();
                    var bPlane = beam.BP.GetBoundingPlaneByPosition(cutInfo.Position);
                    // The arc's middle point is projected onto the side plane; that foot becomes
                    // the insertion point, and its distance to the middle point becomes the depth.
                    var pProOnPlane = bPlane.PointProjectionOnPlane(centralPointOfArc);
                    if (pProOnPlane != null)
                    {
                        // For example, a radius of 1 and a side plane 0.6 from the center put the
                        // chord ends 0.8 on either side, so CutLenght is 1.6 and CutDepth is 1 −
                        // 0.6 = 0.4.
                        var result = new ArcCut(cutInfo)
                        {
                            CutLenght = arc.GetEndPoint(0).DistanceTo(arc.GetEndPoint(1)),
                            CutPositionPlane = bPlane,
                            CutDepth = centralPointOfArc.DistanceTo(pProOnPlane),
                            InsertionPoint = pProOnPlane,
                            DepthPoint = centralPointOfArc,
                            DistanceFromStart1 = pProOnPlane.DistanceFromStart(beam.BP.StartPlaneForDistance),
                        };
                        return new List<ICut>() { result };
                    }
                }
            }

            catch (Exception ex1)
            {

            }
            return new List<ICut>() { };
        }

        public static Arc? GetArcTrimmedByCutPositionPlane(IParsedElement beam, CutInfo? cut)
        {
            // The cut must not be null, because this test runs before the try, so a null cut
            // throws to the caller; both callers in this class catch it. Anything other than
            // exactly one cylindrical face gives null.
            if (cut.CutFaces.Count == 1 && cut.CutFaces[0].F is CylindricalFace cf)
            {
                try
                {
                    // The cylinder axis must be perpendicular to the side's normal, so the circle
                    // stands across the side plane and meets it in a chord.
                    if (DoubleUtilities.IsDoublesEqual(AngleUtils.GetRealAngle(cf.Axis, beam.BP.GetBoundingPlaneByPosition(cut.Position).Normal), Math.PI / 2))
                    {
                        var center = cf.Origin;
                        // The radius is the length of the face's radius vector at parameter 0.
                        var radius = center.DistanceTo(center + cf.get_Radius(0));
                        var arc = NewArc(NewPlane(cf.Axis, center), radius, 0, 2 * Math.PI);
                        var ips = IntersectionUtils.ArcPlaneIntersection(arc, beam.BP.GetBoundingPlaneByPosition(cut.Position));
                        // Exactly two intersection points are required; a circle that only touches
                        // the plane or misses it gives null.
                        if (!CollectionUtils.IsNullOrEmptyIList(ips) && ips.Count == 2)
                        {
                            var mp = ips.GetMiddlePoint();
                            var mpVectorN = VectorUtils.GetVector(arc.Center, mp) * 1000;
                            var lineThroughArnCenter = NewLineBound(arc.Center, arc.Center + mpVectorN);
                            var ip = IntersectionUtils.GetCurvesIntersectionPoint(arc, lineThroughArnCenter);
                            if (ip != null)
                            {
                                // The three-point arc runs from one chord end through that
                                // crossing to the other, so it is the part of the circle cut off
                                // on the midpoint's side.
                                return NewArc(ips[0], ips[1], ip);
                            }
                        }
                    }
                }
                catch { }
            }
            return null;
        }
        
        public static bool IsPossibleArcCut(IParsedBeam beam, CutInfo? cut)
        {
            try
            {
                var arc = GetArcTrimmedByCutPositionPlane(beam,cut);
                if (arc != null)
                    return arc.ApproximateLength < Math.PI * arc.Radius;
            }
            catch { }
            return false;
        }
    }
}
