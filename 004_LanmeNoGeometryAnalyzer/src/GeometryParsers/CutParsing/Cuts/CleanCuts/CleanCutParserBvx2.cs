/*
 * Builds one machine operation for a clean cut. The first face's plane is intersected with the
 * beam's TableSide, that line is clipped between the fence sides, and plan angle and bevel are
 * measured against the fence normals and a perpendicular cross-section. Left/Right are relabelled
 * from the face normal first, and that choice selects which fence normal and which operand order
 * are used. Returns null when the cut plane gives no line on TableSide, an empty list when the cut
 * is null, has no faces or throws, and otherwise a one-item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.CleanCuts
{
    public class CleanCutParserBvx2 : ICutParser
    {
        /// <summary>
        /// calculate angles
        /// </summary>
        /// <param name="parsedElement"></param>
        /// <param name="cut"></param>
        /// <returns></returns>
        public List<ICut> Calculate(IParsedElement parsedElement, CutInfo cut)
        {
            try
            {
                if (cut != null && !cut.CutFaces.IsNullOrEmptyIList())
                {
                    //plane for normal , cut outline
                    Plane cutPlane = PlaneUtils.NewPlane(cut.CutFaces[0].N, cut.CutFaces[0].F.GetNotTransformedOrigin());

                    //symmetry plane
                    Plane symmetryPlane = parsedElement.BP.TableSide;

                    //correct line intesection
                    var intersectionLineA = IntersectionUtils.PlanePlaneIntersection(cutPlane, symmetryPlane);
                    if (intersectionLineA == null)
                    {
                        return null;
                    }

                    var normal = cut.CutFaces[0].N;
                    var center1 = cut.CutFaces[0].F.GetFaceCenter();

                    // The face center is pushed far along the normal, and a Left/Right label that
                    // the normal contradicts is swapped; the change is written back to cut.
                    if (cut.Position == CutPosition.Left)
                    {
                        if (!((center1 + normal * 1000000d).IsPointInFrontOfPlane(parsedElement.BP.Left)))
                        {
                            cut.Position = CutPosition.Right;
                        }
                    }
                    else if (cut.Position == CutPosition.Right && !((center1 + normal * 1000000d).IsPointInFrontOfPlane(parsedElement.BP.Right)))
                    {
                        cut.Position = CutPosition.Left;
                    }

                    //get fences endpoints
                    var p1 = parsedElement.BP.FenceSide.Intersect(intersectionLineA, true);
                    var p2 = parsedElement.BP.FenceSideOp.Intersect(intersectionLineA, true);


                    var cutOp = new MachineOperation(cut);
                    // This angle and bevel are provisional; both are replaced in the Left/Right
                    // block below.
                    cutOp.Angle = cut.Position == CutPosition.Right ? 0d : 180d.ToRadians();
                    cutOp.Bevel = 90.ToRadians();
                    cutOp.InsertionPoint = p1;
                    cutOp.DistanceFromStart1 = cutOp.InsertionPoint.DistanceFromStart(parsedElement.BP.StartPlaneForDistance);
                    // Depth is measured perpendicular to TopSide and width perpendicular to
                    // FenceSideOp, both from the insertion point.
                    cutOp.CutDepth = cutOp.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.TopSide, cutOp.InsertionPoint));
                    cutOp.CutWidth = cutOp.InsertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(parsedElement.BP.FenceSideOp, cutOp.InsertionPoint));
                    cutOp.Type = CutType.Cut;

                    //bevel calculation
                    //cut insertion line

                    Curve lineA = p1.NewLine(p2, true);

                    // plane1
                    Plane plane1 = lineA.MiddlePoint().NewPlane(lineA.Direction().Negate());
                    // A plane at the middle of the fence-to-fence line, perpendicular to it,
                    // slices the cut plane along its slope. The slice is then clipped between
                    // TableSide and TopSide to give line1 for the bevel.
                    Curve line1 = IntersectionUtils.PlanePlaneIntersection(cutPlane, plane1);                    

                    var p1Depth = symmetryPlane.Intersect(line1, true);
                    var p2Depth = parsedElement.BP.TopSide.Intersect(line1, true);
                    line1 = p1Depth.NewLine(p2Depth, true);


                    // The bevel reference is the face normal projected onto TopSide, used without
                    // reversing it.
                    var fence = VectorUtils.GetVectorOnPlane(normal, parsedElement.BP.TopSide);

                    if (cut.Position == CutPosition.Left)
                    {
                        // Left cuts measure on TopSide from the FenceSide normal to the line. A
                        // reading strictly above 180° is replaced by the reverse measurement,
                        // negated, so such cuts carry a negative angle; the bevel runs from the
                        // fence reference to line1.
                        cutOp.Angle = parsedElement.BP.FenceSide.Normal.GetAngleOnPlane(lineA.Direction(), parsedElement.BP.TopSide, false, false, false);
                        if (cutOp.Angle.IsMoreAndNotEqual(180.ToRadians()))
                        {
                            cutOp.Angle = lineA.Direction().GetAngleOnPlane(parsedElement.BP.FenceSide.Normal, parsedElement.BP.TopSide, false, false, false) * -1d;
                        }
                        cutOp.Bevel = fence.GetAngleOnPlane(line1.Direction(), plane1, false, false, false);
                    }
                    else
                    {
                        // Right cuts mirror this with the FenceSideOp normal and reverse the bevel
                        // operand order.
                        cutOp.Angle = parsedElement.BP.FenceSideOp.Normal.GetAngleOnPlane(lineA.Direction(), parsedElement.BP.TopSide, false, false, false);
                        if (cutOp.Angle.IsMoreAndNotEqual(180.ToRadians()))
                        {
                            cutOp.Angle = lineA.Direction().GetAngleOnPlane(parsedElement.BP.FenceSideOp.Normal, parsedElement.BP.TopSide, false, false, false) * -1d;
                        }
                        cutOp.Bevel = line1.Direction().GetAngleOnPlane(fence, plane1, false, false, false);
                    }

                    return new List<ICut>() { cutOp };
                }
            }
            catch (Exception e)
            {
                // Failures are traced with the exception and fall through to the empty list below.
                System.Diagnostics.Trace.TraceError("CleanCutParserBvx2.Calculate failed: " + e);
            }

            return new List<ICut>();
        }
    }
}
