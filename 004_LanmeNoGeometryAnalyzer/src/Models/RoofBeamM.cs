/*
 * Classifies one roof framing member from the two host faces beside it, then turns the raw angles
 * held in its CurveInfo into cut angles. DefineBeamType must run first, because
 * RecalculateTopAnglesByBeamType and RecalculateEndAnglesInRegardWithOtherBeams branch on the type
 * it sets. For hip and valley members, the end-angle work looks up neighbouring members in a
 * shared list by comparing LEAC, REAC and LC curves within a 0.0001 tolerance. A hip may also
 * build a helper line on the opposite face's plane to measure against. The slope getters read only
 * face vectors and never touch the stored angles.
 */
using LanmeNo.BimCore;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using static Autodesk.Revit.DB.SpecTypeId;

namespace LanmeNo.GeometryAnalyzer.Models
{
    /// <summary>
    /// All state lives in the type field and one CurveInfo, and the methods overwrite angles in
    /// place. RecalculateTopAnglesByBeamType rewrites LTA and RTA from their own values, so calling
    /// it again changes them again. The end-angle methods mostly compute from the stored ...O
    /// values instead.
    /// </summary>
    public class RoofBeamM
    {
        private RoofBeamType _roofbeamType;

        /// <summary>
        /// LCTransformed applies this transform to LC when it is set; null means LC is used as is.
        /// </summary>
        public Transform? TLinked { get; set; }

        public RoofBeamType RoofbeamType
        {
            get
            {
                return _roofbeamType;
            }
            set
            {
                _roofbeamType = value;
            }
        }

        private Curve _lc;
        public Curve LC
        {
            get
            {
                return _lc;
            }
            set
            {
                _lc = value;
            }
        }
        /// <summary>
        /// Each read builds a new transformed curve when TLinked is set, and otherwise returns the
        /// LC instance itself. DefineBeamType uses this form, while the end-angle code compares the
        /// untransformed LC.
        /// </summary>
        public Curve LCTransformed
        {
            get
            {
                Curve cr = _lc;
                if (TLinked != null)
                {
                    cr = cr.CreateTransformed(TLinked);
                }
                return cr;
            }
        }

        /// <summary>
        /// DefineBeamType reads the layer and profile of both faces, the slope getters read their
        /// BottomToTop vector, and the hip end-angle code reads their FaceI plane and normal.
        /// </summary>
        public HostFaceM LeftFace { get; set; }

        public HostFaceM RightFace { get; set; }

        public Curve RSAC { get; set; }

        public Curve LSAC { get; set; }

        /// <summary>
        /// REAC and LEAC are compared with neighbours' end curves and LC curves when end angles are
        /// recalculated. In the valley case, a null LEAC or REAC also marks an end with no curve.
        /// </summary>
        public Curve REAC { get; set; }

        public Curve LEAC { get; set; }

        /// <summary>
        /// Backed by _beamInfo, which starts as a new CurveInfo, so reads return an object unless
        /// null is assigned; the recalculation methods write its fields directly.
        /// </summary>
        public CurveInfo BeamInfo
        {
            get
            {
                return _beamInfo;
            }
            set
            {
                _beamInfo = value;
            }
        }

        #region Methods

