/*
 * Turns a slot cut that opens onto a beam end into one EndSlotCut, taking all of its geometry from
 * the bounding info returned by the injected ISlotCutBoundingProvider. Calculate first chooses the
 * insertion point, depth point and depth direction by whether the end cut position is Left. It
 * then measures Angle, Rotation and Bevel on planes from that info, and fills sizes and distances
 * against the beam's start plane, cut position plane and reference side. A null bounding result or
 * any exception yields an empty list. IsPossibleSlotOnEnd is a separate static check that needs no
 * instance state.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Microsoft.VisualBasic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
#pragma warning disable CA1416 // Validate platform compatibility
    public class FrontSlotBTLCutParser : ICutParser
    {
        private DocumentContainer _docH;

        private ISlotCutBoundingProvider _slotCutBoundingProvider;

        public FrontSlotBTLCutParser(DocumentContainer docH, ISlotCutBoundingProvider slotCutBoundingProvider)
        {
            _docH = docH;
            _slotCutBoundingProvider = slotCutBoundingProvider;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                // The provider builds the slot bounding from the beam and the cut; when it returns
                // null, the method falls through to the empty list at the end.
                var bInfo = _slotCutBoundingProvider.Provide(new SlotBoundingProviderArgs { BeamM = beamM, Cut = cut });
                if (bInfo != null)
                {
                    var cut1 = new EndSlotCut(cut);

                    // For Left, CutDirToEndSidePlane is used as is; for any other position it is
                    // negated. The same Left test makes EndP the insertion point and StartP the
                    // depth point, and swaps them for the other side.
                    var cutDepthDir = bInfo.SlotBoundigMainInfo.EndCutPosition == CutPosition.Left ?
                        bInfo.CutDirToEndSidePlane : bInfo.CutDirToEndSidePlane.Negate();

                    var insertionPoint = bInfo.SlotBoundigMainInfo.EndCutPosition == CutPosition.Left ? bInfo.EndP : bInfo.StartP;
                    var depthPoint = bInfo.SlotBoundigMainInfo.EndCutPosition == CutPosition.Left ? bInfo.StartP : bInfo.EndP;

                    // Angle and Rotation both use the reversed depth direction. Angle pairs it
                    // with the RSP normal and passes the CPP normal as the third vector; Rotation
                    // pairs it with the CPP normal and passes the RSP normal as the third vector.
                    cut1.Angle = AngleUtils.GetAngleOnPlane(bInfo.SlotBoundigMainInfo.RSP.Normal, (cutDepthDir).Negate(),
                        bInfo.SlotBoundigMainInfo.CPP.Normal);

                    cut1.Rotation = AngleUtils.GetAngleOnPlane((cutDepthDir).Negate(),
                        bInfo.SlotBoundigMainInfo.CPP.Normal, bInfo.SlotBoundigMainInfo.RSP.Normal);

                    // The bevel vector starts as the normal of the side plane on the cut's end;
                    // its sign is settled by the probe below.
                    var bevN = bInfo.SlotBoundigMainInfo.EndCutPosition == CutPosition.Left ? bInfo.LeftPlane.Normal : bInfo.RightPlane.Normal;
                    
                    // A segment of length 10000 is cast from the depth point along bevN and tested
                    // against the reference side plane. If it misses, bevN is negated so it points
                    // toward that plane.
                    var intersection = IntersectionUtils.CurvePlaneIntersection(LineUtils.NewLineBound(depthPoint, depthPoint + bevN * 10000),
                        bInfo.SlotBoundigMainInfo.RSP, false);

                    if (intersection is null)
                    {
                        bevN = bevN.Negate();
                    }

                    // Both branches measure between bevN and the CPP normal brought onto the end
                    // plane, about the end plane normal; only the order of the two vectors differs
                    // by end position.
                    if (bInfo.SlotBoundigMainInfo.EndCutPosition == CutPosition.Left)
                    {
                        cut1.Bevel = AngleUtils.GetAngleOnPlane(bevN, VectorUtils.GetVectorOnPlane(
                            bInfo.SlotBoundigMainInfo.CPP.Normal, bInfo.EndPlane), bInfo.EndPlane.Normal);
                    }
                    else
                    {
                        cut1.Bevel = AngleUtils.GetAngleOnPlane(VectorUtils.GetVectorOnPlane(
                            bInfo.SlotBoundigMainInfo.CPP.Normal, bInfo.EndPlane), bevN, bInfo.EndPlane.Normal);
                    }

                    cut1.Type = CutType.EndSlotCutout;
                    cut1.CutPositionPlane = bInfo.SlotBoundigMainInfo.CPP;
                    cut1.LeftSidePlane = bInfo.SlotBoundigMainInfo.LSP;
                    cut1.RightSidePlane = bInfo.SlotBoundigMainInfo.RSP;
                    cut1.SlotBoundig = bInfo;
                    // DepthPoint is the start of the center line (parameter index 0), not the
                    // depthPoint chosen above.
                    cut1.DepthPoint = CurveUtils.GetEndPoint(bInfo.CenterLine, 0);
                    cut1.InsertionPoint = insertionPoint;

                    // Depth comes from the center line length, length from the gap between bottom
                    // and top planes, and width from the gap between left and right planes.
                    cut1.CutDepth = bInfo.CenterLine.ApproximateLength;

                    cut1.CutLenght = PlaneUtils.GetDistanceBetweenPlanes(bInfo.BottomPlane, bInfo.TopPlane);
                    cut1.CutWidth = PlaneUtils.GetDistanceBetweenPlanes(bInfo.LeftPlane, bInfo.RightPlane);
                    cut1.EndCutPosition = bInfo.SlotBoundigMainInfo.EndCutPosition;
                    cut1.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(insertionPoint, beamM.BP.StartPlaneForDistance);
                    // Each distance is taken from the insertion point to its own projection on the
                    // plane, which is the perpendicular distance.
                    cut1.DistanceFromCutPositionPlane = insertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(
                        bInfo.SlotBoundigMainInfo.CPP, insertionPoint));
                    cut1.DistanceFromReferenceSide = insertionPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(
                        bInfo.SlotBoundigMainInfo.RSP, insertionPoint));

                    // A rotation above 90° is folded back; for example, 2.0 rad becomes π − 2.0 ≈
                    // 1.14. The start and cut position plane distances are then re-measured from
                    // the depth point, Orientation is set to Oposite, and
                    // DistanceFromReferenceSide keeps its insertion-point value.
                    if (cut1.Rotation > Math.PI / 2)
                    {
                        cut1.Rotation = Math.PI - cut1.Rotation;
                        cut1.DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(depthPoint, beamM.BP.StartPlaneForDistance);
                        cut1.DistanceFromCutPositionPlane = depthPoint.DistanceTo(ProjectionUtils.PointProjectionOnPlane(
                            bInfo.SlotBoundigMainInfo.CPP, depthPoint));
                        cut1.Orientation = VectorDirection.Oposite; 
                    }

                    var cuts = new List<ICut>() { cut1 };
                    return cuts;
                }
            }
            catch (Exception ex)
            {
                // Any exception is traced and the method returns the empty list below.
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }

            return new List<ICut>();
        }

        public static bool IsPossibleSlotOnEnd(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                // Passes only when the cut has three faces and the beam faces report the cut on a
                // left or right side. Any exception, such as a null cut, gives false.
                return cut.CutFaces.CountIs(3) && beamM.BF.ContainsLeftOrRight(cut);
            }
            catch (Exception ex)
            {

            }

            return false;
        }
    }
}
