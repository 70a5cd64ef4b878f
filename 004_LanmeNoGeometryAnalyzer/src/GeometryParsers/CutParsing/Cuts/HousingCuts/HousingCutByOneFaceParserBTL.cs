/*
 * Turns each usable face of a cut into its own pocket-type housing cut for BTL output. Calculate
 * filters the faces and passes each survivor to CalculateHousingForFace. That method picks the
 * beam side plane nearest in direction to the face normal and resolves its CutPosition and
 * left/right planes. It then projects the face's edge points onto those planes to get length,
 * width, depth, distances and angles. An exception is traced and turns the whole call into an
 * empty list, so cuts already found are dropped.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;

public class HousingCutByOneFaceParserBTL : ICutParser
{
    private ElementExtentions.DocumentContainer _docH;

    public HousingCutByOneFaceParserBTL(ElementExtentions.DocumentContainer docH)
    {
        _docH = docH;
    }

    /// <summary>
    /// Each face that passes all four filters can add at most one cut, so a cut with several
    /// qualifying faces yields several pockets.
    /// </summary>
    public List<ICut> Calculate(IParsedElement beam, CutInfo cut)
    {
        try
        {
            var cuts = new List<ICut>();
            foreach (var f in cut.CutFaces)
            {
                // The checks below rely on straight edges, so curved cylindrical faces and faces
                // with any non-Line edge are skipped.
                if (f.F is CylindricalFace)
                    continue;
                if (!f.EdgesAllAsCurves.All(e => e is Line))
                    continue;
                // A face is skipped when the helper finds that the unbounded lines of its edges,
                // taken along its normal, intersect the beam's faces in place (identity
                // transform).
                if (CutParsingHelperUtils.IsUnboundLineFromFaceEdgesIntersecting(f, f.N, beam.Faces, Transform.Identity))
                    continue;
                // Only faces whose edges all run at 0 or 90 degrees, as the extension checks them,
                // go on.
                if (!f.EdgesAllAsCurves.AreCurveDirectionWithAngle0or90())
                    continue;


                // A null or empty result means the face matched no side or had no extreme points;
                // only non-empty results are added.
                var housingCuts = CalculateHousingForFace(beam, f);
                if (!CollectionUtils.IsNullOrEmptyIList(housingCuts))
                {
                    cuts.AddRange(housingCuts);
                }
            }

            return cuts;
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Trace.TraceError(ex.ToString());
        }

        // Reached only after an exception was traced.
        return new List<ICut>();
    }

    private List<ICut> CalculateHousingForFace(IParsedElement beamM, FaceInfo fi)
    {
        var cuts = new List<ICut>();

        // The side whose plane is closest in angle to the face normal becomes the face the pocket
        // is cut into; the beam's Right normal is passed to the finder as well.
        Plane cutPositionPlane = beamM.BP.FindSidePlaneBySmallestAngleToDir(fi.N, beamM.BP.Right.Normal);

        if (cutPositionPlane != null)
        {
            CutPosition pos = beamM.BP.FindPositionByNormal(cutPositionPlane.Normal);
            // CutPosition.None means the plane maps to no known beam side, and the face then gives
            // no cut.
            if (pos != CutPosition.None)
            {
                Plane? leftSide;
                Plane? rightSide;
                beamM.BP.FindLeftRightSidePlanesForCutPossition(cutPositionPlane, out leftSide, out rightSide);

                if (leftSide != null && rightSide != null)
                {
                    var m = fi.EdgesAll.GetPoints().GetDistinctPoints();
                    // Projecting the distinct edge points onto the right side plane and keeping
                    // the two farthest apart gives the ends of the pocket's length line.
                    var mp = rightSide.Project(m).GetMostDistantTwoPoints().ToList();

                    if (!CollectionUtils.IsNullOrEmptyIList(mp))
                    {
                        // housing line (vertical to taken plane)
                        var mpo = mp.OrderPoints(beamM.BP.Right.Normal);
                        // After ordering along the beam's Right normal, the first point is used as
                        // insertion point, depth point and the start for length, depth and
                        // distance from start.
                        var oppositeCutPoint1 = mpo[0];
                        var oppositeCutPoint2 = mpo[1];

                        var mpp = ProjectionUtils.PointsProjectionOnPlane(leftSide, mpo);
                        var p3 = mpp[0];
                        var p4 = mpp[1];

                        var mup = fi.EdgesAll.GetPoints().GetDistinctPoints().GetMiddlePoint();


                        // кармашек
                        var topProjEdgesVertOp = beamM.BP.StartPlaneForDistance.Project(fi.EdgesAll.GetPoints().GetDistinctPoints()).GetMostDistantTwoPoints().ToList();
                        // Pocket width: the edge points are projected onto the start plane, the
                        // two farthest are kept, then projected onto the cut position plane and
                        // ordered along the left side normal.
                        var o = cutPositionPlane.Project(topProjEdgesVertOp).OrderPoints(leftSide.Normal);

                        XYZ pocketPoint1 = o[0];
                        XYZ pocketPoint2 = o[1];

                        // The new cut wraps a fresh CutInfo that holds only this face, not the
                        // original cut's faces.
                        var f = new HousingCut(new CutInfo() { CutFaces = new List<FaceInfo>() { fi } });
                        f.Type = CutType.PocketBTL;

                        f.Position = pos;
                        f.CutPositionPlane = cutPositionPlane;
                        f.LeftSidePlane = leftSide;
                        f.RightSidePlane = rightSide;
                        f.CenterFace = fi;
                        // Length is the span between the two extreme points; points 0.5 ft apart
                        // give CutLenght 0.5.
                        f.CutLenght = oppositeCutPoint1.DistanceTo(oppositeCutPoint2);
                        f.InsertionPoint = oppositeCutPoint1;
                        f.DepthPoint = oppositeCutPoint1;
                        f.CutWidth = pocketPoint1.DistanceTo(pocketPoint2);
                        // Depth is measured from the first length point straight to the side plane
                        // the pocket is cut into.
                        f.CutDepth = oppositeCutPoint1.DistanceTo(cutPositionPlane);



                        f.DistanceFromStart1 = oppositeCutPoint1.DistanceTo(beamM.BP.StartPlaneForDistance);
                        // Distance from reference side is taken from the first pocket-width point,
                        // not from the insertion point.
                        f.DistanceFromReferenceSide = pocketPoint1.DistanceTo(rightSide);

                        // Angle of the length line against the Right normal, measured in the cut
                        // position plane.
                        f.Angle = beamM.BP.Right.Normal.GetAngleOnPlane(VectorExtentions.GetVector(oppositeCutPoint1, oppositeCutPoint2), cutPositionPlane.Normal);
                        f.Bevel = 0;


                        // The face normal's angle to the side plane normal around the right side
                        // normal; a result above PI/2 is shifted down by 2π, so π becomes -π.
                        var rotationAngle = fi.N.GetAngleOnPlane(cutPositionPlane.Normal, rightSide.Normal);
                        if (rotationAngle > ConstUtils.PI_DIV_2)
                            rotationAngle -= ConstUtils.PI_MULT_2;
                        f.RotationAngle = rotationAngle;

                        cuts.Add(f);
                    }
                }
            }
        }



        return cuts;
    }
}