        /// <summary>
        /// Both sides Top gives Ridge, and one Top with one Bottom gives Cripple. Otherwise, an
        /// Eave layer on either side with a Left or Right position gives Outrigger, and two
        /// non-eave faces split on RLTA. An Eave face without a Left or Right position matches no
        /// case, so the type keeps its previous value. Any exception, such as from a null face, is
        /// swallowed with the same result.
        /// </summary>
        public void DefineBeamType()
        {
            try
            {
                var leftLayer = LeftFace.Layer;
                var rightLayer = RightFace.Layer;
                // Positions are found for LCTransformed, so a linked member is tested in the
                // faces' coordinates rather than its own.
                var leftSidePosition = LeftFace.HostFaceProfileByVectors.FindCurvePosition(LCTransformed);
                var rightSidePosition = RightFace.HostFaceProfileByVectors.FindCurvePosition(LCTransformed);

                if (leftSidePosition == PositionSide.Top && rightSidePosition == PositionSide.Top)
                {
                    _roofbeamType = RoofBeamType.Ridge;
                }
                else if ((leftSidePosition == PositionSide.Bottom && rightSidePosition == PositionSide.Top) ||
                    (leftSidePosition == PositionSide.Top && rightSidePosition == PositionSide.Bottom))
                {
                    _roofbeamType = RoofBeamType.Cripple;
                }
                else
                {
                    // A Left or Right position on either side is enough, even if the other side
                    // reports Top.
                    if (leftLayer == LayerType.Eave || rightLayer == LayerType.Eave)
                    {
                        if ((leftSidePosition == PositionSide.Left || leftSidePosition == PositionSide.Right) ||
                            (rightSidePosition == PositionSide.Left || rightSidePosition == PositionSide.Right))
                        {
                            _roofbeamType = RoofBeamType.Outrigger;
                            return;
                        }
                    }
                    if (leftLayer != LayerType.Eave && rightLayer != LayerType.Eave)
                    {
                        // Example: an RLTA of 2.5 gives Valley, while an RLTA of π, or 3.5, gives
                        // Hip. The equality test keeps a value within tolerance of π from counting
                        // as a valley.
                        if (BeamInfo.RLTA < Math.PI && !BeamInfo.RLTA.IsDoublesEqual(Math.PI))
                        {
                            _roofbeamType = RoofBeamType.Valley;
                        }
                        else
                        {
                            _roofbeamType = RoofBeamType.Hip;
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Ridge and Hip pass each top angle through RecalculateTopAngles twice, the other three
        /// types once; any other type leaves LTA and RTA unchanged. Mapped twice, 0.3 goes to
        /// 1.2708 and back to 0.3, while 2.0 goes to 1.1416 and then 0.4292.
        /// </summary>
        public void RecalculateTopAnglesByBeamType()
        {
            if (_roofbeamType == RoofBeamType.Ridge)
            {
                _beamInfo.LTA = RecalculateTopAngles(_beamInfo.LTA);
                _beamInfo.RTA = RecalculateTopAngles(_beamInfo.RTA);

                _beamInfo.LTA = RecalculateTopAngles(_beamInfo.LTA);
                _beamInfo.RTA = RecalculateTopAngles(_beamInfo.RTA);
            }
            else if (_roofbeamType == RoofBeamType.Hip)
            {
                _beamInfo.LTA = RecalculateTopAngles(_beamInfo.LTA);
                _beamInfo.RTA = RecalculateTopAngles(_beamInfo.RTA);

                _beamInfo.LTA = RecalculateTopAngles(_beamInfo.LTA);
                _beamInfo.RTA = RecalculateTopAngles(_beamInfo.RTA);
            }
            else if (_roofbeamType == RoofBeamType.Valley)
            {
                _beamInfo.LTA = RecalculateTopAngles(_beamInfo.LTA);
                _beamInfo.RTA = RecalculateTopAngles(_beamInfo.RTA);
            }
            else if (_roofbeamType == RoofBeamType.Cripple)
            {
                _beamInfo.LTA = RecalculateTopAngles(_beamInfo.LTA);
                _beamInfo.RTA = RecalculateTopAngles(_beamInfo.RTA);
            }
            else if (_roofbeamType == RoofBeamType.Outrigger)
            {
                _beamInfo.LTA = RecalculateTopAngles(_beamInfo.LTA);
                _beamInfo.RTA = RecalculateTopAngles(_beamInfo.RTA);
            }
        }

        /// <summary>
        /// Maps an angle up to π/2 to its complement and one in (π/2, π] to its supplement;
        /// anything above π comes back unchanged. Example: 1.0 gives 0.5708, 2.0 gives 1.1416, and
        /// 4.0 stays 4.0. Both bounds use IsLessOrEqual, so π/2 itself becomes 0.
        /// </summary>
        double RecalculateTopAngles(double angleTop)
        {
            if (angleTop.IsLessOrEqual(Math.PI * 0.5))
            {
                angleTop = Math.PI * 0.5 - angleTop;
            }
            else if (angleTop.IsLessOrEqual(Math.PI))
            {
                angleTop = Math.PI - angleTop;
            }
            return angleTop;
        }

        #region Edge beam recalculations
        /// <summary>
        /// Only hips and valleys are adjusted; other types keep their stored end angles. Run this
        /// after DefineBeamType has run on this member and on every member in roofEdgeBeams,
        /// because both branches read the neighbours' types.
        /// </summary>
        public void RecalculateEndAnglesInRegardWithOtherBeams(List<RoofBeamM> roofEdgeBeams, Document doc)
        {
            if (_roofbeamType == RoofBeamType.Hip || _roofbeamType == RoofBeamType.Valley)
            {
                if (_roofbeamType == RoofBeamType.Hip)
                {
                    RecalculateHipEndAngles(roofEdgeBeams, doc);
                }
                else if (_roofbeamType == RoofBeamType.Valley)
                {
                    RecalculateValleyEndAngles(roofEdgeBeams);
                }
            }
        }

        /// <summary>
        /// Start angles become complements of their originals when those are non-zero. End angles
        /// change only when both LEAO and REAO are non-zero. Then a neighbour sharing an end curve
        /// and touching LC sets the pair by measuring against a helper line. Otherwise, a neighbour
        /// whose LC equals LEAC or REAC, or the lack of one, picks a halving formula.
        /// </summary>
        void RecalculateHipEndAngles(List<RoofBeamM> roofEdgeBeams, Document doc)
        {
            // Example: an LSAO of 0.4 gives an LSA of 1.1708; a zero LSAO leaves LSA and LSAH as
            // they were.
            if (!BeamInfo.LSAO.IsDoublesEqual(0))
            {
                BeamInfo.LSA = Math.PI * 0.5 - BeamInfo.LSAO;
                BeamInfo.LSAH = Math.PI * 0.5 - BeamInfo.LSAHO;
            }
            if (!BeamInfo.RSAO.IsDoublesEqual(0))
            {
                BeamInfo.RSA = Math.PI * 0.5 - BeamInfo.RSAO;
                BeamInfo.RSAH = Math.PI * 0.5 - BeamInfo.RSAHO;
            }
            if (!BeamInfo.LEAO.IsDoublesEqual(0) && !BeamInfo.REAO.IsDoublesEqual(0))
            {
                // A match is a neighbour whose REAC coincides with this LEAC, or whose LEAC
                // coincides with this REAC, in either direction, and whose LC touches this LC, all
                // within 0.0001. The Find calls below run only after this test passed, so they
                // never see a null list.
                if (roofEdgeBeams != null && roofEdgeBeams.Any(x => this.LEAC!.AreEqualInAnyDirection(x.REAC, 0.0001) && this.LC.AreConnected(x.LC, 0.0001))
                    || roofEdgeBeams != null && roofEdgeBeams.Any(x => this.REAC!.AreEqualInAnyDirection(x.LEAC, 0.0001) && this.LC.AreConnected(x.LC, 0.0001)))
                {
                    if (roofEdgeBeams.Find(x => this.LEAC!.AreEqualInAnyDirection(x.REAC, 0.0001) && this.LC.AreConnected(x.LC, 0.0001)) != null)
                    {
                        // The helper line runs from the joint of LC and LEAC to the right face's
                        // plane. Its angle to LC on that face sets REA, and LEA becomes the
                        // supplement of REA.
                        var opositeCurve = CreateOpositeCurveOnFaceByVerticalIntersection(LEAC, RightFace.FaceI.P);
                        if (opositeCurve != null)
                        {
                            if (CalculateEndAngleRotatedAndHorizontal(LC, opositeCurve, PositionSide.Right, RightFace,
                                out double angle, out double horAngle))
                            {
                                // Example: a measured angle of 0.5 gives an REA of 1.0708 and an
                                // LEA of 2.0708; the horizontal values follow the same steps.
                                BeamInfo.REA = Math.PI * 0.5 - angle;
                                BeamInfo.REAH = Math.PI * 0.5 - horAngle;
                                BeamInfo.LEA = Math.PI - BeamInfo.REA;
                                BeamInfo.LEAH = Math.PI - BeamInfo.REAH;
                            }
                        }
                    }
                    // Mirrors the branch above against the left face. When both neighbours match
                    // and both measurements succeed, this branch runs last and its values win.
                    if (roofEdgeBeams.Find(x => this.REAC!.AreEqualInAnyDirection(x.LEAC, 0.0001) && this.LC.AreConnected(x.LC, 0.0001)) != null)
                    {
                        var opositeCurve = CreateOpositeCurveOnFaceByVerticalIntersection(REAC, LeftFace.FaceI.P);
                        if (opositeCurve != null)
                        {
                            if (CalculateEndAngleRotatedAndHorizontal(LC, opositeCurve, PositionSide.Left, LeftFace,
                                out double angle, out double horAngle))
                            {
                                BeamInfo.LEA = Math.PI * 0.5 - angle;
                                BeamInfo.LEAH = Math.PI * 0.5 - horAngle;
                                BeamInfo.REA = Math.PI - BeamInfo.LEA;
                                BeamInfo.REAH = Math.PI - BeamInfo.LEAH;
                            }
                        }
                    }
                }
                else
                {
                    // This fallback finds a neighbour whose LC equals this beam's LEAC or REAC,
                    // with no connection test.
                    var leftEdgeBeam = roofEdgeBeams?.Find(x => this.LEAC!.AreEqualInAnyDirection(x.LC, 0.0001));
                    var rightEdgeBeam = roofEdgeBeams?.Find(x => this.REAC!.AreEqualInAnyDirection(x.LC, 0.0001));
                    if (leftEdgeBeam != null)
                    {
                        // A hip or valley on the left takes priority: it halves LEAO and returns
                        // before the right neighbour is checked. Example: an LEAO of 0.6 gives an
                        // LEA of 1.2708 and an REA of 2.8416.
                        if (leftEdgeBeam.RoofbeamType == RoofBeamType.Hip || leftEdgeBeam.RoofbeamType == RoofBeamType.Valley)
                        {
                            BeamInfo.LEA = Math.PI * 0.5 - BeamInfo.LEAO * 0.5;
                            BeamInfo.REA = Math.PI - BeamInfo.LEAO * 0.5;
                            BeamInfo.LEAH = Math.PI * 0.5 - BeamInfo.LEAHO * 0.5;
                            BeamInfo.REAH = Math.PI - BeamInfo.LEAHO * 0.5;

                            return;
                        }
                    }
                    if (rightEdgeBeam != null)
                    {
                        if (rightEdgeBeam.RoofbeamType == RoofBeamType.Hip || rightEdgeBeam.RoofbeamType == RoofBeamType.Valley)
                        {
                            BeamInfo.REA = Math.PI * 0.5 - BeamInfo.REAO * 0.5;
                            BeamInfo.LEA = Math.PI - BeamInfo.REAO * 0.5;
                            BeamInfo.REAH = Math.PI * 0.5 - BeamInfo.REAHO * 0.5;
                            BeamInfo.LEAH = Math.PI - BeamInfo.REAHO * 0.5;
                            return;
                        }
                    }

                    // With no hip or valley neighbour, each end is set to π minus half its
                    // original. This happens only where the current LEA or REA value is non-zero.
                    if (!BeamInfo.LEA.IsDoublesEqual(0))
                    {
                        BeamInfo.LEA = Math.PI - BeamInfo.LEAO * 0.5;
                        BeamInfo.LEAH = Math.PI - BeamInfo.LEAHO * 0.5;
                    }
                    if (!BeamInfo.REA.IsDoublesEqual(0))
                    {
                        BeamInfo.REA = Math.PI - BeamInfo.REAO * 0.5;
                        BeamInfo.REAH = Math.PI - BeamInfo.REAHO * 0.5;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a line from the joint of LC and curveToAnalyze to the point where a vertical line
        /// through an offset spot meets the given plane. The angle on the opposite face is then
        /// measured against this line. Returns null when the vertical misses the plane or any step
        /// throws.
        /// </summary>
        public Curve? CreateOpositeCurveOnFaceByVerticalIntersection(Curve curveToAnalyze, Plane facePlaneOfOpositeCurve)
        {
            try
            {
                var vector = curveToAnalyze.GetVectorFromPoint(LC.GetConnectionPoint(curveToAnalyze, 0.0001)).Negate();
                // The offset is ten times the reversed vector taken from the joint along
                // curveToAnalyze. The joint is looked up again for each use, with the same
                // tolerance.
                var org = LC.GetConnectionPoint(curveToAnalyze, 0.0001) + vector * 10;
                // The line is unbound, so the intersection is found however far above or below the
                // offset spot the plane lies.
                var lvertical = LineUtils.NewLineUnbound(org, XYZ.BasisZ);
                var intersectionPoint = lvertical.CurvePlaneIntersection(facePlaneOfOpositeCurve);
                if (intersectionPoint is not null)
                {
                    var opositeCurve = LineUtils.NewLine(LC.GetConnectionPoint(curveToAnalyze, 0.0001), intersectionPoint);
                    return opositeCurve;
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Valley start angles are measured from the supplement of their original, and each end is
        /// handled on its own rather than requiring both originals to be non-zero.
        /// </summary>
        void RecalculateValleyEndAngles(List<RoofBeamM> roofEdgeBeams)
        {
            if (!BeamInfo.LSAO.IsDoublesEqual(0) && !BeamInfo.LSAO.IsDoublesEqual(Math.PI))
            {
                // This equals LSAO − π/2, so an LSAO of 2.0 gives an LSA of 0.4292; originals of 0
                // or π are left alone.
                BeamInfo.LSA = Math.PI * 0.5 - (Math.PI - BeamInfo.LSAO);
                BeamInfo.LSAH = Math.PI * 0.5 - (Math.PI - BeamInfo.LSAHO);
            }
            if (!BeamInfo.RSAO.IsDoublesEqual(0) && !BeamInfo.RSAO.IsDoublesEqual(Math.PI))
            {
                BeamInfo.RSA = Math.PI * 0.5 - (Math.PI - BeamInfo.RSAO);
                BeamInfo.RSAH = Math.PI * 0.5 - (Math.PI - BeamInfo.RSAHO);
            }
            // A hip or valley whose LC equals LEAC halves the original; any other neighbour, or
            // none, uses it whole. Example: an LEAO of 0.8 gives an LEA of 1.1708 against a hip
            // and 0.7708 otherwise.
            if (!BeamInfo.LEAO.IsDoublesEqual(0))
            {
                var leftEdgeBeam = roofEdgeBeams?.Find(x => this.LEAC!.AreEqualInAnyDirection(x.LC, 0.0001));
                if (leftEdgeBeam != null)
                {
                    if (leftEdgeBeam.RoofbeamType == RoofBeamType.Hip || leftEdgeBeam.RoofbeamType == RoofBeamType.Valley)
                    {
                        BeamInfo.LEA = Math.PI * 0.5 - BeamInfo.LEAO * 0.5;
                        BeamInfo.LEAH = Math.PI * 0.5 - BeamInfo.LEAHO * 0.5;
                    }
                    else
                    {
                        BeamInfo.LEA = Math.PI * 0.5 - BeamInfo.LEAO;
                        BeamInfo.LEAH = Math.PI * 0.5 - BeamInfo.LEAHO;
                    }
                }
                else
                {
                    BeamInfo.LEA = Math.PI * 0.5 - BeamInfo.LEAO;
                    BeamInfo.LEAH = Math.PI * 0.5 - BeamInfo.LEAHO;
                }
            }
            if (!BeamInfo.REAO.IsDoublesEqual(0))
            {
                var rightEdgeBeam = roofEdgeBeams?.Find(x => this.REAC!.AreEqualInAnyDirection(x.LC, 0.0001));
                if (rightEdgeBeam != null)
                {
                    if (rightEdgeBeam.RoofbeamType == RoofBeamType.Hip || rightEdgeBeam.RoofbeamType == RoofBeamType.Valley)
                    {
                        BeamInfo.REA = Math.PI * 0.5 - BeamInfo.REAO * 0.5;
                        BeamInfo.REAH = Math.PI * 0.5 - BeamInfo.REAHO * 0.5;
                    }
                    else
                    {

                        BeamInfo.REA = Math.PI * 0.5 - BeamInfo.REAO;
                        BeamInfo.REAH = Math.PI * 0.5 - BeamInfo.REAHO;
                    }
                }
                else
                {
                    BeamInfo.REA = Math.PI * 0.5 - BeamInfo.REAO;
                    BeamInfo.REAH = Math.PI * 0.5 - BeamInfo.REAHO;
                }
            }
            // When one end has neither an original angle nor an end curve, it becomes the
            // supplement of the other end, which the steps above have already set. Example: an REA
            // of 1.2 gives an LEA of 1.9416.
            if (BeamInfo.LEAO.IsDoublesEqual(0) && LEAC == null && !BeamInfo.REAO.IsDoublesEqual(0))
            {
                BeamInfo.LEA = Math.PI - BeamInfo.REA;
                BeamInfo.LEAH = Math.PI - BeamInfo.REAH;
            }
            if (BeamInfo.REAO.IsDoublesEqual(0) && REAC == null && !BeamInfo.LEAO.IsDoublesEqual(0))
            {
                BeamInfo.REA = Math.PI - BeamInfo.LEA;
                BeamInfo.REAH = Math.PI - BeamInfo.LEAH;
            }
        }
        #endregion
        #endregion

        #region Calculations
        #region Static methods

        /// <summary>
        /// Measures the angle between lc and c at their shared point, both on the hostSide face
        /// plane (normal FaceI.N) and in plan. The side and the connection position choose which
        /// vector the angle is measured from, so Right at Start and Left at End use the same order.
        /// Both outputs are 0 and the result is false when no connection is found, c gives no
        /// vector there, the angle exceeds π, or a call throws. For a side other than Left or
        /// Right, angle stays 0 and the result is true.
        /// </summary>
        public static bool CalculateEndAngleRotatedAndHorizontal(Curve lc, Curve c, PositionSide side, HostFaceM hostSide, out double angle, out double horAngle)
        {
            angle = 0;
            horAngle = 0;
            try
            {
                LineConection position = 0;
                var point = CurveUtils.GetConnectionPointAndPosition(lc, c, out position);
                if (point != null && position != LineConection.None)
                {
                    var vectorMyPoint = lc.GetVectorFromPoint(point);
                    var vector = c.GetVectorFromPoint(point);
                    if (vector != null)
                    {
                        if (side == PositionSide.Right)
                        {
                            if (position == LineConection.Start)
                            {
                                angle = vectorMyPoint.AngleOnPlaneTo(vector, hostSide.FaceI.N);
                                horAngle = AngleUtils.HorAngleOnPlane(vectorMyPoint, vector, XYZ.BasisZ);
                            }
                            else
                            {
                                angle = vector.AngleOnPlaneTo(vectorMyPoint, hostSide.FaceI.N);
                                horAngle = AngleUtils.HorAngleOnPlane(vector, vectorMyPoint, XYZ.BasisZ);
                            }
                        }
                        else if (side == PositionSide.Left)
                        {
                            if (position == LineConection.Start)
                            {
                                angle = vector.AngleOnPlaneTo(vectorMyPoint, hostSide.FaceI.N);
                                horAngle = AngleUtils.HorAngleOnPlane(vector, vectorMyPoint, XYZ.BasisZ);

                            }
                            else
                            {
                                angle = vectorMyPoint.AngleOnPlaneTo(vector, hostSide.FaceI.N);
                                horAngle = AngleUtils.HorAngleOnPlane(vectorMyPoint, vector, XYZ.BasisZ);
                            }
                        }
                        // Revit's AngleOnPlaneTo returns 0 to 2π around the normal, so this keeps
                        // only angles up to π, within tolerance.
                        if (angle.IsLessOrEqual(Math.PI))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {

            }
            return false;
        }

        #endregion
        #region Extracted angles
        /// <summary>
        /// Uses the left face, or the right face when there is no left face. The angle is taken
        /// between the face's BottomToTop vector and the same vector with Z set to 0. Example:
        /// (1,0,1) and (1,0,0) are π/4 apart. Returns 0 when both faces are null or a call throws.
        /// </summary>
        public double GetRoofSlope()
        {
            try
            {
                if (LeftFace != null)
                {
                    return AngleUtils.GetMinAngle(LeftFace.FaceVectors.BottomToTop.GetXYZWithZ(0), LeftFace.FaceVectors.BottomToTop);
                }
                else if (RightFace != null)
                {

                    return AngleUtils.GetMinAngle(RightFace.FaceVectors.BottomToTop.GetXYZWithZ(0), RightFace.FaceVectors.BottomToTop);
                }
            }
            catch
            {

            }
            return 0;
        }

        /// <summary>
        /// Same measure as GetRoofSlope, for the left face only; 0 when it is null or a call
        /// throws.
        /// </summary>
        public double GetLeftSlope()
        {
            try
            {
                if (LeftFace != null)
                {
                    return AngleUtils.GetMinAngle(LeftFace.FaceVectors.BottomToTop.GetXYZWithZ(0), LeftFace.FaceVectors.BottomToTop);
                }
            }
            catch
            {

            }
            return 0;
        }

        /// <summary>
        /// Same measure as GetRoofSlope, for the right face only; 0 when it is null or a call
        /// throws.
        /// </summary>
        public double GetRightSlope()
        {
            try
            {
                if (RightFace != null)
                {
                    return AngleUtils.GetMinAngle(RightFace.FaceVectors.BottomToTop.GetXYZWithZ(0), RightFace.FaceVectors.BottomToTop);
                }
            }
            catch
            {

            }
            return 0;
        }
        #endregion
        #endregion
        public CurvesConnectionType ConnectionType { get; set; } = CurvesConnectionType.AreEqual;

        /// <summary>
        /// Created with the instance, so BeamInfo and the top-angle method can write into it
        /// straight away.
        /// </summary>
        private CurveInfo _beamInfo = new CurveInfo();
    }

    /// <summary>
    /// Pairs an analysed RoofBeamM with a Revit Element; the constructor stores both references as
    /// given, with no checks.
    /// </summary>
    public class RoofBeamMInserted
    {
        public RoofBeamM BeamInfo { get; set; }
        public Element Beam { get; set; }

        public RoofBeamMInserted(RoofBeamM beamInfo, Element beam)
        {
            BeamInfo = beamInfo;
            Beam = beam;
        }

    }
}
