/*
 * Turns a longitudinal cut on one of four beam sides into an AlongSideCut machine operation, and
 * separately merges connected pairs of such operations in a beam's parsed cut list. Calculate
 * finds the plane of the cutting side, the plane opposite it and two side planes, which
 * GetSidePlanes puts in order. It then intersects these planes with the main face's plane and
 * follows one of two paths. If the face meets them in lines along the beam, it builds an angled
 * operation measured from one face point. If the face lies parallel to the cutting side, it builds
 * a full-width operation whose position is moved to that of a neighbouring plane. Each angled
 * operation also carries a one-face alternative from AlongSideCutParserWUP, and GroupAlongSideCuts
 * works on the finished list of cuts.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Utilities;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;


using static LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils;
using static LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutsByDetailsHelperUtils;
using static LanmeNo.Geometry.Extensions.VectorExtentions;
using static LanmeNo.Geometry.LocationUtils;
using static LanmeNo.Geometry.CurveUtils;
using static LanmeNo.Geometry.Extensions.PlaneExtensions;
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
using static LanmeNo.ElementUtils.ParameterUtilsAc;


namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers
{
    public class AlongSideCutParser : ICutParser
    {
        /// <summary>
        /// Every failed check and any exception fall through to the empty list at the end, so
        /// callers never see an error, only no result.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                if (cut != null && beamM != null && cut.MainFace != null)
                {
                    // Only these four positions are handled; any other position returns an empty
                    // list.
                    if (cut.Position == CutPosition.FenceOpSide || cut.Position == CutPosition.FenceSide ||
                        cut.Position == CutPosition.TableSide || cut.Position == CutPosition.TopSide )
                    {
                       
                        var cuttingPositionPlane = beamM.BP.GetBoundingPlaneByPosition(cut.Position);
                        if (cuttingPositionPlane != null)
                        {
                            // The plane facing away from the cutting side is found by the negated
                            // normal; CrossMeas2 is measured to it.
                            var oppesitePlane = beamM.BP.FindPlaneByNormal(cuttingPositionPlane.Normal.Negate());
                            if (oppesitePlane!=null)
                            {
                                // lsp and rsp come back ordered so that lsp passes the left-of
                                // test against the cutting side.
                                GetSidePlanes(beamM, cut, cuttingPositionPlane, out var lsp, out var rsp);
                                if (lsp != null && rsp != null)
                                {
                                    var doc = beamM.E.Document;
                                    // The Right normal of the BP object serves as the beam's long
                                    // direction, and each intersection line below must run along
                                    // it, in either sense.
                                    var beamDir = beamM.BP.Right.Normal;
                                    var mainPlane = cut.MainFace.PlaneByCenter;

                                    var cutLocationLine = IntersectionUtils.PlanePlaneIntersection(cuttingPositionPlane, mainPlane);
                                    var lspFPlaneIntersection = IntersectionUtils.PlanePlaneIntersection(lsp, mainPlane);
                                    var rspFPlaneIntersection = IntersectionUtils.PlanePlaneIntersection(rsp, mainPlane);
                                    // This branch needs all three lines along the beam, so the
                                    // main face is tilted about the beam axis; the else branch
                                    // instead takes a main face whose normal equals the cutting
                                    // side's normal.
                                    if (
                                        lspFPlaneIntersection != null && rspFPlaneIntersection!=null
                                        && cutLocationLine != null
                                        && lspFPlaneIntersection.Direction.IsVectorsEqualAnySide(beamDir) && rspFPlaneIntersection.Direction.IsVectorsEqualAnySide(beamDir)
                                        && cutLocationLine.Direction.IsVectorsEqualAnySide(beamDir)
                                        )
                                    {
                                        // The clean-cut flag flips the normal used to pick a side,
                                        // the sign of secondDirection and the sign of the final
                                        // angle, so both kinds of face are measured alike.
                                        var isCleanCutFace = CutInfo.IsCleanCutFace(cut.MainFace, beamM.BP, beamM.Faces);
                                       
                                        var isOnTheLeftByCrossProduct = (isCleanCutFace? mainPlane.Normal: mainPlane.Normal.Negate())
                                            .isOnTheLeftByCrossProduct(cuttingPositionPlane.Normal, beamM.BP.Left.Normal);
                                        
                                        // The chosen side plane's normal sets the sort direction
                                        // for face points and decides whether the operation is
                                        // reported on the Left or the Right.
                                        var faceSidePlane = isOnTheLeftByCrossProduct ? lsp.Normal : rsp.Normal;

                                        // The face's edge points are sorted along that normal, and
                                        // the first one becomes the reference point for every
                                        // measure; if there are no points, nothing is returned.
                                        var mostLeftPoint = cut.MainFace.F.GetPointsOfFaceEadges().SortPointsInDirection(faceSidePlane).FirstOrDefault();
                                        if (mostLeftPoint != null)
                                        {
                                            var firstDirection = isOnTheLeftByCrossProduct ? lspFPlaneIntersection : rspFPlaneIntersection;
                                            // secondDirection joins mostLeftPoint to its
                                            // perpendicular foot on the side-plane intersection
                                            // line, so it lies in the main face and runs across
                                            // the beam.
                                            var secondDirection = firstDirection.GetPointProjectedWith90Deg(mostLeftPoint).GetVector(mostLeftPoint);
                                            if (!isCleanCutFace)
                                                secondDirection = secondDirection.Negate();

                                            var angle = 0.0;
                                            // The argument order swaps with side and face kind so
                                            // that, in all four cases, the angle is taken in the
                                            // same rotational sense around the Left normal.
                                            if (isOnTheLeftByCrossProduct)
                                            {
                                                if (isCleanCutFace)
                                                    angle = secondDirection.AngleOnPlaneTo(cuttingPositionPlane.Normal, beamM.BP.Left.Normal);
                                                else
                                                    angle = cuttingPositionPlane.Normal.AngleOnPlaneTo(secondDirection, beamM.BP.Left.Normal);
                                            }
                                            else
                                            {
                                                if (isCleanCutFace)
                                                    angle = cuttingPositionPlane.Normal.AngleOnPlaneTo(secondDirection, beamM.BP.Left.Normal);
                                                else
                                                     angle = secondDirection.AngleOnPlaneTo(cuttingPositionPlane.Normal, beamM.BP.Left.Normal);
                                            }
                                            // The stored angle is the complement of the measured
                                            // one, then negated for non-clean faces; for example,
                                            // a measured π/6 gives π/3, or −π/3 for a non-clean
                                            // face.
                                            angle = Math.PI / 2 - angle;
                                            if (!isCleanCutFace)
                                                angle *= -1;
                                            // CutDepth is always measured to rsp, DepthV to the
                                            // cutting side and CrossMeas2 to the opposite plane,
                                            // each as the distance from mostLeftPoint to its
                                            // projection on that plane.
                                            var result = new MachineOperation(cut)
                                            {
                                             
                                                Type = CutType.AlongSideCut,
                                                CutFaceSide = isOnTheLeftByCrossProduct? PositionSide.Left : PositionSide.Right, 
                                                DepthPoint = mostLeftPoint,
                                                CutDepth = mostLeftPoint.DistanceTo(rsp.PointProjectionOnPlane(mostLeftPoint)),
                                                DepthV = mostLeftPoint.DistanceTo(cuttingPositionPlane.PointProjectionOnPlane(mostLeftPoint)),
                                                CrossMeas2 = mostLeftPoint.DistanceTo(oppesitePlane.PointProjectionOnPlane(mostLeftPoint)),
                                                Angle = angle,

                                            };
                                            // If AlongSideCutParserWUP yields nothing,
                                            // AlternativeCut stays null.
                                            result.AlternativeCut = CalculateForOneFace(beamM, cut)?.FirstOrDefault();
                                            return new List<ICut>() { result };
                                        }
                                    }
                                    else if (cuttingPositionPlane.Normal.AreEqual(mainPlane.Normal) &&
                                        lspFPlaneIntersection != null && lspFPlaneIntersection.Direction.IsVectorsEqualAnySide(beamDir)
                                        && rspFPlaneIntersection != null && rspFPlaneIntersection.Direction.IsVectorsEqualAnySide(beamDir))
                                    {
                                        Plane pll = null;
                                        Plane prr = null;
                                        // For a main face parallel to the cutting side, the two
                                        // planes beside that side are looked up, and both must
                                        // exist.
                                        beamM.BP.FindLeftRightSidePlanesForCutPossition(cuttingPositionPlane, ref pll, ref prr);
                                        if (pll != null && prr != null) 
                                        {
                                            // The caller's CutInfo is changed here: its Position
                                            // becomes the one matching pll, before the
                                            // MachineOperation is built from it.
                                            cut.Position = beamM.BP.FindPositionByNormal(pll.Normal);
                                            // This case has no reference point, so DepthPoint is
                                            // null, CutDepth and CrossMeas2 are 0, DepthV is the
                                            // distance between pll and prr, and the angle is the
                                            // turn from the cutting normal to pll's normal around
                                            // the Left normal.
                                            var result = new MachineOperation(cut)
                                            {
                                                Type = CutType.AlongSideCut,
                                                CutFaceSide = PositionSide.Right,
                                                DepthPoint = null,
                                                CutDepth = 0,
                                                DepthV = pll.DistanceTo(prr),
                                                CrossMeas2 = 0,
                                                Angle = cuttingPositionPlane.Normal.AngleOnPlaneTo(pll.Normal, beamM.BP.Left.Normal)
                                            };
                                            return new List<ICut>() { result };
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            catch (Exception ex1)
            {

            }
            return new List<ICut>() { };
        }
        /// <summary>The same cut measured by its one face (insertion point, cross measures, order), the way AlongSideCutParserWUP measures it.</summary>
        private List<ICut> CalculateForOneFace(IParsedElement beamM, CutInfo cut) => new AlongSideCutParserWUP().Calculate(beamM, cut);

        /// <summary>
        /// The two cross-measure planes for the cut position are swapped where needed so that lsp
        /// passes the left-of test against the cutting plane; if either is null, both are returned
        /// as found, without a swap.
        /// </summary>
        public static void GetSidePlanes(IParsedElement beamM, CutInfo cut, Plane cutPositionPlane, out Plane lsp,  out Plane rsp)
        {
            lsp = null;
            rsp = null;
            beamM.BP.GetCrossMessPlanes(cut.Position, ref lsp, ref rsp);

            if (lsp != null && rsp != null && !lsp.Normal.isOnTheLeftByCrossProduct(cutPositionPlane.Normal, beamM.BP.Left.Normal))
            {
                var lspC = lsp;
                lsp = rsp;
                rsp = lspC;
            }
        }

        /// <summary>
        /// Merges two along-side operations at the same position whose cut faces touch: the first
        /// is kept, the second is attached to it as CombinedCut, and the kept one moves to the end
        /// of Cuts.
        /// </summary>
        public static void GroupAlongSideCuts(IParsedBeamWithCuts analyzedBeam)
        {
         try
            {
                // The cast expects every AlongSideCut entry to be a MachineOperation; any entry
                // that is not throws, and the catch ends grouping with Cuts as changed so far.
                var cl = analyzedBeam.Cuts.FindAll(x => x.Type == CutType.AlongSideCut).Cast<MachineOperation>().ToList();

                if (!CollectionUtils.IsNullOrEmptyIList(cl) && cl.Count > 1)
                {
                    // Group by the CutPosition
                    var groupedByCutPosition = cl.GroupBy(x => x.CutData.Position);

                    // Grouping enumerates cl, a separate list, so removing from and adding to Cuts
                    // inside the loop does not disturb the iteration.
                    if (groupedByCutPosition.Any(x => x.Count() > 1))
                    {
                        // Iterate over each group by CutPosition
                        foreach (var gCp in groupedByCutPosition)
                        {
                            // Check if there are exactly 2 items in the group
                            if (gCp.Count() == 2)
                            {
                                // Only groups of exactly two are considered; groups of three or
                                // more stay as they are.
                                var c1cfs = gCp.ElementAt(0).CutData.CutFaces;
                                var c2cfs = gCp.ElementAt(1).CutData.CutFaces;
                                // A pair is merged only when some face of one is connected to some
                                // face of the other.
                                if (c1cfs.Any(c1 => c2cfs.Any(c2 => c1.IsConnectedToFace(c2))))
                                {
                                    analyzedBeam.Cuts.Remove(gCp.ElementAt(0));
                                    analyzedBeam.Cuts.Remove(gCp.ElementAt(1));
                                    var mo = gCp.ElementAt(0);
                                    mo.CombinedCut = gCp.ElementAt(1);
                                    analyzedBeam.Cuts.Add(mo);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

    }
}
