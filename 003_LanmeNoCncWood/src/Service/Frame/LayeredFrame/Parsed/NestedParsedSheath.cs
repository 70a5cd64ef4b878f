/*
 * Holds one sheathing piece nested in a raw parent board and derives its CNC geometry from the
 * sheath's profile, bounding planes and the frame vectors. The constructor starts from copies of
 * the sheath's bounding planes and profile. CalculateExtendedContour pushes the leftmost and/or
 * rightmost vertical edges outward, records the moved edges as tongue-and-groove curves, and
 * shifts BP's left and right planes by the same amounts. CalculateSawCutCurves reads that extended
 * contour and BP, places the parent board's outline over the piece using the turn flags and
 * offsets, and keeps only the piece edges that do not lie on that outline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class NestedParsedSheath
    {
        public IParsedSheat Sheath { get; set; }
        /// <summary>
        /// Starts as a copy of the sheath's profile and is replaced by CalculateExtendedContour;
        /// both ExtendedProfile and the saw-cut loop read it.
        /// </summary>
        private ProfileCurveModel _extendedContour { get; set; }


        public List<Curve> LeftTongueGrooveCurves { get; set; }
        public List<Curve> RightTongueGrooveCurves { get; set; }

        /// <summary>
        /// Lower-cased; null when the parent board, its trimming info or the designation is null.
        /// </summary>
        public string RightDesignation => OriginalParentBoard?.PartTrimmingInfo?.RsDesignation?.ToLower();
        public string LeftDesignation => OriginalParentBoard?.PartTrimmingInfo?.LsDesignation?.ToLower();

        
        /// <summary>
        /// Null until CalculateSawCutCurves runs; SawCutCurves reads it.
        /// </summary>
        private List<Curve> _sawCutCurves { get; set; }

        /// <summary>
        /// Recomputed on every read by grouping the stored curves into chains of touching curves.
        /// </summary>
        public List<List<Curve>> SawCutCurves => CurveArrayUtils.ConnectTouchingCurves(_sawCutCurves);

        public ProfileByVectors ExtendedProfile
        {
            get
            {
                // Combines the extended outline with this instance's BP, which AdjustBP may have
                // widened, and the sheath's PV; the sheath's own contour is used only when no
                // extended outline is set.
                if (_extendedContour != null)
                {
                    return new ProfileByVectors()
                    {
                        Profile = _extendedContour,
                        BP = BP,
                        PV = Sheath.PV
                    };
                }
                return Sheath.ProfileContour;
            }
        }

        public readonly ParsedRawSheathingBoard OriginalParentBoard;



        /// <summary>
        /// The turn flags and offsets are read by CalculateSawCutCurves to place the raw board's
        /// outline; both turns may be set, and then the 180° rotation is applied after the 90° one.
        /// </summary>
        public bool Turn90Deg { get; set; }
        public bool Turn180Deg { get; set; }
        public double XOffset { get; set; }
        public double YOffset { get; set; }
        public double ZOffset { get; set; }
        /// <summary>
        /// The turn branches in CalculateSawCutCurves change which axis and sign each of these
        /// offsets feeds.
        /// </summary>
        public double XOffsetSawContour { get; set; }
        public double YOffsetSawContour { get; set; }
        private readonly FrameVectorBase _fv;

        public BoundingPlanes BP { get; set; }
        public double Length { get; set; }

        /// <summary>
        /// A piece turned by 90° exports its nesting Length; otherwise it exports its height from
        /// the solids.
        /// </summary>
        public double ExportLength
        {
            get
            {
                if(Turn90Deg)
                {
                    return Length;
                }
                else
                {
                    return Sheath.H_by_Solids;
                }
            }
        }
        public bool FitsInRawpart { get; set; }

        public bool InvertX { get; set; }

        public NestedParsedSheath(IParsedSheat sheath, double length, FrameVectorBase frameVectors, ParsedRawSheathingBoard parentBoard)
        {
            Sheath = sheath;
            Length = length;
            SetBP(sheath.BP);
            // The profile is wrapped here, so the saw-cut loop has an outline to use even if
            // CalculateExtendedContour is never called.
            _extendedContour = new ProfileCurveModel(sheath.ProfileContour.Profile);
            
            _fv = frameVectors;
            OriginalParentBoard = parentBoard;
        }

        /// <summary>
        /// Builds a new BoundingPlanes from Copy() of each of the sheath's six planes; AdjustBP
        /// later transforms these.
        /// </summary>
        private void SetBP(BoundingPlanes originalBP)
        {
            BP = new BoundingPlanes(originalBP.Left.Copy(), originalBP.Right.Copy(), originalBP.Top.Copy(), originalBP.Bottom.Copy(), originalBP.Front.Copy(), originalBP.Back.Copy());
        }

        public void CalculateSawCutCurves(List<Curve> rawContour, OutlineDir outlineDir)
        {
            _sawCutCurves = new List<Curve>();
            
            // The raw contour is cloned first so the caller's curves are left as given; every
            // transform below works on the clones.
            var transformedRaw = rawContour.Select(x=> { return (Curve)x.Clone(); }).ToList();

            // Default placement: the raw outline moves back by both saw-contour offsets along the
            // frame axes; each turn branch below replaces this translation.
            Transform trTranslate = Transform.CreateTranslation(_fv.LeftToRight * -XOffsetSawContour + _fv.BottomToTop * -YOffsetSawContour);

            var sign = InvertX ? -1 : 1;

            if (Turn90Deg)
            {
                // With InvertX the piece's left plane is paired with the raw board's right plane;
                // otherwise the piece's right with the raw board's left.
                var leftRightPlane = InvertX ? BP.Left : BP.Right;
                var leftRightPlaneRaw = InvertX ? OriginalParentBoard.BP.Right : OriginalParentBoard.BP.Left;

                var bottomIntersection = ProjectionUtils.PointProjectionOnPlane(BP.Front, BP.Bottom.PlanePlaneIntersection(leftRightPlane).Origin);
                var bottomIntersectionRaw = ProjectionUtils.PointProjectionOnPlane(BP.Front, OriginalParentBoard.BP.Bottom.PlanePlaneIntersection(leftRightPlaneRaw).Origin);

                // Vector between the two bottom corners projected on the front plane; translating
                // by it makes the raw corner coincide with the piece corner, which then serves as
                // the pivot for the quarter turn.
                var offset = bottomIntersection - bottomIntersectionRaw;

                Transform trOffsetBeforeRot = Transform.CreateTranslation(offset);
                transformedRaw = transformedRaw.Select(c => c.CreateTransformed(trOffsetBeforeRot)).ToList();

                // Rotates +90° about the frame normal, or −90° when InvertX makes sign −1.
                Transform trRot = Transform.CreateRotationAtPoint(_fv.Normal, sign*(Math.PI / 2), bottomIntersection);
                transformedRaw = transformedRaw.Select(c => c.CreateTransformed(trRot)).ToList();

                // After the quarter turn only YOffsetSawContour is applied, along LeftToRight with
                // the same sign; XOffsetSawContour is not used in this branch.
                trTranslate = Transform.CreateTranslation(_fv.LeftToRight * (YOffsetSawContour) * sign);
            }

            if(Turn180Deg)
            {
                // The pivot is the piece's bottom-left corner on the front plane, shifted by half
                // the parent's shorter side along LeftToRight and by half the sheath height
                // upward; e.g. a shorter side of 1200 and a height of 2600 put it 600 right and
                // 1300 up.
                var xyz = ProjectionUtils.PointProjectionOnPlane(BP.Front, BP.Left.PlanePlaneIntersection(BP.Bottom).Origin) 
                          + _fv.LeftToRight * OriginalParentBoard.ShorterSideLength / 2 
                          + _fv.BottomToTop * Sheath.H_by_Solids / 2;

                var trRot = Transform.CreateRotationAtPoint(_fv.Normal, sign *Math.PI, xyz);
                transformedRaw = transformedRaw.Select(c => c.CreateTransformed(trRot)).ToList();

                // After the half turn the Y offset is added instead of subtracted, while X is
                // still subtracted.
                trTranslate = Transform.CreateTranslation(_fv.LeftToRight * -XOffsetSawContour + _fv.BottomToTop * YOffsetSawContour);
            }
           

            transformedRaw = transformedRaw.Select(c => c.CreateTransformed(trTranslate)).ToList();

            // The extended outline is ordered clockwise from its lowest-left point, giving the saw
            // loop a fixed start and direction; it is reversed when counterclockwise output is
            // requested.
            var getSawCutLoopCurves = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(Sheath.Doc, _extendedContour.AllCurves.GetContiguosCurves(),
                _fv.LeftToRight, _fv.BottomToTop);


            if (outlineDir == OutlineDir.Counterclockwise)
            {
                getSawCutLoopCurves = getSawCutLoopCurves.RevereseCurves();
            }
            // An edge is dropped when both its endpoints lie on a single raw-board curve, because
            // the board edge already forms it; all other edges are kept as saw cuts, in loop
            // order.
            _sawCutCurves.AddRange(getSawCutLoopCurves
                .Where(c => !transformedRaw
                    .Any(r => r.IsPointOnCurve(c.EndPoint(0)) && r.IsPointOnCurve(c.EndPoint(1)))));
        }

        /// <summary>
        /// Transforms BP's left and/or right plane in place; the front, back, top and bottom planes
        /// are not changed.
        /// </summary>
        public void AdjustBP(Transform trLeft, Transform trRight, bool extendLeft, bool extendRight)
        {

            
            if (extendLeft)
            {
                BP.Left.ApplyTransform(trLeft);
            }
            if (extendRight)
            {
                BP.Right.ApplyTransform(trRight);
            }
        }


        /// <summary>
        /// Always starts from the sheath's original contour, so a repeated call rebuilds the
        /// outline from scratch, while BP's planes move again by the extensions each time.
        /// </summary>
        public void CalculateExtendedContour(bool extendLeft, bool extendRight, double extensionLeft, double extensionRight)
        {
            var loopkCurves = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(Sheath.Doc, Sheath.ProfileContour.Profile.AllCurves.GetContiguosCurves(), _fv.LeftToRight, _fv.BottomToTop);
            
            var comparer = new XYZ_ByDirectionComparer(Sheath.PV.FrameVectorsBase.LeftToRight);
            // Every loop point is projected onto the sheath's bottom plane and ordered along
            // LeftToRight, so First is the leftmost position and Last the rightmost.
            var extremals = loopkCurves.GetPointsOfCurves().Select(p => ProjectionUtils.PointProjectionOnPlane(Sheath.BP.Bottom, p)).OrderBy(x => x, comparer);

            if (extendLeft)
            {
                // Reset only for the side being extended; the other side's list keeps what it
                // held, which is null if it was never set.
                LeftTongueGrooveCurves = new List<Curve>();
                var extremalLeft = extremals.First();

                loopkCurves = ExtendCurvesInDirection(loopkCurves, extremalLeft, Sheath.PV.Left, extensionLeft, Sheath.BP.Bottom, true);

            }
                

            if (extendRight)
            {
                RightTongueGrooveCurves = new List<Curve>();
                var extremalRight = extremals.Last();
                loopkCurves = ExtendCurvesInDirection(loopkCurves, extremalRight, Sheath.PV.Right, extensionRight, Sheath.BP.Bottom, false);
            }


            CurveArray ca = new CurveArray();
            loopkCurves.ForEach(x => ca.Append(x));

            // The rebuilt outline becomes the extended contour that ExtendedProfile and
            // CalculateSawCutCurves read.
            _extendedContour = BaseProfileManager.GetProfileCurveModel(ca, Sheath.PV.Left, Sheath.PV.Top, true);

            // BP is moved by the same distances as the outline edges, so the planes and the
            // extended profile stay aligned.
            Transform trLeft = Transform.CreateTranslation(extensionLeft * Sheath.PV.Left);
            Transform trRight = Transform.CreateTranslation(extensionRight * Sheath.PV.Right);
            AdjustBP(trLeft, trRight, extendLeft, extendRight);
        }

        /// <summary>
        /// Sorts horizontally contiguos curves and extend the curves that are perpendicular to the diresction .
        /// </summary>
        /// <param name="extendDirection"> Is the direction of extension.</param>
        /// <param name="left"> true if the direction is to the left.</param>
        private List<Curve> ExtendCurvesInDirection(List<Curve> curves ,XYZ extremalProjectedPointInDirection, XYZ extendDirection, double extendValue, Plane projectionPlane, bool left)
        {
            // Works on a contiguous ordered loop; vertical edges are those whose two endpoints
            // both project onto the extremal point, i.e. edges standing perpendicular to the
            // projection plane at the far side.
            var loop = curves.GetContiguosCurves(true);
            var verticalCurves = loop.Where(c => (ProjectionUtils.PointProjectionOnPlane(projectionPlane, c.EndPoint(0)).EqualsXYZ(extremalProjectedPointInDirection)
                                                && ProjectionUtils.PointProjectionOnPlane(projectionPlane, c.EndPoint(1)).EqualsXYZ(extremalProjectedPointInDirection))).Select(c => (Curve)c.Clone()).ToList();

            // Without such an edge the reordered loop is returned unextended, and no
            // tongue-and-groove curve is recorded.
            if (verticalCurves.Count == 0)
            {
                return loop;
            }

            // The loop count is read again on each pass because curves are inserted and removed
            // inside the loop.
            for (int i = 0; i < loop.Count(); i++)
            {
                if (verticalCurves.Any(ec => loop[i].AreEqualInAnyDirection(ec, 0.0001)))
                {
                    
                    // The matched edge is shifted whole by extendValue along extendDirection and
                    // rebuilt as a straight line.
                    var extendedCurve = Line.CreateBound(loop[i].EndPoint(0) + extendDirection * extendValue,
                        loop[i].EndPoint(1) + extendDirection * extendValue);

                    // Neighbour indices wrap around: with four curves and i = 0, the previous
                    // curve is index 3 and the next is index 1.
                    var lineBeforeExtended = Line.CreateBound(loop[((i + loop.Count()-1) % loop.Count())].EndPoint(1), extendedCurve.EndPoint(0));

                    var beforeInserted = false;

                    // If the previous curve is parallel to the gap, within 0.01, it is lengthened
                    // by extendValue to close the gap; otherwise a bridging line is inserted.
                    if (loop[((i + loop.Count()-1) % loop.Count())].AreParallel(lineBeforeExtended, 0.01))
                    {
                        loop[((i + loop.Count()-1) % loop.Count())] =
                            loop[((i + loop.Count()-1) % loop.Count())].LenthenCurve(0, extendValue);
                    }
                    else
                    {
                        beforeInserted = true;
                    }
                        
                    

                    // Same check for the following curve, joining the shifted edge's end to the
                    // next curve's start.
                    var lineAfterExtended = Line.CreateBound(extendedCurve.EndPoint(1), loop[((i + 1)) % loop.Count()].EndPoint(0));

                    var afterInserted = false;

                    if (loop[(i + 1) % loop.Count()].AreParallel(lineAfterExtended, 0.01))
                    {
                        loop[(i + 1) % loop.Count()] = loop[((i + 1)) % loop.Count()].LenthenCurve(extendValue, 0);
                    }
                    else
                    {
                        afterInserted = true;
                    }
                    

                    // Inserting at i in reverse order leaves the before-bridge, the shifted edge
                    // and the after-bridge in loop order; countCurve counts the bridges that were
                    // not inserted.
                    var countCurve = 0;
                    loop.RemoveAt(i);
                    if(afterInserted)
                     loop.Insert(i, lineAfterExtended);
                    else
                        countCurve++;

                    loop.Insert(i, extendedCurve);
                   
                    if (beforeInserted)
                        loop.Insert(i, lineBeforeExtended);
                    else
                        countCurve++;

                    // i advances by the number of bridges not inserted, on top of the loop's own
                    // increment.
                    i += countCurve;

                    // Every shifted edge is recorded for its side, so one side can collect several
                    // tongue-and-groove curves.
                    if (left)
                    {
                        LeftTongueGrooveCurves.Add(extendedCurve);
                    }
                    else
                    {
                        RightTongueGrooveCurves.Add(extendedCurve);
                    }
                }
            }

            return loop;
        }
    }
}
