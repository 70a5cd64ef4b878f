/*
 * Provides a reference surface for a framing host that is either a flat Plane or a cylindrical
 * face built around an arc, and maps points and curves onto it. The static factories choose
 * between the two: an Arc curve gives the cylindrical form and any other curve gives a plane
 * through its start point. Most projection, intersection, offset and distance methods check
 * FramePlane first and then FrameFace. When the surface is cylindrical, they follow CurrentArc,
 * and otherwise they use straight lines. Nearly every method swallows exceptions and returns null,
 * the input unchanged, or a straight-line fallback, so callers must expect those results rather
 * than errors.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Only one surface form is filled per instance: the two-argument constructor sets FramePlane,
    /// and the four-argument one sets FrameFace, FrameFaceUnbound, CurrentArc and ArcVector
    /// together.
    /// </summary>
    public class FrameDatumPlane : FrameVectors
    {
        public FramingHost FrameHost { get; private set; }
        /// <summary>
        /// The internal setter lets the one-argument constructor leave the plane empty and have it
        /// assigned later within the assembly.
        /// </summary>
        public Plane FramePlane { get; internal set; }
        public CylindricalFace FrameFace { get; private set; }
        /// <summary>
        /// Cylinder built on the arc lengthened almost to a full turn, so projections and
        /// intersections beyond the arc's ends still hit it; it is preferred over FrameFace
        /// whenever it is not null.
        /// </summary>
        public CylindricalFace FrameFaceUnbound { get; private set; }
        public Arc CurrentArc { get; private set; }
        public XYZ ArcVector { get; private set; }
        /// <summary>A datum plane of the host whose frame plane is set afterwards.</summary>
        public FrameDatumPlane(FramingHost frameHost) : base(frameHost)
        {
            FrameHost = frameHost;
        }
        public FrameDatumPlane(FramingHost frameHost, Plane framePlane) : base(frameHost)
        {
            FrameHost = frameHost;
            this.FramePlane = framePlane;
        }
        /// <summary>
        /// Stores the arc so that its direction agrees with the inherited LeftToRight vector, which
        /// keeps later sign and tangent checks consistent.
        /// </summary>
        public FrameDatumPlane(FramingHost frameHost, CylindricalFace cylindricalOnLayer, CylindricalFace cylindricalOnLayerUnbound, Arc arc) : base(frameHost)
        {
            FrameHost = frameHost;
            this.FrameFace = cylindricalOnLayer;
            this.FrameFaceUnbound = cylindricalOnLayerUnbound;
            ArcVector = arc.GetVectorOfCurve();
            // If reversing throws, the original arc is kept, and ArcVector may then still disagree
            // with LeftToRight; GetRotateVector allows for this by negating its tangent.
            if (!LeftToRight.IsVectorsEqual(ArcVector))
            {
                try
                {
                    arc = arc.ReverseCurve() as Arc;
                }
                catch { }
            }
            this.CurrentArc = arc;
            // Recomputed because the arc may have been replaced by its reversed copy.
            ArcVector = arc.GetVectorOfCurve();
        }
        /// <summary>
        /// Builds the bound cylinder from the arc itself and a second, nearly closed cylinder from
        /// a lengthened copy; if building the second one fails, it stays null and lookups fall back
        /// to the bound face.
        /// </summary>
        public static FrameDatumPlane GetArcFrameDatumPlane(Arc currentLayerArc, FramingHost frameHost)
        {
            var layerCylinder = currentLayerArc.GetCylindricalFaceOnArc();
            CylindricalFace coreLayerCylindricalUnbound = null;
            try
            {
                Curve unboundCurveLC = currentLayerArc.Clone() as Arc;
                unboundCurveLC.MakeUnbound();
                // The extension is the unbound copy's length minus the arc's length, less 0.002,
                // so the grown arc stops just short of closing. For example, an unbound length of
                // 6.283 and an arc of 1.571 give 4.710, so each end grows by 2.355.
                double currentArcLength = unboundCurveLC.ApproximateLength - currentLayerArc.ApproximateLength - 0.002;

                coreLayerCylindricalUnbound = (currentLayerArc.Clone().LenthenCurveArc(currentArcLength / 2, currentArcLength / 2) as Arc).
                    GetCylindricalFaceOnArc();
            }
            catch { }
            return new FrameDatumPlane(frameHost, layerCylinder, coreLayerCylindricalUnbound, currentLayerArc);
        }
        /// <summary>
        /// Wraps the Revit host in a new FramingHost and delegates.
        /// </summary>
        public static FrameDatumPlane GetLocationCurveDatumnPlane(HostObject frameHost)
        {
            return GetLocationCurveDatumnPlane(new FramingHost(frameHost));
        }
        public static FrameDatumPlane GetCoreLayerDatumnPlane(HostObject frameHost, Curve coreLayerCurve)
        {
            return GetCurveDatumnPlane(new FramingHost(frameHost), coreLayerCurve);
        }
        /// <summary>
        /// Works on a clone of the host's location curve; any failure, including a host without a
        /// usable location curve, yields null.
        /// </summary>
        public static FrameDatumPlane GetLocationCurveDatumnPlane(FramingHost frameHost)
        {
            try
            {
                Curve locationCurveCurveByHost = frameHost.ParentHost.GetLocationCurveCurve();
                locationCurveCurveByHost = locationCurveCurveByHost.Clone();
                return GetCurveDatumnPlane(frameHost, locationCurveCurveByHost);
            }
            catch { }
            return null;
        }
        /// <summary>
        /// For non-arc curves the plane passes through the curve's start point, with a normal taken
        /// from frameHost.Fv; returns null on any exception.
        /// </summary>
        public static FrameDatumPlane GetCurveDatumnPlane(FramingHost frameHost, Curve curve)
        {
            try
            {
                if (curve is Arc)
                {
                    return GetArcFrameDatumPlane(curve as Arc, frameHost);
                }
                else
                {
                    Plane framePlane = frameHost.Fv.Normal.NewPlane(CurveUtils.GetEndPoint(curve, 0));
                    return new FrameDatumPlane(frameHost, framePlane);
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Moves a curve onto the datum surface. Arcs are offset, lines that run left to right on a
        /// cylindrical datum (or are flagged horizontal) become arcs, and other lines are rebuilt
        /// between projected endpoints. On failure, the input is returned unchanged.
        /// </summary>
        public Curve PushCurveOnPlane(Curve curve, bool isHorizontal = false)
        {
            try
            {
                if (curve != null)
                {
                    XYZ p1 = null;
                    XYZ p2 = null;
                    if (curve.IsBound)
                    {
                        p1 = curve.GetEndPoint(0);
                        p2 = curve.GetEndPoint(1);
                    }
                    else
                    {
                        // An unbound curve has no endpoints, so two points at raw parameters 0 and
                        // 1 stand in for them.
                        p1 = curve.Evaluate(0, false);
                        p2 = curve.Evaluate(1, false);
                    }
                    XYZ left = PointProjectionOnPlane(p1);
                    XYZ right = PointProjectionOnPlane(p2);
                    if (curve is Arc)
                    {
                        var leftRightVec = p1.GetVector(left);
                        // Signed distance from the start point to its projection, measured along
                        // the direction towards the projection.
                        double diameter = left.GetDistanceInVerctorWithSign(p1, leftRightVec);
                        // A zero distance means the arc already lies on the surface, so it is
                        // returned unchanged.
                        if (!diameter.IsDoublesEqual(0))
                        {
                            
                            // The offset is positive when the start tangent crossed with the arc
                            // normal points the same way as the projection direction, and negative
                            // otherwise.
                            if(curve.ComputeDerivatives(0, true).BasisX.Normalize().CrossProduct((curve as Arc).Normal).IsVectorsEqual(leftRightVec))
                            {
                                diameter = Math.Abs(diameter);
                            }
                            else
                            {
                                diameter = -Math.Abs(diameter);
                            }
                            return curve.CreateOffset(diameter, (curve as Arc).Normal);
                        }
                        return curve;
                    }
                    else if (FrameFace != null && curve.GetVectorOfCurve().IsVectorsEqualAnySide(LeftToRight) |
                        isHorizontal)
                    {
                        XYZ middlePoint = null;
                        try
                        {
                            double pLeftToArc = CurrentArc.GetRawParameterByPoint(CurrentArc.GetPointProjected(left));
                            double pRightToArc = CurrentArc.GetRawParameterByPoint(CurrentArc.GetPointProjected(right));
                            // GetArcStartEndDegree can also change pRightToArc through ref, so
                            // both parameters are read after this call.
                            pLeftToArc = CurrentArc.GetArcStartEndDegree(pLeftToArc, ref pRightToArc);
                            double parForMid = 0;
                            // Either branch gives the average of the two parameters: 0.2 and 1.0
                            // give 0.6, and so do 1.0 and 0.2.
                            if (pLeftToArc < pRightToArc)
                            {
                                double semiLength = (pRightToArc - pLeftToArc) / 2;
                                parForMid = pLeftToArc + semiLength;
                            }
                            else
                            {
                                double semiLength = (pLeftToArc - pRightToArc) / 2;
                                parForMid = pLeftToArc - semiLength;
                            }
                            middlePoint = CurrentArc.Evaluate(parForMid, false);
                            // The mid point is moved to the left endpoint's height before
                            // projecting, so the new arc stays level with that endpoint.
                            middlePoint = middlePoint.GetXYZWithZ(left.Z);
                            middlePoint = PushPointsOnPlane(middlePoint);
                        }
                        catch { }
                        // If the path along CurrentArc failed, the chord midpoint is projected
                        // instead; if that is also null, Arc.Create throws and the original curve
                        // is returned.
                        if (middlePoint == null)
                        {
                            middlePoint = PushPointsOnPlane(left.GetMiddlePoint(right));
                        }
                        var arc = Arc.Create(left, right, middlePoint);
                        // Keeps the result unbound when the input was unbound.
                        if (!curve.IsBound)
                        {
                            arc.MakeUnbound();
                        }
                        return arc;
                    }
                    else if (curve.IsBound)
                    {
                        return left.NewLineBound(right);
                    }
                    else
                    {
                        return left.NewLineUnbound(left.GetVector(right));
                    }
                }
            }
            catch { }
            return curve;
        }
        /// <summary>
        /// Only acts on a planar datum. It shifts the whole curve so that its start point meets
        /// FramePlane along the vertical, using a probe line that reaches 100 units above and below
        /// the point; cylindrical datums get the curve back unchanged.
        /// </summary>
        public Curve PushCurveOnPlaneShaftLike(Curve curve)
        {
            if (curve != null && FramePlane != null)
            {
                XYZ p1 = null;
                if (curve.IsBound)
                {
                    p1 = CurveUtils.GetEndPoint(curve, 0);
                }
                else
                {
                    p1 = curve.Evaluate(0, false);
                }
                var lineToDatumPlane = (p1 + XYZ.BasisZ.Negate() * 100)
                    .NewLineBound(p1 + XYZ.BasisZ * 100);
                var pInsert = FramePlane.LinePlaneIntersectionRealNotProjection(lineToDatumPlane);
                var vInsert = p1.GetVector(pInsert);
                var distInsert = p1.GetDistanceInVerctorWithSign(pInsert, vInsert);
                return curve.CreateTransformed(Transform.CreateTranslation(vInsert * distInsert));
            }
            return curve;
        }
        public Curve GetCurrentArcUnbound()
        {
            // Works on a clone so that CurrentArc stays bound; it throws when CurrentArc is null,
            // which the callers catch.
            Curve curveUnbound = CurrentArc.Clone();
            curveUnbound.MakeUnbound();
            return curveUnbound;
        }
        public XYZ GetLinesIntersectionPointOnPlane(Line sillLcUnbound, Line line)
        {
            return FramePlane.GetLinesIntersectionPointOnPlane(sillLcUnbound, line);
        }
        public XYZ PushPointsOnPlane(XYZ p)
        {
            try
            {
                return PointProjectionOnPlane(p);
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Null results from PointProjectionOnPlane are added as they are, so the list keeps the
        /// input's count and order; a null input list gives an empty list.
        /// </summary>
        public List<XYZ> PushPointsOnPlane(List<XYZ> intersect)
        {
            var pointsList = new List<XYZ>();
            try
            {
                foreach (var p in intersect)
                {
                    try
                    {
                        pointsList.Add(PointProjectionOnPlane(p));
                    }
                    catch { }
                }
            }
            catch { }
            return pointsList;
        }
        /// <summary>
        /// returns null if no intersection
        /// </summary>
        public XYZ PointProjectionOnPlane(XYZ point)
        {
            try
            {
                if (FramePlane != null)
                {
                    return FramePlane.PointProjectionOnPlane(point);
                }
                else if (FrameFace != null)
                {
                    if (FrameFaceUnbound != null)
                    {
                        return FrameFaceUnbound.GetPointProjected(point);
                    }
                    return FrameFace.GetPointProjected(point);
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// With projectionIsIntended, the curve is made unbound so that hits beyond its ends count.
        /// </summary>
        public XYZ CurvePlaneIntersection(Curve curve, bool projectionIsIntended = true)
        {
            try
            {
                Curve curveToProj = curve.Clone();
                if (projectionIsIntended)
                {
                    curveToProj = CurveUtils.MakeUnbound(curveToProj);
                }
                if (FramePlane != null)
                {
                    return curveToProj.CurvePlaneIntersection(FramePlane, projectionIsIntended);
                }
                else if (FrameFace != null)
                {
                    List<XYZ> intersect = new List<XYZ>();
                    if (FrameFaceUnbound != null)
                    {
                        intersect = curveToProj.GetIntersections(FrameFaceUnbound);
                    }
                    else
                    {
                        intersect = curveToProj.GetIntersections(FrameFace);
                    }
                    // A line can cut a cylinder twice. For bound curves, the code finds the hit
                    // nearest the start and the hit nearest the end and returns whichever is
                    // closer to its end. For example, 0.3 from the start beats 1.2 from the end.
                    if (intersect.Count > 1 && curve.IsBound)
                    {
                        try
                        {
                            XYZ start = CurveUtils.GetEndPoint(curve, 0);
                            XYZ end = CurveUtils.GetEndPoint(curve, 1);
                            var first = intersect.Select(x => new { Distance = start.DistanceTo(x), Intersection = x }).OrderBy(x => x.Distance).FirstOrDefault();
                            var second = intersect.Select(x => new { Distance = end.DistanceTo(x), Intersection = x }).OrderBy(x => x.Distance).FirstOrDefault();
                            if (first.Distance < second.Distance)
                            {
                                return first.Intersection;
                            }
                            return second.Intersection;
                        }
                        catch { }
                    }
                    // Returns null when nothing was hit.
                    return intersect.FirstOrDefault();
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Only planar datums reproject lines; for unbound lines, two points at parameters 0 and 1
        /// are projected and the result is made unbound again. Otherwise the line is returned
        /// unchanged.
        /// </summary>
        public Line LineProjectationOnPlane(Line line)
        {
            try
            {
                if (FramePlane != null && line != null)
                {
                    if (line.IsBound)
                    {
                        return PointProjectionOnPlane(LineUtils.GetEndPoint(line, 0)).NewLineBound(PointProjectionOnPlane(LineUtils.GetEndPoint(line, 1)));
                    }
                    else
                    {
                        return PointProjectionOnPlane(line.Evaluate(0, false)).NewLineBound(PointProjectionOnPlane(line.Evaluate(1, false)))
                            .MakeLineUnbound();
                    }
                }

            }
            catch { }
            return line;
        }

        /// <summary>
        /// Needs FramePlane. It returns null when the line misses the plane, or when the vectors
        /// from both endpoints to the hit are almost equal.
        /// </summary>
        public XYZ LinePlaneIntersectionRealNotProjection(Line line)
        {
            try
            {
                XYZ intsc = FramePlane.LinePlaneIntersection(line);
                if (intsc != null)
                {
                    if (!CurveUtils.GetEndPoint(line, 0).GetVector(intsc).IsAlmostEqualTo(CurveUtils.GetEndPoint(line, 1).GetVector(intsc)))
                    {
                        return intsc;
                    }
                }
            }
            catch { }
            return null;
        }
        internal XYZ GetMiddlePoint(XYZ leftP, XYZ rightP, XYZ frameNormal)
        {
            XYZ mid = leftP.GetMiddlePoint(rightP);
            return RecalculateMiddlePointIfArc(mid, frameNormal);
        }

        /// <summary>
        /// On a cylindrical datum, the point is replaced by the first hit of an unbound line
        /// through it along frameNormal; planar datums return it as given.
        /// </summary>
        public XYZ RecalculateMiddlePointIfArc(XYZ mid, XYZ frameNormal)
        {
            if (FrameFace != null)
            {
                var midInter = CurvePlaneIntersection(mid.NewLineUnbound(frameNormal));
                if (midInter != null)
                {
                    return midInter;
                }
            }
            return mid;
        }

        /// <summary>
        /// Follows CurrentArc when it is set, and otherwise moves the point in a straight line.
        /// </summary>
        public XYZ OffsetPointOnLayerSurfaceLineary(XYZ point, XYZ direction, double offset)
        {
            if (CurrentArc != null)
            {
                return CurrentArc.PushOnCurveLineary(point, direction, offset);
            }
            else
            {
                return point + direction * offset;
            }
        }
        /// <summary>
        /// Vertical moves and planar datums use a straight offset. On a cylinder, the point follows
        /// the arc and is optionally reprojected. Any failure, including a null projection result
        /// throwing later, falls back to the straight offset.
        /// </summary>
        public XYZ OffsetPointOnLayerSurface(XYZ point, XYZ direction, double offset, bool isVertical = false, bool pushOnPlane = true)
        {
            try
            {
                if (FrameFace != null && !isVertical)
                {
                    XYZ offsetPoint = CurrentArc.PushOnCurveByCurve(point, direction, offset);
                    if (pushOnPlane)
                    {
                        return PushPointsOnPlane(offsetPoint);
                    }
                    return offsetPoint;
                }
            }
            catch { }
            return point + direction * offset;
        }

        /// <summary>
        /// On a cylinder, the distance is measured along the arc; otherwise it is measured through
        /// measureVec.
        /// </summary>
        public double GetDistanceOnSurface(XYZ leftP, XYZ rightP, XYZ measureVec)
        {
            try
            {
                if (FrameFace != null && CurrentArc != null)
                {
                    return CurrentArc.GetDistanceOnArc(leftP, rightP);
                }
            }
            catch { }
            return PointUtils.GetDistance(leftP, rightP, measureVec);
        }
        /// <summary>
        /// Converts a straight length to the matching length along the arc on cylindrical datums;
        /// planar datums return it unchanged.
        /// </summary>
        public double GetDistanceOnSurface(double linearLength)
        {
            try
            {
                if (FrameFace != null && CurrentArc != null)
                {
                    return CurrentArc.GetLengthOnArc(linearLength);
                }
            }
            catch { }
            return linearLength;
        }
        /// <summary>
        /// On a cylinder, the full unbound arc is returned and startPoint and direction are
        /// ignored.
        /// </summary>
        public Curve GetUnboundCurveOnSurface(XYZ startPoint, XYZ direction)
        {
            try
            {
                if (FrameFace != null && CurrentArc != null)
                {
                    return GetCurrentArcUnbound();
                }
            }
            catch { }
            return startPoint.NewLineUnbound(direction);
        }

        /// <summary>
        /// Tangent of CurrentArc at the projection of the point, flipped when ArcVector does not
        /// match LeftToRight; LeftToRight itself is the fallback.
        /// </summary>
        public XYZ GetRotateVector(XYZ elementStartPoint)
        {
            try
            {
                if (FrameFace != null && CurrentArc != null)
                {
                    bool leftToArc = ArcVector.IsVectorsEqual(LeftToRight);
                    var transform = CurrentArc.ComputeDerivatives(CurrentArc.GetRawParameterByPoint(CurrentArc.GetPointProjected(elementStartPoint)), false);
                    if (transform != null)
                    {
                        var rez = transform.BasisX.Normalize();
                        if (leftToArc)
                        {
                            return rez;
                        }
                        return rez.Negate();
                    }
                }
            }
            catch { }
            return LeftToRight;
        }

        /// <summary>
        /// On an arc datum, lines are rotated around the arc by the requested offset. Other curves,
        /// or a null transform, get a plain shift: pushVector (1,0,0) with offset 2 moves the curve
        /// 2 units along X.
        /// </summary>
        public Curve GetCurvePushedAlongsideCurve(Curve curve, XYZ pushVector, double offset)
        {
            try
            {
                if (CurrentArc != null && curve is Line)
                {
                    var transform = CurrentArc.GetArcRotateTransform(pushVector, offset);
                    if (transform != null)
                    {
                        return curve.CreateTransformed(transform);
                    }
                }
                return curve.CreateTransformed(Transform.CreateTranslation(pushVector * offset));
            }
            catch { }
            return curve;
        }

        /// <summary>
        /// Projects onto the full unbound arc, so points beyond the arc's ends still land on its
        /// circle; failures, such as a null CurrentArc, return the point unchanged.
        /// </summary>
        public XYZ PointProjectionOnUnboundArc(XYZ point)
        {
            try
            {
                return GetCurrentArcUnbound().GetPointProjected(point);
            }
            catch { }
            return point;
        }

        /// <summary>
        /// All three curves are first moved onto the datum. The result is a straight Line between
        /// the two hits, even if the input was an arc. If either hit is missing, the moved curve is
        /// returned rather than the original.
        /// </summary>
        internal Curve ClipCurveToCurveIntersections(Curve curve, Curve curveToClipTo1, Curve curveToClipTo2)
        {
            try
            {
                if (curve != null && curveToClipTo1 != null && curveToClipTo2 != null)
                {
                    curve = PushCurveOnPlane(curve);
                    curveToClipTo1 = PushCurveOnPlane(curveToClipTo1);
                    curveToClipTo2 = PushCurveOnPlane(curveToClipTo2);
                    if (curve != null && curveToClipTo1 != null && curveToClipTo2 != null)
                    {
                        XYZ i1 = curve.GetCurvesIntersectionPoint(curveToClipTo1);
                        XYZ i2 = curve.GetCurvesIntersectionPoint(curveToClipTo2);
                        if (i1 != null && i2 != null)
                        {
                            curve = i1.NewLineBound(i2);
                        }
                    }
                }
            }
            catch { }
            return curve;
        }
    }
}
