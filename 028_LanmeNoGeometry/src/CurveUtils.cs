/*
 * Static helpers for Revit curves (lines, arcs, Hermite splines and loops of them): measuring
 * along arcs, testing equality, connection and containment, lengthening, splitting, chaining
 * curves into ordered loops or groups, and projecting. Many public methods catch exceptions and
 * return a neutral value instead, such as null, false, 0, an empty list or the input curve
 * unchanged, so callers have to check what comes back. Endpoints are read through GetEndPoint,
 * which gives null for unbound curves. Connection and equality tests default to a 0.0001 point
 * tolerance, while on-curve tests project the point and accept distances near 0.001. Higher-level
 * routines call the lower ones: chaining uses the connection and equality tests, splitting uses
 * the on-curve tests and the arc push helpers, and lengthening uses the push helpers and NewArc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Comparers;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using Line = Autodesk.Revit.DB.Line;

namespace LanmeNo.Geometry
{
    public static class CurveUtils
    {
        /// <summary>
        /// Offsets an arc toward or away from its center by the magnitude of offset, choosing the
        /// sign from two direction vectors taken at the arc start; reversed flips the chosen side.
        /// Any failure returns the input arc itself.
        /// </summary>
        public static Arc GetArcOffsetedToPlusRadiusSide(Arc arc, double offset, bool reversed = false)
        {
            try
            {
                // Direction from the second derivative at the start point's raw parameter. For a
                // circular arc the second derivative points from the point toward the center.
                var endVector = GetArcNormalAtPoint(arc, GetEndPoint(arc, 0));
                // Tangent at normalized parameter 0 crossed with the arc normal. For a tangent
                // running counterclockwise about the normal, this cross product points away from
                // the center.
                var tgVector = arc.ComputeDerivatives(0, true).BasisX.Normalize().CrossProduct(arc.Normal);
                // When the two vectors differ the offset is made positive, and when they match it
                // is made negative, so the sign passed in by the caller is ignored.
                if (!VectorUtils.IsVectorsEqual(tgVector, endVector))
                {
                    offset = Math.Abs(offset);
                }
                else
                {
                    offset = -Math.Abs(offset);
                }

                // reversed only mirrors the side picked above, so reversed with offset 2 gives the
                // same result as the other branch with offset 2.
                if (reversed)
                {
                    offset = -offset;
                }

                // CreateOffset works in the arc's own plane, using its normal as the reference
                // direction; the result is cast back to Arc.
                var offsetted = arc.CreateOffset(offset, arc.Normal);
                return offsetted as Arc;
            }
            catch
            {
            }

            // Reached only after an exception; the unmodified input arc is returned, so callers
            // cannot tell success from failure by null.
            return arc;
        }

        /// <summary>
        /// Converts a length measured along the arc into the chord between its ends: chord =
        /// 2·R·sin(s/(2R)). Example: R = 1, arcDistance = π/3 gives angle π/3, sin(π/6) = 0.5,
        /// result 1.
        /// </summary>
        public static double GetLinearDistanceFromArDistance(this Arc arc, double arcDistance)
        {
            var angle = arcDistance / arc.Radius;
            return Math.Sin(angle / 2) * arc.Radius * 2;
        }

        /// <summary>
        /// Scales a length from a circle of radius R + arcRadiusOffset onto the arc's own radius:
        /// the result simplifies to R·offset/(R + arcRadiusOffset). Example: R = 5, offset 10,
        /// arcRadiusOffset 5 gives angle 1 and result 5. With arcRadiusOffset 0 the offset comes
        /// back unchanged.
        /// </summary>
        public static double GetDistanceOnArc(this Arc arc, double offset, double arcRadiusOffset = 0)
        {
            var pi = 3.14159265358979;
            var angle = offset / (arc.Radius + arcRadiusOffset);
            // 2π·R·(angle/2π) cancels to R·angle, which is the arc length for that angle on this
            // arc.
            return (2 * pi * arc.Radius * (angle / (2 * pi)));
        }

        /// <summary>
        /// Unit tangent at the start (end = 0) or end (end = 1) of the arc from
        /// normalized-parameter derivatives. Null arc, any other end value or an exception gives
        /// null.
        /// </summary>
        public static XYZ GetArcTangetVectorAtEnd(Arc arc, int end)
        {
            try
            {
                if (arc != null)
                {
                    if (end == 0 || end == 1)
                    {
                        return arc.ComputeDerivatives(end, true).BasisX.Normalize();
                    }
                }
            }
            catch
            {
            }

            return null;
        }


        /// <summary>
        /// Point on the arc's circle at the average of two angles, measured in the XY plane from
        /// the global X axis around the center, with Z forced to 0. The arc's own X direction and
        /// elevation are not used.
        /// </summary>
        public static XYZ CalculateArcMidPoint(Arc arc, double startDegree, double endDegree)
        {
            var pi = 3.14159265358979;
            // GetArcStartEndDegree currently passes both angles through unchanged; see that
            // method.
            startDegree = GetArcStartEndDegree(arc, startDegree, ref endDegree);
            // Example: startDegree 0, endDegree π gives middle π/2, so the point is (center.X,
            // center.Y + R, 0).
            var middle = (startDegree + endDegree) / 2;
            // Brings the mean into the range -2π to 2π; angles that differ by full turns give the
            // same point, so this only bounds the value passed to Cos and Sin.
            while (middle > 2 * pi)
                middle -= 2 * pi;
            while (middle < -2 * pi)
                middle += 2 * pi;

            return new XYZ(arc.Center.X + arc.Radius * Math.Cos(middle), arc.Center.Y + arc.Radius * Math.Sin(middle), 0);
        }

        /// <summary>
        /// Merges a list of lines into one bound line spanning their two outermost end points along
        /// the first line's direction. Returns null for null or empty input, or when any curve is
        /// not a Line.
        /// </summary>
        public static Curve ConnectToOneLineByMostDistantPoints(List<Curve> curves)
        {
            //if curves are lines
            if (!curves.IsNullOrEmptyIList())
            {
                if (curves.All(x => x is Line))
                {
                    //get most distant line direction

                    var dirLine = curves[0].Clone();
                    // The clone is unbounded so points beyond the first line's extent still
                    // project onto it.
                    dirLine.MakeUnbound();

                    //get all points of curves
                    var pointsCurves = GetPointsOfCurves(curves, true);

                    // Projecting onto the first line puts every end point on one common axis, so
                    // the later sort gives the true extreme points even when the lines are offset
                    // sideways.
                    pointsCurves = ProjectionUtils.GetPointsProjectedPerpendicular(dirLine, pointsCurves);

                    //get two most distant points
                    var sorted = PointUtils.SortPointsInDirection(pointsCurves, (dirLine as Line).Direction);
                    // First and last after sorting along the direction are the two extreme
                    // projections, so the new line runs in the first line's direction.
                    return LineUtils.NewLineBound(sorted.First(), sorted.Last());
                }
            }
            // Null also covers a mixed list, such as lines together with an arc.
            return null;
        }

        /// <summary>
        /// Meant to remap start and end angles for arcs whose normal points down, but normalChange
        /// is overwritten with false, so neither branch runs: startDegree is returned as given and
        /// endDegree is left untouched.
        /// </summary>
        public static double GetArcStartEndDegree(this Arc arc, double startDegree, ref double endDegree)
        {
            var pi = 3.14159265358979;
            // Exact floating comparison with -1; only a normal of exactly (x, y, -1) would match.
            var normalChange = arc.Normal.Z == -1;

            normalChange = false;

            if (normalChange && startDegree > 0 && endDegree > 0)
            {
                startDegree = 2 * pi - startDegree;
                endDegree = 2 * pi - endDegree;
            }
            else
            {
                if (normalChange && startDegree < 0)
                {
                    var oldEndDegree = endDegree;
                    endDegree = -1 * startDegree;
                    startDegree = -1 * oldEndDegree;
                }
            }

            return startDegree;
        }

        /// <summary>
        /// Length along the arc between two points. Both points are first flattened into the arc's
        /// plane, and the chord midpoint is projected onto the arc to serve as the third point of a
        /// temporary arc whose length is returned. Coincident points return 0. An Arc.Create
        /// failure propagates to the caller.
        /// </summary>
        public static double GetDistanceOnArc(this Arc arc, XYZ leftP, XYZ rightP)
        {
            var arcPlane = GetArcPlane(arc);
            leftP = ProjectionUtils.PointProjectionOnPlane(arcPlane, leftP);
            rightP = ProjectionUtils.PointProjectionOnPlane(arcPlane, rightP);

            // Checked before Arc.Create, which cannot build an arc from two equal end points.
            if (leftP.AreEqual(rightP))
            {
                return 0;
            }

            var middleBetween = PointUtils.GetMiddlePoint(leftP, rightP);

            // The midpoint of the chord is pushed out onto the arc so the three points define the
            // portion of the circle lying between leftP and rightP.
            middleBetween = ProjectionUtils.GetPointProjected(arc, middleBetween);

            var arcBetween = Arc.Create(leftP, rightP, middleBetween);
            return arcBetween.ApproximateLength;
        }

        /// <summary>
        /// Same measurement as GetDistanceOnArc, but when Arc.Create reports inconsistent arguments
        /// the straight distance is returned instead. Other exception types still propagate.
        /// </summary>
        public static double GetDistanceOnArcWithCoincidentError(Arc arc, XYZ leftP, XYZ rightP)
        {
            try
            {
                var arcPlane = GetArcPlane(arc);
                leftP = ProjectionUtils.PointProjectionOnPlane(arcPlane, leftP);
                rightP = ProjectionUtils.PointProjectionOnPlane(arcPlane, rightP);

                if (leftP.AreEqual(rightP))
                {
                    return 0;
                }

                var middleBetween = PointUtils.GetMiddlePoint(leftP, rightP);

                middleBetween = ProjectionUtils.GetPointProjected(arc, middleBetween);

                var arcBetween = Arc.Create(leftP, rightP, middleBetween);

                return arcBetween.ApproximateLength;
            }
            catch (ArgumentsInconsistentException)
            {
                //Error at Arc.Create leftP and rightP are coincident
                return leftP.DistanceTo(rightP);
            }
        }

        /// <summary>
        /// Turns a chord length into the matching arc length: the central angle from
        /// GetArcAngleOfOffset times the radius. Example: R = 1, chord 1 gives angle π/3 and length
        /// ≈ 1.047.
        /// </summary>
        public static double GetLengthOnArc(this Arc arc, double linearLength)
        {
            try
            {
                var arcAngle = GetArcAngleOfOffset(linearLength, arc);
                // 2π·R·(angle/2π) equals R·angle. A chord longer than the diameter makes Math.Asin
                // return NaN rather than throw, so the result is NaN and the catch is not reached.
                return 2.0 * Math.PI * arc.Radius * (arcAngle / (2.0 * Math.PI));
            }
            catch
            {
            }

            // Falls back to the straight length when the arc call throws.
            return linearLength;
        }

        /// <summary>
        /// Raw parameter of a point lying on the arc. It starts from the nearer end, converts the
        /// chord distance from that end into an angle, and adds it to that end's raw parameter, or
        /// subtracts it when measuring from the end side. The code treats raw arc parameters as
        /// angles in radians. Exceptions return 0.
        /// </summary>
        public static double GetRawParameterByPoint(this Arc arc, XYZ pointOnArc)
        {
            try
            {
                var arcEndPoint0 = GetEndPoint(arc, 0);
                var arcEndPoint1 = GetEndPoint(arc, 1);

                // The nearer end is the base because the chord-to-angle conversion cannot tell
                // which way around the arc the point lies, and the short chord to the nearer end
                // avoids the ambiguity over larger spans.
                var closser = PointUtils.GetClossetPointTo(pointOnArc, arcEndPoint0, arcEndPoint1);

                var basePosition = arc.GetEndParameter(0);
                var reversed = false;

                // Measuring back from end 1 means the angle runs against increasing parameter,
                // hence the sign flip below.
                if (closser.IsAlmostEqualTo(arcEndPoint1))
                {
                    basePosition = arc.GetEndParameter(1);
                    reversed = true;
                }


                // The third argument 0 is passed through to PointUtils.GetDistance as it stands.
                // Example: R = 2 with a chord of 2 from end 0 gives 2·asin(0.5) = π/3 added to the
                // start parameter.
                var angle = GetArcAngleOfOffset(PointUtils.GetDistance(closser, pointOnArc, 0), arc);

                if (reversed)
                    angle = -angle;

                return basePosition + angle;
            }
            catch
            {
            }

            return 0;
        }


        /// <summary>
        /// Moves a point along an arc by an arc length of offset, rotating it about the center; the
        /// sign follows whether linerVector matches the curve's own direction vector. For non-arc
        /// curves, or on failure, the point is simply translated by linerVector·offset.
        /// </summary>
        public static XYZ PushOnCurveByCurve(this Curve curve, XYZ point, XYZ linerVector, double offset)
        {
            try
            {
                if (curve is Arc)
                {
                    return GetArcRotateTransform(curve, linerVector, offset).OfPoint(point);
                }
            }
            catch
            {
            }

            return point + (linerVector * offset);
        }
        /// <summary>
        /// Rotation about the arc center through offset/R radians, so a point rotated by it travels
        /// offset along the circle. The curve must be an Arc; otherwise arc is null and reading
        /// Radius throws.
        /// </summary>
        public static Transform GetArcRotateTransform(this Curve curve, XYZ linerVector, double offset)
        {
            var arc = curve as Arc;
            var angle = offset / arc.Radius;

            // Moving against the curve's own vector rotates the other way around the normal.
            if (!VectorUtils.IsVectorsEqual(VectorUtils.GetVectorOfCurve(arc), linerVector))
            {
                angle = -angle;
            }

            // Rotation about the arc normal through the center keeps the point on the circle and
            // in the arc's plane.
            return Transform.CreateRotationAtPoint(arc.Normal, angle, arc.Center);
        }

        /// <summary>
        /// Pushes curve in direction, for end point use 1-offset/curveLength
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="offset"></param>
        public static XYZ PushOnCurveStarPoint(Curve curve, double offset)
        {
            try
            {
                var parameter = offset / curve.ApproximateLength;
                return curve.Evaluate(parameter, true);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Like PushOnCurveByCurve, but for arcs the offset is the straight chord between the old
        /// and new point rather than the distance along the arc; the angle comes from
        /// GetArcAngleOfOffset. Non-arcs, or failures, translate the point linearly.
        /// </summary>
        public static XYZ PushOnCurveLineary(this Curve curve, XYZ point, XYZ linerVector, double offset)
        {
            try
            {
                if (curve is Arc)
                {
                    var arc = curve as Arc;
                    // Chord-based angle: on R = 1, offset 1 rotates by π/3, while
                    // PushOnCurveByCurve with the same values rotates by 1 radian.
                    var angle = GetArcAngleOfOffset(offset, arc);

                    if (!VectorUtils.IsVectorsEqual(VectorUtils.GetVectorOfCurve(arc), linerVector))
                    {
                        angle = -angle;
                    }

                    var ptransform = Transform.CreateRotationAtPoint(arc.Normal, angle, arc.Center);
                    return ptransform.OfPoint(point);
                }
            }
            catch
            {
            }

            return point + (linerVector * offset);
        }


        /// <summary>
        /// Central angle whose chord equals offset: 2·asin(offset/(2R)). Example: R = 1, offset 1
        /// gives 2·asin(0.5) = π/3. An offset larger than 2R gives NaN from Math.Asin.
        /// </summary>
        public static double GetArcAngleOfOffset(double offset, Arc arc)
        {
            return Math.Asin(offset / 2d / arc.Radius) * 2;
        }
        /// <summary>
        /// Swept angle of a bound arc from length/radius, because arc length = R·angle.
        /// </summary>
        public static double GetArcAngle(this Arc arc)
        {
            return arc.ApproximateLength / arc.Radius;
        }


        /// <summary>
        /// Lengthens a curve at each end. Arcs are extended along their circle by arc length
        /// through PushOnCurveByCurve; every other curve is replaced by a straight line between its
        /// extended end points. A null curve or an exception returns the input.
        /// </summary>
        public static Curve LenthenCurveArc(this Curve c, double lengthenStart, double lenthenEnd)
        {
            try
            {
                if (c != null)
                {
                    if (c is Arc)
                    {
                        // The old midpoint serves as the third point of the new arc, so the new
                        // arc stays on the same circle and on the same side as the original.
                        var oldMiddle = c.Evaluate(.5, true);
                        // The start is pushed against the curve vector so that a positive
                        // lengthenStart grows the arc outward at its start.
                        var newStart = PushOnCurveByCurve(c, GetEndPoint(c, 0), VectorUtils.GetVectorOfCurve(c).Negate(), lengthenStart);
                        var newEnd = PushOnCurveByCurve(c, GetEndPoint(c, 1), VectorUtils.GetVectorOfCurve(c), lenthenEnd);
                        // NewArc returns null if the three points cannot form an arc, so this path
                        // can yield null.
                        return NewArc(newStart, newEnd, oldMiddle);
                    }


                    var startP = GetEndPoint(c, 0);
                    var endP = GetEndPoint(c, 1);
                    LineUtils.LengthenLine(ref startP, ref endP, lengthenStart, lenthenEnd);
                    return LineUtils.NewLineBound(startP, endP);
                }
            }
            catch
            {
            }

            return c;
        }

        /// <summary>
        /// Like LenthenCurveArc, but it requires a bound curve, measures arc extensions as chords
        /// (PushOnCurveLineary), and returns any curve that is neither Arc nor Line unchanged.
        /// Null, unbound curves and exceptions also return the input.
        /// </summary>
        public static Curve LenthenCurve(Curve c, double lengthenStart, double lenthenEnd)
        {
            try
            {
                if (c != null && c.IsBound)
                {
                    if (c is Arc)
                    {
                        var oldMiddle = c.Evaluate(.5, true);
                        // Each arc end moves by a chord of lengthenStart or lenthenEnd, so on R =
                        // 1 a value of 1 adds π/3 of sweep at that end.
                        var newStart = PushOnCurveLineary(c, GetEndPoint(c, 0), VectorUtils.GetVectorOfCurve(c).Negate(), lengthenStart);
                        var newEnd = PushOnCurveLineary(c, GetEndPoint(c, 1), VectorUtils.GetVectorOfCurve(c), lenthenEnd);
                        return NewArc(newStart, newEnd, oldMiddle);
                    }

                    if (c is Line)
                    {
                        var startP = GetEndPoint(c, 0);
                        var endP = GetEndPoint(c, 1);
                        LineUtils.LengthenLine(ref startP, ref endP, lengthenStart, lenthenEnd);
                        return LineUtils.NewLineBound(startP, endP);
                    }
                }
            }
            catch
            {
            }

            return c;
        }


        /// <summary>
        /// Shorthand that extends only the end of the curve, by lenthenEnd, producing a straight
        /// line.
        /// </summary>
        public static Curve LenthenCurveAsLine(Curve c, double lenthenEnd)
        {
            return LenthenCurveAsLine(c, 0, lenthenEnd);
        }

        /// <summary>
        /// Replaces any curve, arcs and splines included, with a straight bound line through its
        /// extended end points. Null, unbound curves (null end points) and failures return the
        /// input.
        /// </summary>
        public static Curve LenthenCurveAsLine(Curve c, double lengthenStart, double lenthenEnd)
        {
            try
            {
                if (c != null)
                {
                    var startP = GetEndPoint(c, 0);
                    var endP = GetEndPoint(c, 1);
                    LineUtils.LengthenLine(ref startP, ref endP, lengthenStart, lenthenEnd);
                    return LineUtils.NewLineBound(startP, endP);
                }
            }
            catch
            {
            }

            return c;
        }

        /// <summary>
        /// Returns an unbound copy, so the caller's curve is never modified; a curve that is
        /// already unbound is returned as the same instance.
        /// </summary>
        public static Curve MakeUnbound(Curve c)
        {
            if (c.IsBound)
            {
                var clone = c.Clone();
                clone.MakeUnbound();
                return clone;
            }

            return c;
        }

        /// <summary>
        /// Overload that discards the reversed flag.
        /// </summary>
        public static Curve MakeCurveGoDirection(Curve c, XYZ directionForCurve)
        {
            var a = false;
            return MakeCurveGoDirection(c, directionForCurve, out a);
        }

        /// <summary>
        /// Reverses the curve when its direction vector points against directionForCurve (dot
        /// product below 0). A perpendicular direction (dot 0) leaves it as is, and a null curve
        /// returns null with curveWasReversed false.
        /// </summary>
        public static Curve MakeCurveGoDirection(this Curve c, XYZ directionForCurve, out bool curveWasReversed)
        {
            curveWasReversed = false;

            if (c != null && VectorUtils.GetVectorOfCurve(c).DotProduct(directionForCurve) < 0)
            {
                c = c.CreateReversed();
                curveWasReversed = true;
            }

            return c;
        }

        /// <summary>
        /// True when the curves meet at exactly one pair of ends. Each clause pairs one matching
        /// end pair with a check that the opposite pair does not also match, so identical curves
        /// and reversed duplicates (which meet at both ends) return false. Null input or exceptions
        /// also return false.
        /// </summary>
        public static bool AreConnected(this Curve c1, Curve c2, double tolerance = 0.0001)
        {
            try
            {
                if (c1 != null && c2 != null)
                {
                    if ((GetEndPoint(c1, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 0), tolerance) &&
                         !GetEndPoint(c1, 0).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 1), tolerance)) ||
                        (GetEndPoint(c1, 0).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 1), tolerance) &&
                         !GetEndPoint(c1, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 0), tolerance)) ||
                        (GetEndPoint(c1, 0).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 0), tolerance) &&
                         !GetEndPoint(c1, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 1), tolerance)) ||
                        (GetEndPoint(c1, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 1), tolerance) &&
                         !GetEndPoint(c1, 0).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 0), tolerance)))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// True when the curves share an end point within 0.0001 and it equals point. The shared
        /// point is the first match in GetConnectionPoint's order, so curves meeting at both ends
        /// are compared only through the first one found. Equal curves in either direction are
        /// rejected first.
        /// </summary>
        public static bool AreConnectedInEndPoint(Curve c1, Curve c2, XYZ point)
        {
            try
            {
                if (c1 != null && c2 != null && !IsCurvesEqualAnyDirection(c1, c2, 0.0001))
                {
                    var endPoint = GetConnectionPoint(c1, c2, 0.0001);
                    if (endPoint != null && endPoint.IsTwoPointsEqualByDoubleComparison(point, 0.0001))
                    {
                        return true;
                    }

                }
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// True when GetConnectionPoint finds any shared end; equal curves yield null there, so
        /// they do not count.
        /// </summary>
        public static bool IsCurvesConnectedWithEndPoints(Curve c1, Curve c2)
        {
            return GetConnectionPoint(c1, c2, 0.0001) != null;
        }

        /// <summary>
        /// Returns the first shared end point, checked in the order end-to-start, start-to-end,
        /// start-to-start, end-to-end, and taken from c1. Null, equal curves (in either direction),
        /// unbound curves and no match all return null.
        /// </summary>
        public static XYZ GetConnectionPoint(this Curve c1, Curve c2, double treshold = 0.0001)
        {
            try
            {
                // Skipping equal curves keeps a curve from being reported as connected to itself
                // or to its duplicate.
                if (c1 != null && c2 != null && !IsCurvesEqualAnyDirection(c1,c2, treshold))
                {
                    // end to start
                    if (GetEndPoint(c1, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 0), treshold))
                    {
                        return GetEndPoint(c1, 1);
                    }

                    // start to end
                    if (GetEndPoint(c1, 0).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 1), treshold))
                    {
                        return GetEndPoint(c1, 0);
                    }

                    // start to start
                    if (GetEndPoint(c1, 0).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 0), treshold))
                    {
                        return GetEndPoint(c1, 0);
                    }

                    // end to end
                    if (GetEndPoint(c1, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(c2, 1), treshold))
                    {
                        return GetEndPoint(c1, 1);
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Connection points for every ordered pair in the list; pairs of a curve with itself are
        /// rejected inside GetConnectionPoint. Because (a, b) and (b, a) are both visited, each
        /// shared end is usually added once per ordering. On an exception, the points gathered so
        /// far are returned.
        /// </summary>
        public static List<XYZ> GetConnectionPoints(List<Curve> curves, double treshold = 0.0001)
        {
            var points = new List<XYZ>();
            try
            {
                foreach (var curve1 in curves)
                {
                    foreach (var curve2 in curves)
                    {
                        var point = GetConnectionPoint(curve1, curve2, treshold);
                        if (point != null)
                        {
                            points.Add(point);
                        }
                    }
                }
            }
            catch
            {
            }

            return points;
        }


        /// <summary>
        /// Direction-sensitive equality: same runtime type, same bound state, and start, end and
        /// middle points each equal within treshold. Unbound curves are bounded over a fixed
        /// interval and compared again. Null on either side returns false. Exceptions are not
        /// caught here.
        /// </summary>
        public static bool IsCurvesEqual(this Curve curve, Curve curve_2, double treshold = 0.0001)
        {
            if (curve != null && curve_2 != null)
            {
                if (curve.GetType() != curve_2.GetType())
                {
                    // curves not even same type.
                    return false;
                }

                // A bound and an unbound curve never compare equal, even when one lies on the
                // other.
                if (curve.IsBound != curve_2.IsBound)
                {
                    //one curve is bound and other not - skip
                    return false;
                }

                //unbound curves 
                if (!curve.IsBound && !curve_2.IsBound)
                {
                    // Arcs are bounded over 0 to π and other curves over 0 to 1, so two unbound
                    // curves become comparable through matching finite pieces.
                    if (curve is Arc)
                    {
                        var bound1 = curve.Clone() as Arc;
                        bound1.MakeBound(0, System.Math.PI);
                        var bound2 = curve_2.Clone() as Arc;
                        bound2.MakeBound(0, System.Math.PI);
                        return IsCurvesEqual(bound1, bound2, treshold);
                    }

                    {
                        var bound1 = curve.Clone();
                        bound1.MakeBound(0, 1);
                        var bound2 = curve_2.Clone();
                        bound2.MakeBound(0, 1);
                        return IsCurvesEqual(bound1, bound2, treshold);
                    }
                }


                var start1 = GetEndPoint(curve, 0);
                var start2 = GetEndPoint(curve_2, 0);

                // The middle-point test tells apart curves that share both ends but differ in
                // between, such as two arcs bulging to opposite sides.
                if (start1.IsTwoPointsEqualByDoubleComparison(start2, treshold)
                    && GetEndPoint(curve, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(curve_2, 1), treshold)
                    && GetMiddlePointOfCurve(curve).IsTwoPointsEqualByDoubleComparison(GetMiddlePointOfCurve(curve_2), treshold))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Like IsCurvesEqual, but a curve also equals its reversal: after type, bound-state and
        /// middle-point checks, the ends may match start-to-start or start-to-end. Exceptions
        /// return false.
        /// </summary>
        public static bool IsCurvesEqualAnyDirection(Curve curve, Curve curve_2, double treshold = 0.0001)
        {
            try
            {
                if (curve != null && curve_2 != null)
                {
                    if (curve.GetType() != curve_2.GetType())
                    {
                        // curves not even same type.
                        return false;
                    }

                    if (curve.IsBound != curve_2.IsBound)
                    {
                        //one curve is bound and other not - skip
                        return false;
                    }

                    //unbound curves
                    if (!curve.IsBound && !curve_2.IsBound)
                    {
                        if (curve is Arc)
                        {
                            var bound1 = curve.Clone() as Arc;
                            bound1.MakeBound(0, System.Math.PI);
                            var bound2 = curve_2.Clone() as Arc;
                            bound2.MakeBound(0, System.Math.PI);
                            return IsCurvesEqualAnyDirection(bound1, bound2, treshold);
                        }

                        {
                            var bound1 = curve.Clone();
                            bound1.MakeBound(0, 1);
                            var bound2 = curve_2.Clone();
                            bound2.MakeBound(0, 1);
                            return IsCurvesEqualAnyDirection(bound1, bound2, treshold);
                        }
                    }

                    // The middle is compared first because a reversed copy has the same middle,
                    // and a mismatch rules out both orientations at once.
                    if (!GetMiddlePointOfCurve(curve).IsTwoPointsEqualByDoubleComparison(GetMiddlePointOfCurve(curve_2),treshold))
                    {
                        //if middle is not the same, then its not same curve.
                        return false;
                    }
                    
                    //start to start - end to end
                    if (GetEndPoint(curve, 0).IsTwoPointsEqualByDoubleComparison(GetEndPoint(curve_2, 0), treshold)
                        && GetEndPoint(curve, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(curve_2, 1), treshold))
                    {
                        return true;
                    }

                    //start to end - end to start
                    if (GetEndPoint(curve, 0).IsTwoPointsEqualByDoubleComparison(GetEndPoint(curve_2, 1), treshold)
                             && GetEndPoint(curve, 1).IsTwoPointsEqualByDoubleComparison(GetEndPoint(curve_2, 0), treshold))
                    {
                        return true;
                    }


                    return false;

                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// True when c equals any curve in the list in the same direction; a null list throws
        /// inside the loop and is caught, returning false.
        /// </summary>
        public static bool IsCurvesEqual(this Curve c, List<Curve> curves)
        {
            try
            {
                foreach (var item in curves)
                {
                    if (IsCurvesEqual(c, item))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// True when c matches any list entry in either direction; used by
        /// RemoveEqualCurvesAnyDirection and the chaining code.
        /// </summary>
        public static bool IsCurvesEqualAnyDirection(this Curve c, List<Curve> curves)
        {
            try
            {
                foreach (var item in curves)
                {
                    if (IsCurvesEqualAnyDirection(c, item))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Keeps the first of each group of curves that are equal in either direction, preserving
        /// input order. Each curve is compared with all kept ones, so the work grows with the
        /// square of the count.
        /// </summary>
        public static List<Curve> RemoveEqualCurvesAnyDirection(List<Curve> curves)
        {
            var filtered = new List<Curve>();
            foreach (var c in curves)
            {
                if (!IsCurvesEqualAnyDirection(c, filtered))
                {
                    filtered.Add(c);
                }
            }

            return filtered;
        }


        /// <summary>
        /// Safe end-point read: null for a null or unbound curve, and any exception (such as an
        /// index other than 0 or 1) is caught and returns null.
        /// </summary>
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            try
            {
                if (curve != null && curve.IsBound)
                {
                    return curve.GetEndPoint(index);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Point at normalized parameter 0.5 for bound curves; unbound curves fall back to
        /// GetAnyPointOfUnboundCurve. Null curve or exceptions give null.
        /// </summary>
        public static XYZ GetMiddlePointOfCurve(this Curve curve)
        {
            try
            {
                if (curve != null)
                {
                    if (!curve.IsBound)
                    {
                        return GetAnyPointOfUnboundCurve(curve);
                    }
                    return curve.Evaluate(0.5, true);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Evaluates raw parameter 0.5, which is defined for unbound curves, where normalized
        /// parameters are not.
        /// </summary>
        public static XYZ GetAnyPointOfUnboundCurve(this Curve curve)
        {
            try
            {
                if (curve != null)
                {
                    return curve.Evaluate(0.5, false);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }
        
        /// <summary>
        /// Moves both points outward along the line by their own amounts; negative amounts pull
        /// them inward. Example: (0,0,0)–(10,0,0) lengthened 1 and 2 gives (-1,0,0)–(12,0,0).
        /// </summary>
        public static void LengthenLine(ref XYZ pStart, ref XYZ pEnd, double lengthenStart, double lengthenEnd)
        {
            // Both new points are computed before either ref is assigned, so the end direction
            // still uses the original start.
            var pStartNew = pStart + (pStart - pEnd).Normalize() * lengthenStart;
            var pEndENew = pEnd + (pEnd - pStart).Normalize() * lengthenEnd;
            pStart = pStartNew;
            pEnd = pEndENew;
        }


        /// <summary>
        /// Same lengthening as the ref overload, returned as a new bound line; any failure returns
        /// the input line.
        /// </summary>
        public static Line LengthenLine(Line inputLine, double lengthenStart, double lengthenEnd)
        {
            try
            {
                var startP = GetEndPoint(inputLine, 0);
                var endP = GetEndPoint(inputLine, 1);

                var pStartNew = startP + (startP - endP).Normalize() * lengthenStart;
                var pEndENew = endP + (endP - startP).Normalize() * lengthenEnd;

                startP = pStartNew;
                endP = pEndENew;

                return LineUtils.NewLineBound(startP, endP);
            }
            catch
            {
            }

            return inputLine;
        }

        /// <summary>
        /// True when both end Z values lie within 0.001 of each other; arcs in a tilted plane can
        /// still pass when their ends sit at one height. The curve needs to be bound, since null
        /// end points make the Z read throw here.
        /// </summary>
        public static bool IsHorizontal(this Curve curve)
        {
            var endP = GetEndPoint(curve, 0);
            var endP1 = GetEndPoint(curve, 1);

            if (Math.Abs(endP.Z - endP1.Z) < 0.001)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only lines can be vertical here: both ends must share X and Y within 0.001. Every other
        /// curve type returns false.
        /// </summary>
        public static bool IsCurveVertical(this Curve curve)
        {
            try
            {
                if (curve != null && curve is Line)
                {
                    var endP = GetEndPoint(curve, 0);
                    var endP1 = GetEndPoint(curve, 1);

                    if (Math.Abs(endP.X - endP1.X) < 0.001 && Math.Abs(endP.Y - endP1.Y) < 0.001)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// On-curve test by projection distance below 0.001. Null inputs or a failed projection
        /// return false.
        /// </summary>
        public static bool IsPointOnCurve(this Curve curve, XYZ point)
        {
            try
            {
                if (curve != null && point != null)
                {
                    var projectedOnCurve = ProjectionUtils.GetPointProjected(curve, point);
                    if (projectedOnCurve.DistanceTo(point) < 0.001)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Same projection test with a caller-chosen strict limit.
        /// </summary>
        public static bool IsPointOnCurve(Curve curve, XYZ point, double distanceToPoint)
        {
            try
            {
                if (curve != null && point != null)
                {
                    var projectedOnCurve = ProjectionUtils.GetPointProjected(curve, point);
                    if (projectedOnCurve.DistanceTo(point) < distanceToPoint)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        /// <summary>
        /// True when the point lies within distanceToPoint of any curve; an empty list returns
        /// false.
        /// </summary>
        public static bool IsPointOnAnyOfCurves(List<Curve> curves, XYZ point, double distanceToPoint)
        {
            return curves.Any(curve => IsPointOnCurve(curve, point, distanceToPoint));
        }


        /// <summary>
        /// True for a point on the curve (within 0.001) that is not within the 0.0001 comparison of
        /// either end.
        /// </summary>
        public static bool IsPointOnMiddleOfCurveNotOnEnds(this Curve curve, XYZ point)
        {
            try
            {
                if (IsPointOnCurve(curve, point))
                {
                    return !GetEndPoint(curve, 0).IsTwoPointsEqualByDoubleComparison(point,
                               0.0001) &&
                           !GetEndPoint(curve, 1).IsTwoPointsEqualByDoubleComparison(point,
                               0.0001);
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Whether the curves, both projected onto the plane, cross, touch or overlap there.
        /// </summary>
        public static bool IsCurvesIntersectingInAnyWayOnPlane(this Curve curve1, Curve curve2, Plane plane)
        {
            try
            {
                Curve projected1 = ProjectionUtils.CurveProjectionOnPlane(curve1, plane);
                Curve projected2 = ProjectionUtils.CurveProjectionOnPlane(curve2, plane);
                // Anything other than Disjoint counts, so overlap and a single shared point both
                // return true. A failed or null projection ends in the catch and returns false.
                return projected1.Intersect(projected2) != SetComparisonResult.Disjoint;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Parallel-direction test on two non-null curves, ignoring the common point output.
        /// </summary>
        public static bool IsCollinearCurves(this Curve curve1, Curve curve2)
        {
            if (curve1 != null && curve2 != null)
            {
                XYZ comPoint = null;
                return IsCollinearCurves(curve1, curve2, ref comPoint);
            }
            return false;
        }

        /// <summary>
        /// The test compares only direction vectors, so two parallel but offset lines also return
        /// true. commonPoint is filled only when both curves are lines and the quick vector
        /// comparison failed.
        /// </summary>
        public static bool IsCollinearCurves(Curve curve1, Curve curve2, ref XYZ commonPoint)
        {
            try
            {
                var vector1 = VectorUtils.GetVectorOfCurve(curve1);
                var vector2 = VectorUtils.GetVectorOfCurve(curve2);

                if (vector1 != null && vector2 != null)
                {
                    // Quick path: directions equal or opposite within 0.0001; commonPoint is left
                    // untouched.
                    if (vector1.AreEqualInAnyDirection(vector2, 0.0001))
                    {
                        return true;
                    }

                    try
                    {
                        if (curve1 is Line && curve2 is Line)
                        {
                            commonPoint = LineUtils.GetCommonPoint(curve1 as Line, curve2 as Line);
                        }

                    }
                    catch
                    {
                    }
                    // Fallback on the angle between the vectors: within 0.001 of 0 or of π counts
                    // as parallel.
                    var angle = vector1.AngleTo(vector2);
                    if (Math.Abs(angle) < 0.001 ||
                        Math.Abs(Math.PI - angle) < 0.001)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }


        /// <summary>
        /// True when every point of c lies within tolerance of testCurve. Non-lines first test all
        /// their tessellated points; lines, or non-lines that fail that test, are judged by start,
        /// end and middle only. Curves of different runtime types return false.
        /// </summary>
        public static bool IsOnCurve(Curve c, Curve testCurve, double tolerance = 0.0010)
        {
            try
            {
                if (c != null && testCurve != null)
                {
                    if (c.GetType() != testCurve.GetType())
                    {
                        // curves not even same type.
                        return false;
                    }

                    if (!(c is Line))
                    {
                        //control if inner points are on
                        var isAllOnCurve = c.Tessellate().All(p => IsOnCurve(testCurve, p, tolerance));
                        if (isAllOnCurve)
                        {
                            return true;
                        }
                    }

                    //control if ends and mid points are on
                    var startOn = IsOnCurve(testCurve, GetEndPoint(c, 0), tolerance);
                    var endOn = IsOnCurve(testCurve, GetEndPoint(c, 1), tolerance);
                    var middleOn = IsOnCurve(testCurve, GetMiddlePointOfCurve(c), tolerance);
                    if (startOn && endOn && middleOn)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// True when every point of curve1 from GetCurvePointsAll (tessellation for arcs and
        /// ellipses, control points for Hermite splines, ends plus middle otherwise) lies within
        /// tolerance of at least one listed curve. The points may be covered by different curves.
        /// </summary>
        public static bool IsOnCurves(Curve curve1, List<Curve> curves, double tolerance = 0.0010)
        {
            try
            {
                if (curve1 != null && !curves.IsNullOrEmptyIList())
                {

                    //control if inner points are on
                    var points = GetCurvePointsAll(curve1);

                    if (!points.IsNullOrEmptyIList())
                    {
                        return points.All(
                            p => curves.Any(c => IsOnCurve(c, p, tolerance)));
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }


        /// <summary>
        /// Point-on-curve by projection, accepting distances up to and including tolerance; a null
        /// projection or exception returns false.
        /// </summary>
        public static bool IsOnCurve(Curve curve, XYZ point, double tolerance = 0.0010)
        {
            try
            {
                var projectedOnCurve = ProjectionUtils.GetPointProjected(curve, point);

                if (projectedOnCurve != null && projectedOnCurve.DistanceTo(point).IsLessOrEqual(tolerance))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Uses Revit's Curve.Distance, which, unlike a projection-based test, also works when the
        /// nearest point is an end point.
        /// </summary>
        public static bool IsOnCurveByDistance(Curve curve, XYZ point)
        {
            try
            {
                if (curve.Distance(point) < 0.001)
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Arc.Create through two ends and an interior point, with null instead of an exception
        /// when the points are collinear or otherwise invalid.
        /// </summary>
        public static Arc NewArc(XYZ end0, XYZ end1, XYZ pointOnCurve)
        {
            Arc arc = null;
            try
            {
                arc = Arc.Create(end0, end1, pointOnCurve);
            }
            catch
            {
            }
            return arc;
        }

        /// <summary>
        /// Arc from a plane, radius and angles; null on failure.
        /// </summary>
        public static Arc NewArc(Plane plane, double radius, double startAngle, double endAngle)
        {
            Arc arc = null;
            try
            {
                arc = Arc.Create(plane, radius, startAngle, endAngle);
            }
            catch
            {
            }
            return arc;
        }

        /// <summary>
        /// Arc from center, radius, angles and axes; null on failure.
        /// </summary>
        public static Arc NewArc(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            Arc arc = null;
            try
            {
                arc = Arc.Create(center, radius, startAngle, endAngle, xAxis, yAxis);
            }
            catch
            {
            }
            return arc;
        }

        /// <summary>
        /// Tessellation as a list, or null (not an empty list) when the curve is null or
        /// tessellation fails.
        /// </summary>
        public static List<XYZ> GetPointsTessellated(Curve curve)
        {
            try
            {
                return curve.Tessellate().ToList();
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// True when each point lies within 0.001 of the curve; an empty list returns true, and a
        /// null list is caught and returns false.
        /// </summary>
        public static bool ArePointsOnCurve(Curve curve, List<XYZ> points)
        {
            try
            {
                foreach (var point in points)
                {
                    if (!IsPointOnCurve(curve, point))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Curve of an element only when it is a Grid; anything else returns null.
        /// </summary>
        public static Curve GetGridCurve(Element gridElement)
        {
            try
            {
                if (gridElement is Grid)
                {
                    return GetGridCurve(gridElement as Grid);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Grid curve, or null when the grid or its curve is missing or reading it throws.
        /// </summary>
        public static Curve GetGridCurve(Grid grid)
        {
            try
            {
                if (grid != null && grid.Curve != null)
                {
                    return grid.Curve;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }


        /// <summary>
        /// Parallel when AngleUtils.CurveAngle is within tollerance radians of 0 or of π; default
        /// 0.01 rad.
        /// </summary>
        public static bool AreParallel(this Curve oCurve1, Curve oCurve2, double tollerance = 0.01)
        {
            if (oCurve1 != null && oCurve2 != null)
            {
                var angle = AngleUtils.CurveAngle(oCurve1, oCurve2);
                if (Math.Abs(angle) < tollerance || Math.Abs(angle - Math.PI) < tollerance)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Same test against a direction vector instead of a second curve.
        /// </summary>
        public static bool AreParallel(this Curve oCurve1, XYZ dir, double tollerance = 0.01)
        {
            if (oCurve1 != null && dir != null)
            {
                var angle = AngleUtils.CurveAngle(oCurve1, dir);
                if (Math.Abs(angle) < tollerance || Math.Abs(angle - Math.PI) < tollerance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the end points of a curve and a line at 0.01 in either orientation; null end
        /// points (unbound input) make the distance call throw.
        /// </summary>
        public static bool IsTheSameLineBounds(Curve line1, Line line2)
        {
            return IsTheSameLineBounds(GetEndPoint(line1, 0), GetEndPoint(line1, 1), GetEndPoint(line2, 0),
                GetEndPoint(line2, 1));
        }

        public static bool IsTheSameLineBounds(XYZ line1EndPoint0, XYZ line1EndPoint1, XYZ line2EndPoint0, XYZ line2EndPoint1)
        {
            // & and | are the non-short-circuit operators; & binds tighter, so this reads (same
            // orientation) | (opposite orientation), with all four distances always computed.
            if (line1EndPoint0.DistanceTo(line2EndPoint0) < 0.01 &
                line1EndPoint1.DistanceTo(line2EndPoint1) < 0.01
                |
                line1EndPoint0.DistanceTo(line2EndPoint1) < 0.01 &
                line1EndPoint1.DistanceTo(line2EndPoint0) < 0.01)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        ///     Supposing that curve1 and curve2 are parallel, the function gets the translation vector
        ///     from curve1 end point 0 to projection of curve1 end point 0 on curve2.
        /// </summary>
        /// <returns></returns>
        public static XYZ GetTranslateVectorBetweenParallelLines(this Curve curve1, Curve curve2)
        {
            // Works for non-parallel curves too, but then the vector only holds for curve1's start
            // point.
            try
            {
                if (curve1 != null && curve2 != null)
                {
                    // An unbound line through curve2's start along its vector lets the projection
                    // land beyond curve2's bounds.
                    var line2Unb = LineUtils.NewLineUnbound(GetEndPoint(curve2, 0), VectorUtils.GetVectorOfCurve(curve2));
                    var pointOnCurve = GetEndPoint(curve1, 0);

                    var projected = ProjectionUtils.GetPointProjected(line2Unb, pointOnCurve);

                    return projected - pointOnCurve;
                }
            }
            catch
            {
            }

            // XYZ.Zero for null input or failure, which cannot be told apart from coincident
            // lines.
            return XYZ.Zero;
        }

        /// <summary>
        /// Unsigned distance from curve1's start to the unbound line carrying curve2; 0 for null
        /// input or failure.
        /// </summary>
        public static double GetDistanceBetweenParallelLines(this Curve curve1, Curve curve2)
        {
            try
            {
                if (curve1 != null && curve2 != null)
                {
                    var line2Unb = LineUtils.NewLineUnbound(GetEndPoint(curve2, 0), VectorUtils.GetVectorOfCurve(curve2));
                    var pointOnCurve = GetEndPoint(curve1, 0);

                    var projected = ProjectionUtils.GetPointProjected(line2Unb, pointOnCurve);

                    return projected.DistanceTo(pointOnCurve);
                }
            }
            catch
            {
            }

            return 0;
        }


        /// <summary>
        /// Same distance as GetDistanceBetweenParallelLines, signed by
        /// PointUtils.GetDistanceWithSign with signVector; 0 on null input or failure.
        /// </summary>
        public static double GetDistanceBetweenParallelLinesWithSign(Curve curve1, Curve curve2, XYZ signVector)
        {
            try
            {
                if (curve1 != null && curve2 != null)
                {
                    var line2Unb = LineUtils.NewLineUnbound(GetEndPoint(curve2, 0), VectorUtils.GetVectorOfCurve(curve2));
                    var pointOnCurve = GetEndPoint(curve1, 0);

                    var projected = ProjectionUtils.GetPointProjected(line2Unb, pointOnCurve);

                    var distance = PointUtils.GetDistanceWithSign(projected, pointOnCurve, signVector);

                    return distance;
                }
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Copies a CurveArray into a list; if enumeration throws, the curves copied so far are
        /// returned.
        /// </summary>
        public static List<Curve> ConvertCurveArrayToList(CurveArray curveArray)
        {
            var result = new List<Curve>();

            try
            {
                foreach (Curve c in curveArray)
                {
                    result.Add(c);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// ApproximateLength, or 0 for null or on failure.
        /// </summary>
        public static double GetLength(this Curve insertCurve)
        {
            try
            {
                if (insertCurve != null)
                {
                    return insertCurve.ApproximateLength;
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        ///     Check if curves create close loop by end points.
        /// </summary>
        /// <param name="curves"></param>
        /// <returns></returns>
        public static bool CheckIfLoopIsClosed(this List<Curve> curves, Document doc = null, double tolerance = 0.0001)
        {
            // IsEmpty comes from the collection extensions; an empty list is never a loop.
            if (curves.IsEmpty())
            {
                return false;
            }

            if (curves.Count == 1)
            {
                // A single unbound arc is a full circle, so it closes on its own.
                if (curves[0] is Arc && !curves[0].IsBound)//arc can be closed if is unbound
                {
                    return true;
                }

                return curves[0].IsClosed;
            }

            // CurveEndPoints.Create yields a nullable value holding the curve (C) and its start
            // (Sp) and end (Sp/Ep) points; entries without a value, such as unbound curves, fail
            // the whole check.
            var curveTuples = curves.Select(CurveEndPoints.Create).ToList();

            if (curveTuples.Any(curve => !curve.HasValue))
            {
                return false;
            }
            
            // Each curve needs some other curve touching its start and some other curve touching
            // its end, in either orientation. The check is local: it passes whenever every end has
            // a neighbour, whether the curves form one loop or several.
            foreach (var curve in curveTuples)
            {
                var found1 = curveTuples.Any(
                    other => !other.Value.C.Equals(curve.Value.C) &&
                             (
                                 other.Value.Sp.ArePointsEqual(curve.Value.Sp, tolerance) ||
                                 other.Value.Ep.ArePointsEqual(curve.Value.Sp, tolerance)
                             ));

                var found2 = curveTuples.Any(
                    other => !other.Value.C.Equals(curve.Value.C) &&
                             (
                                    other.Value.Sp.ArePointsEqual(curve.Value.Ep, tolerance) ||
                                    other.Value.Ep.ArePointsEqual(curve.Value.Ep, tolerance)
                                ));

                if (!found1 || !found2)
                {
                    return false;
                }
            }

            return true;
        }




        /// <summary>
        /// CreateReversed first; if it throws, lines go through LineUtils.ReverseLine and arcs are
        /// rebuilt through their swapped ends and old midpoint. Other curve types return null after
        /// a failure, as does null input.
        /// </summary>
        public static Curve ReverseCurve(this Curve c)
        {
            if (c != null)
            {
                try
                {
                    return c.CreateReversed();
                }
                catch (Exception)
                {
                    // ignored
                }

                if (c is Line)
                {
                    return LineUtils.ReverseLine(c as Line);
                }

                if (c is Arc)
                {
                    var startPoint = GetEndPoint(c, 0);
                    var endPoint = GetEndPoint(c, 1);
                    var middlePoint = GetMiddlePointOfCurve(c);
                    return NewArc(endPoint, startPoint, middlePoint);
                }
            }

            return null;
        }

        /// <summary>
        /// With shouldSetStartingCurveForUpperEndOfCorner the first curve is turned round when the loop
        /// can only go on from its start point, so that the walk leaves it from its end.
        /// </summary>
        public static List<Curve> GetContiguosCurves(List<Curve> curves, bool recheckEndPoints = false, bool shouldSetStartingCurveForUpperEndOfCorner = false)
        {
            // Orders a closed set of curves into a head-to-tail chain starting from curves[0],
            // reversing curves as needed; null when the set is not closed by CheckIfLoopIsClosed,
            // the walk cannot use every curve, or something throws.
            if (CheckIfLoopIsClosed(curves))
            {
                var first = curves[0];
                // The first curve is reversed only when its end touches no other curve, because
                // the walk below only ever extends from the last curve's end.
                if (shouldSetStartingCurveForUpperEndOfCorner
                    && !curves.Skip(1).Any(c => GetEndPoint(first, 1).IsAlmostEqualTo(GetEndPoint(c, 0)) || GetEndPoint(first, 1).IsAlmostEqualTo(GetEndPoint(c, 1))))
                {
                    first = ReverseCurve(first) ?? first;
                }
                var result = new List<Curve> { first };

                try
                {
                    var start = true;
                    // Each pass adds at most one curve to the tail; the loop ends when a pass adds
                    // nothing or every curve has been used.
                    while (start)
                    {
                        var addedToResult = false;
                        var lastInResult = result.Last();
                        var lastInResultStart = GetEndPoint(lastInResult, 0);
                        var lastInResultEnd = GetEndPoint(lastInResult, 1);
                        foreach (var curve in curves)
                        {
                            // Curves already in the result, compared in either direction, are
                            // skipped, so duplicates in the input are never placed twice and then
                            // cause the count check below to fail.
                            if (result.Any(x => IsCurvesEqualAnyDirection(x, curve)))
                            {
                                continue;
                            }

                            var endOfLastMatch = lastInResultEnd.IsAlmostEqualTo(GetEndPoint(curve, 0));
                            var startMatch = lastInResultStart.IsAlmostEqualTo(GetEndPoint(curve, 0));
                            var startMatchRev = lastInResultStart.IsAlmostEqualTo(GetEndPoint(curve, 1));
                            var endOfLastMatchRev = lastInResultEnd.IsAlmostEqualTo(GetEndPoint(curve, 1));

                            if (!(endOfLastMatch || startMatch || startMatchRev || endOfLastMatchRev))
                            {
                                continue;
                            }

                            // Start touching the last end: appended as is. Example: after A
                            // (0,0)→(1,0), a curve B (1,1)→(1,0) matches only by its end, so it is
                            // reversed and appended as (1,0)→(1,1).
                            if (endOfLastMatch)
                            {
                                result.Add(curve);
                                addedToResult = true;
                                break;
                            }

                            // A curve touching only the last curve's start belongs to the other
                            // side of the loop and is left for later.
                            if (startMatch || startMatchRev)
                            {
                                continue;
                            }

                            if (!endOfLastMatchRev) continue;
                            {
                                var reversedCurve = ReverseCurve(curve);
                                if (reversedCurve == null) continue;
                                result.Add(reversedCurve);
                                addedToResult = true;
                                break;
                            }
                        }

                        // Stops once all curves are placed; otherwise it goes around again to look
                        // for the next link.
                        if (addedToResult && result.Count != curves.Count)
                        {
                            continue;
                        }

                        start = false;
                    }

                    // A walk that stalled before using every curve, such as at a branch, gives
                    // null rather than a partial chain.
                    if (result.Count != curves.Count)
                    {
                        return null;
                    }

                    if (!recheckEndPoints)
                        return result;
                    // Extra orientation pass: any curve whose end coincides with the previous end
                    // is flipped so each piece starts where the previous one stops.
                    var prevEnd = result[0].EndPoint(1);
                    for (var i = 1; i < result.Count; i++)
                    {
                        var curr = result[i];
                        if (curr.EndPoint(1).AreEqual(prevEnd))
                        {
                            curr = curr.CreateReversed();
                        }
                        result[i] = curr;
                        prevEnd = curr.EndPoint(1);
                    }

                    return result;
                }
                catch
                {
                    // ignored
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a CurveLoop from the curves and asks Revit whether it is rectangular in its own
        /// plane. Appending curves that are not contiguous, or a loop without a plane, throws and
        /// returns false.
        /// </summary>
        public static bool IsRectangular(this List<Curve> curves)
        {
            try
            {
                var curveLoop = new CurveLoop();
                foreach (var c in curves)
                {
                    curveLoop.Append(c);
                }
                return curveLoop.IsRectangular(curveLoop.GetPlane());
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Gathers points from every curve: all control points for Hermite splines when that flag
        /// is set, otherwise what GetCurvePoints gives. distinct then removes repeated points
        /// through GetDistinctPoints.
        /// </summary>
        public static List<XYZ> GetPointsOfCurves(this List<Curve> curves,
            bool includeMidPointOfArc = false, bool distinct = false, bool includeAllHermitSplineControlPoints = false, bool includeMidPoint = false)
        {
            var points = new List<XYZ>();
            if (!curves.IsNullOrEmptyIList())
            {
                foreach (var c in curves)
                {
                    // The flag is checked last, so a spline without the flag falls through to the
                    // end-point path below.
                    if (c is HermiteSpline && (c as HermiteSpline).ControlPoints != null &&
                            (c as HermiteSpline).ControlPoints.Count > 0 && includeAllHermitSplineControlPoints)
                    {
                        points.AddRange((c as HermiteSpline).ControlPoints);
                        continue;
                    }
                    var curvePoints = GetCurvePoints(c, includeMidPointOfArc, includeMidPoint);
                    if (!curvePoints.IsNullOrEmptyIList())
                    {
                        points.AddRange(curvePoints);
                    }
                }
            }
            if (distinct && !points.IsNullOrEmptyIList())
            {
                points = points.GetDistinctPoints().ToList();
            }

            return points;
        }

        /// <summary>
        /// Unbound arcs (full circles) give their tessellation because they have no ends. Other
        /// curves give start and end (null for other unbound curves), plus the middle when
        /// includeMidPoint is set, or when includeMidPointOfArc is set and the curve is an arc.
        /// </summary>
        public static List<XYZ> GetCurvePoints(this Curve c, bool includeMidPointOfArc = false, bool includeMidPoint = false)
        {
            var points = new List<XYZ>();
            if (c != null)
            {
                if (c is Arc && !c.IsBound)
                {
                    points.AddRange(c.Tessellate());
                }
                else
                {
                    points.Add(GetEndPoint(c, 0));
                    points.Add(GetEndPoint(c, 1));

                    if (includeMidPoint || (includeMidPointOfArc && c is Arc))
                    {
                        points.Add(GetMiddlePointOfCurve(c));
                    }
                }
            }

            return points;
        }

        /// <summary>
        /// Dense point set from GetCurvePointsAll for every curve, de-duplicated by default.
        /// </summary>
        public static List<XYZ> GetAllPointsOfCurves(this IEnumerable<Curve> curves, bool distinct = true)
        {
            var points = new List<XYZ>();
            if (curves != null)
            {
                foreach (var c in curves)
                {
                    var curvePoints = GetCurvePointsAll(c);
                    if (!curvePoints.IsNullOrEmptyIList())
                    {
                        points.AddRange(curvePoints);
                    }
                }
            }
            if (distinct && !points.IsNullOrEmptyIList())
            {
                points = points.GetDistinctPoints().ToList();
            }

            return points;
        }

        /// <summary>
        /// Start and end of each curve via the single-curve GetEndPoints, which drops null ends;
        /// de-duplicated by default.
        /// </summary>
        public static List<XYZ> GetEndPointsOfCurves(IEnumerable<Curve> curves, bool distinct = true)
        {
            var points = new List<XYZ>();
            if (curves != null)
            {
                foreach (var c in curves)
                {
                    var curvePoints = GetEndPoints(c);
                    if (!curvePoints.IsNullOrEmptyIList())
                    {
                        points.AddRange(curvePoints);
                    }
                }
            }
            if (distinct && !points.IsNullOrEmptyIList())
            {
                points = points.GetDistinctPoints().ToList();
            }

            return points;
        }

        /// <summary>
        /// Arcs and ellipses give their tessellated points, Hermite splines their control points,
        /// and other curves start, middle and end, in that order.
        /// </summary>
        public static List<XYZ> GetCurvePointsAll(Curve c)
        {
            var points = new List<XYZ>();
            if (c != null)
            {
                if (c is Arc || c is Ellipse)
                {
                    points.AddRange(c.Tessellate());
                }
                else if (c is HermiteSpline)
                {
                    points.AddRange((c as HermiteSpline).ControlPoints);
                }
                else
                {
                    points.Add(GetEndPoint(c, 0));
                    points.Add(GetMiddlePointOfCurve(c));
                    points.Add(GetEndPoint(c, 1));
                }
            }

            return points;
        }

        /// <summary>
        /// Adds both ends of each curve without removing nulls; by default the points are filtered
        /// through PointUtils.GetDistinctPoints.
        /// </summary>
        public static List<XYZ> GetEndPoints(this List<Curve> curves, bool distinct = true)
        {
            var points = new List<XYZ>();
            if (!curves.IsNullOrEmptyIList())
            {
                foreach (var c in curves)
                {
                    points.Add(GetEndPoint(c, 0));
                    points.Add(GetEndPoint(c, 1));
                }
            }

            if (distinct)
                return PointUtils.GetDistinctPoints(points);
            else
            {
                return points;
            }
        }

        /// <summary>
        /// Only meaningful for two lines: the as-casts turn any other curve into null, and a
        /// resulting exception returns false. True when either line holds all the points of the
        /// other.
        /// </summary>
        public static bool IsOneCurveFullyOnAnother(this Curve curve1, Curve curve2)
        {
            try
            {
                return LineUtils.IsAllPointsInLine(curve1 as Line,
                           LineUtils.GetPointsOfLine(curve2 as Line)) ||
                       LineUtils.IsAllPointsInLine(curve2 as Line,
                           LineUtils.GetPointsOfLine(curve1 as Line));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Start point, then interior points at normalized parameters 1/number, 2/number and so on,
        /// while below 1, then the end point. Example: number 4 gives parameters 0.25, 0.5 and
        /// 0.75, five points in all. number ≤ 1 gives only the two ends.
        /// </summary>
        public static List<XYZ> GetNumberOfPointsFromCurve(Curve c, double number)
        {
            var result = new List<XYZ>();
            try
            {
                if (c != null)
                {
                    result.Add(GetEndPoint(c, 0));
                    var d = 1 / number;

                    var div = 1 / number;

                    for (var i = 1; i < number; i++)
                    {
                        // Guards against accumulated rounding that could push div to 1 or beyond
                        // and duplicate the end point.
                        if (div < 1)
                        {
                            result.Add(c.Evaluate(div, true));
                        }

                        div += d;
                    }

                    result.Add(GetEndPoint(c, 1));


                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// First bound curve with either end within tolerance of point; null when none matches, for
        /// empty input or on failure.
        /// </summary>
        public static Curve GetCurveByEndPointEqualToPoint(this List<Curve> curves, XYZ point,
            double tolerance = 0.0001)
        {
            try
            {
                if (!curves.IsNullOrEmptyIList())
                {
                    foreach (var curve in curves)
                    {
                        if (curve.IsBound)
                        {
                            if (GetEndPoint(curve, 0).ArePointsEqual(point, tolerance) ||
                                GetEndPoint(curve, 1).ArePointsEqual(point, tolerance))
                            {
                                return curve;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Finds the first pair, in list order, of distinct curves connected at exactly one end
        /// (AreConnected) and writes them to the refs. The refs keep their old values when nothing
        /// is found.
        /// </summary>
        public static bool FindConnectedCurves(this List<Curve> curves1, List<Curve> curves2, ref Curve curve1,
            ref Curve curve2)
        {
            var found = false;
            try
            {
                if (!curves1.IsNullOrEmptyIList() && !curves2.IsNullOrEmptyIList())
                {
                    foreach (var c1 in curves1)
                    {
                        foreach (var c2 in curves2)
                        {
                            if (!IsCurvesEqualAnyDirection(c1, c2) && AreConnected(c1, c2))
                            {
                                curve1 = c1;
                                curve2 = c2;
                                found = true;
                                break;
                            }
                        }

                        // The inner break only leaves the inner loop; this second break stops the
                        // outer one once a pair is found.
                        if (found)
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return found;
        }

        /// <summary>
        /// Returns plane of arc.
        /// </summary>
        /// <param name="arc"></param>
        /// <returns></returns>
        public static Plane GetArcPlane(this Arc arc)
        {
            if (arc != null)
            {
                return PlaneUtils.NewPlane(arc.Normal, arc.Center);
            }

            return null;
        }


        /// <summary>
        /// Moves the arc along its normal onto the parallel plane through point, rebuilding it from
        /// its projected start, end and middle. Any failure returns the original arc.
        /// </summary>
        public static Curve MoveArcOnPlaneWithOrigin(this Arc arc, XYZ point)
        {
            try
            {
                var plane = PlaneUtils.NewPlane(arc.Normal, point);
                var point0 = ProjectionUtils.PointProjectionOnPlane(plane, GetEndPoint(arc, 0));
                var point1 = ProjectionUtils.PointProjectionOnPlane(plane, GetEndPoint(arc, 1));
                var point2 = ProjectionUtils.PointProjectionOnPlane(plane, GetMiddlePointOfCurve(arc));

                return Arc.Create(point0, point1, point2);
            }
            catch
            {
            }
            return arc;
        }

        /// <summary>
        /// Unit second derivative at the point's raw parameter, which for a circular arc points
        /// from the point toward the center. The point is first projected onto the arc. Null on
        /// failure.
        /// </summary>
        public static XYZ GetArcNormalAtPoint(this Arc hostArc, XYZ pointOnArc)
        {
            try
            {
                var param = GetRawParameterByPoint(hostArc, ProjectionUtils.GetPointProjected(hostArc, pointOnArc));
                var derivatives = hostArc.ComputeDerivatives(param, false);
                return derivatives.BasisY.Normalize();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Unit first derivative (tangent) at the point's raw parameter, following the arc's
        /// parameter direction; null on failure.
        /// </summary>
        public static XYZ GetArcTangetVectorAtPoint(this Arc hostArc, XYZ pointOnArc)
        {
            try
            {
                var param = GetRawParameterByPoint(hostArc, ProjectionUtils.GetPointProjected(hostArc, pointOnArc));
                var derivatives = hostArc.ComputeDerivatives(param, false);
                return derivatives.BasisX.Normalize();
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Arcs measure the path along the arc; other curves, or a failure on the arc path, fall
        /// back to leftP.Get2DDistance(rightP).
        /// </summary>
        public static double GetDistanceOnSurface(this Curve curve, XYZ leftP, XYZ rightP)
        {
            try
            {
                if (curve != null && curve is Arc)
                {
                    return GetDistanceOnArc(curve as Arc, leftP, rightP);
                }
            }
            catch
            {
            }

            return leftP.Get2DDistance(rightP);
        }

        /// <summary>
        /// Arcs rotate the point along the circle by an arc length of offset; other curves, or
        /// failures, translate it by direction·offset.
        /// </summary>
        public static XYZ OffsetPointOnCurve(this Curve curve, XYZ point, XYZ direction, double offset)
        {
            try
            {
                if (curve is Arc)
                {
                    return PushOnCurveByCurve(curve as Arc, point, direction, offset);
                }
            }
            catch
            {

            }

            return point + (direction * offset);
        }


        /// <summary>
        /// Cuts a curve at the ends of the curves lying on it (and arc midpoints when includeMidle
        /// is set), ignoring points closer than shortCurveTolerance to either end. Returns the
        /// pieces, or an empty list (not the original curve) when no usable point remains or an
        /// error occurs.
        /// </summary>
        public static List<Curve> SplitCurveByLyingCurve(Curve curve, List<Curve> curvesOnCurve, bool includeMidle = true,
            double shortCurveTolerance = 0.0025602645572916664)
        {
            var curvesLeft = new List<Curve>();
            try
            {

                var startP = GetEndPoint(curve, 0);
                var endP = GetEndPoint(curve, 1);
                var points = GetPointsOfCurves(curvesOnCurve, includeMidle);

                if (!points.IsNullOrEmptyIList())
                {
                    // Only points strictly inside the curve and at least shortCurveTolerance from
                    // its ends are kept, so no piece shorter than that is produced at the ends.
                    points = points.FindAll(p =>
                        IsOnCurveAndNotEndPoint(curve, p) &&
                        startP.DistanceTo(p).IsMoreOrEqual(shortCurveTolerance) &&
                        endP.DistanceTo(p).IsMoreOrEqual(shortCurveTolerance));

                    if (!points.IsNullOrEmptyIList())
                    {
                        var iterate = true;
                        var leftCurves = new List<Curve> { curve };

                        // Every successful split restarts the scan over all points and pieces.
                        // Once a point has been used it sits on a piece end, where
                        // IsOnCurveAndNotEndPoint rejects it, so the loop ends after a pass with
                        // no split.
                        while (iterate)
                        {
                            foreach (var point in points)
                            {
                                // Reset for each point, so the loop only continues when the last
                                // point examined produced a split.
                                iterate = false;
                                foreach (var c in leftCurves)
                                {
                                    if (IsOnCurveAndNotEndPoint(c, point))
                                    {
                                        var result = SplitCurve(c, point, shortCurveTolerance);
                                        if (!result.IsNullOrEmptyIList())
                                        {
                                            // The split piece is removed by equality before its
                                            // two parts are added; the break that follows is also
                                            // needed because leftCurves changes while being
                                            // enumerated.
                                            leftCurves.RemoveAll(x => IsCurvesEqual(c, x));

                                            leftCurves.AddRange(result);
                                            iterate = true;
                                            break;
                                        }
                                    }
                                }

                                if (iterate)
                                {
                                    break;
                                }
                            }
                        }

                        curvesLeft = leftCurves;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return curvesLeft;
        }

        /// <summary>
        /// Splits a curve at several points, recursively: sort the points along the curve
        /// direction, cut at the first, then split the remaining piece at the rest. The caller's
        /// points list is modified: points equal to either end are removed and the list is sorted.
        /// </summary>
        public static List<Curve> SplitCurve(Curve c, List<XYZ> points)
        {
            var result = new List<Curve>();
            points.RemoveAll(p => PointUtils.EqualsXYZ(p, c.EndPoint(0)) || PointUtils.EqualsXYZ(p, c.EndPoint(1)));
            if (points.IsNullOrEmptyIList())
                return result;

            var comparer = new XYZ_ByDirectionComparer(c.Direction());
            points.Sort(comparer);

            // SplitCurve with its default arguments returns two pieces or null.
            var split = SplitCurve(c, points.First());
            if (split == null)
            {
                // A null split (point too near an end, or off the curve) keeps the whole curve,
                // and the remaining points are not tried.
                result.Add(c);
            }
            else if (split.Count == 2)
            {
                result.Add(split[0]);

                // Removes the point just used; any other points equal to it are removed too.
                var leftPoints = points.Where(x => !PointUtils.EqualsXYZ(x, points.First())).ToList();
                if (leftPoints.IsNullOrEmptyIList())
                    result.Add(split[1]);
                else
                {
                    var resultCurves = SplitCurve(split[1], leftPoints);
                    if (resultCurves != null)
                        result.AddRange(resultCurves);
                }
            }

            return result;
        }

        /// <summary>
        /// Splits a curve at one interior point into two pieces. p must lie within 0.001 of the
        /// curve and at least shortCurveTolerance from each end; otherwise the result is null, or a
        /// one-element clone when returnSameCurveIfPointIsOnAnyEnd is set and p is on an end. Arcs,
        /// Hermite splines and all other curves treated as lines are handled separately.
        /// </summary>
        public static List<Curve> SplitCurve(Curve c, XYZ p, double shortCurveTolerance = 0.0025602645572916664, bool preserveDirection = true, bool returnSameCurveIfPointIsOnAnyEnd=false)
        {

            if (c != null && p != null && IsPointOnCurve(c, p))
            {
                var cep0 = GetEndPoint(c, 0);
                var cep1 = GetEndPoint(c, 1);
                if (returnSameCurveIfPointIsOnAnyEnd)
                {
                    if (cep0.AreEqual(p) || cep1.AreEqual(p))
                    {
                        return new List<Curve> { c.Clone() };
                    }
                }

                if (!p.AreEqual(cep0) &&
                    !p.AreEqual(cep1))
                {
                    // Accepts a distance equal to the tolerance as well as a greater one, so
                    // pieces exactly shortCurveTolerance long are allowed.
                    if (p.DistanceTo(cep0) > shortCurveTolerance ||
                        p.DistanceTo(cep0).IsDoublesEqual(shortCurveTolerance))
                    {
                        if (p.DistanceTo(cep1) > shortCurveTolerance ||
                            p.DistanceTo(cep1).IsDoublesEqual(shortCurveTolerance))
                        {
                            Curve split0 = null;
                            Curve split1 = null;

                            if (c is Arc)
                            {
                                // Third point for each half: an end pushed along the arc by half
                                // the chord to p, which lands inside that half because an arc
                                // length shorter than the sub-arc's length cannot reach p.
                                var newArcEnd = PushOnCurveByCurve(c, GetEndPoint(c, 0), VectorUtils.GetVectorOfCurve(c),
                                    cep0.DistanceTo(p) / 2);
                                var newArcEnd2 = PushOnCurveByCurve(c, GetEndPoint(c, 1),
                                    VectorUtils.GetVectorOfCurve(c).Negate(), cep1.DistanceTo(p) / 2);

                                split0 = Arc.Create(cep0, p, newArcEnd);
                                split1 = Arc.Create(p, cep1, newArcEnd2);

                                // OrderCurves puts the halves in order from cep0; each half is
                                // then reversed where needed so the first ends at p and the second
                                // starts at p, keeping the original direction.
                                if (preserveDirection)
                                {
                                    var splitted = new List<Curve> { split0, split1 };
                                    splitted = splitted.OrderCurves(c, cep0).ToList();

                                    if (!splitted[0].GetEndPoint(1).AreEqual(p))
                                    {
                                        splitted[0] = splitted[0].CreateReversed();
                                    }

                                    if (!splitted[1].GetEndPoint(0).AreEqual(p))
                                    {
                                        splitted[1] = splitted[1].CreateReversed();
                                    }

                                    split0 = splitted[0];
                                    split1 = splitted[1];
                                }
                            }
                            else if (c is HermiteSpline)
                            {
                                var curve = c as HermiteSpline;
                                var first = new List<XYZ>();
                                var second = new List<XYZ>();

                                // Control points are divided by their position along the unbounded
                                // chord from spline start to spline end: those whose projection
                                // lies no farther from the start than p's go to the first piece.
                                var lineBetwen = LineUtils.NewLineBound(c.Evaluate(0, true), c.Evaluate(1, true));

                                lineBetwen = lineBetwen.MakeLineUnbound();

                                var maxDist = ProjectionUtils.GetPointProjectedPerpendicular(lineBetwen, p).DistanceTo(c.Evaluate(0, true));

                                // With maxDist 0 (p projects onto the start) both lists stay
                                // empty, get only p, and the count check below returns null.
                                if (maxDist > 0)
                                {
                                    foreach (var cp in curve.ControlPoints)
                                    {
                                        if (ProjectionUtils.GetPointProjectedPerpendicular(lineBetwen, cp).DistanceTo(c.Evaluate(0, true)).IsLessOrEqual(maxDist))
                                        {
                                            first.Add(cp);
                                        }
                                        else
                                        {
                                            second.Add(cp);
                                        }
                                    }
                                }


                                // p closes the first piece and opens the second, unless a control
                                // point already sits at p.
                                if (!first.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, p, 0.0001)))
                                {
                                    first.Add(p);
                                }

                                if (!second.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, p, 0.0001)))
                                {
                                    second.Insert(0, p);
                                }


                                // HermiteSpline.Create needs at least two points per piece;
                                // otherwise split0 and split1 stay null and the method returns
                                // null.
                                if (first.Count > 1 && second.Count > 1)
                                {
                                    split0 = HermiteSpline.Create(first, false);
                                    split1 = HermiteSpline.Create(second, false);
                                }
                            }
                            else
                            {
                                // Without preserveDirection both pieces start at p and run
                                // outward.
                                if (preserveDirection)
                                {
                                    split0 = LineUtils.NewLineBound(cep0, p);
                                    split1 = LineUtils.NewLineBound(p, cep1);
                                }
                                else
                                {
                                    split0 = LineUtils.NewLineBound(p, cep0);
                                    split1 = LineUtils.NewLineBound(p, cep1);
                                }
                            }

                            if (split0 != null && split1 != null)
                            {
                                return new List<Curve> { split0, split1 };
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks if point is on curve, but is not equal to endpoint0 or endpoint1 of curve.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool IsOnCurveAndNotEndPoint(this Curve curve, XYZ point, double treshold = 0.0001)
        {
            try
            {
                if (curve != null && point != null)
                {
                    var cep0 = GetEndPoint(curve, 0);
                    var cep1 = GetEndPoint(curve, 1);
                    if (!PointUtils.IsTwoPointsEqualByDoubleComparison(cep0, point, 0.0001)
                        && !PointUtils.IsTwoPointsEqualByDoubleComparison(cep1, point, 0.0001))
                    {
                        var projectedOnCurve = ProjectionUtils.GetPointProjected(curve, point);
                        if (projectedOnCurve.DistanceTo(point) < 0.001)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// True when the point equals either end within 0.0001; false for null input or failure.
        /// </summary>
        public static bool IsPointEqualToAnyOfCurveEndPoints(Curve curve, XYZ point)
        {
            try
            {
                if (curve != null && point != null)
                {
                    var cep0 = GetEndPoint(curve, 0);
                    var cep1 = GetEndPoint(curve, 1);
                    return PointUtils.IsTwoPointsEqualByDoubleComparison(cep0, point, 0.0001) || PointUtils.IsTwoPointsEqualByDoubleComparison(cep1, point, 0.0001);
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Curves with either end within treshold of point; null (not empty) when curves or point
        /// is null.
        /// </summary>
        public static List<Curve> GetCurvesWithEndPoint(this List<Curve> curves, XYZ point, double treshold = 0.0001)
        {
            if (curves != null && point != null)
            {
                return curves.FindAll(x => PointUtils.IsTwoPointsEqualByDoubleComparison(GetEndPoint(x, 0), point, treshold) || PointUtils.IsTwoPointsEqualByDoubleComparison(GetEndPoint(x, 1), point, treshold));
            }

            return null;
        }



        /// <summary>
        /// All bound curves other than c (and any equal to it in either direction) that touch
        /// either end of c. Null for null input or an unbound c.
        /// </summary>
        public static List<Curve> GetConnectedCurvesOnEndsOfCurve(this List<Curve> curves, Curve c, double treshold = 0.0001)
        {
            if (curves != null && c != null && c.IsBound)
            {
                var endP0 = GetEndPoint(c, 0);
                var endP1 = GetEndPoint(c, 1);
                return curves.FindAll(x => x.IsBound && !IsCurvesEqualAnyDirection(c, x) && (PointUtils.IsTwoPointsEqualByDoubleComparison(x.GetEndPoint(0), endP0, treshold) || PointUtils.IsTwoPointsEqualByDoubleComparison(x.GetEndPoint(1), endP0, treshold) || PointUtils.IsTwoPointsEqualByDoubleComparison(x.GetEndPoint(0), endP1, treshold) || PointUtils.IsTwoPointsEqualByDoubleComparison(x.GetEndPoint(1), endP1, treshold)));
            }

            return null;
        }

        /// <summary>
        /// Returns end 0 of c when no other curve touches it, otherwise end 1 when free, otherwise
        /// null; end 0 wins when both ends are free.
        /// </summary>
        public static XYZ GetNotConnectedEndPointOfCurve(List<Curve> curves, Curve c)
        {
            if (curves != null && c != null && c.IsBound)
            {
                var end0 = GetEndPoint(c, 0);
                var end1 = GetEndPoint(c, 1);

                if (GetConnectedCurveOnEndPoint(curves, c, end0).IsNullOrEmptyIList())
                {
                    return end0;
                }

                if (GetConnectedCurveOnEndPoint(curves, c, end1).IsNullOrEmptyIList())
                {
                    return end1;
                }
            }

            return null;
        }

        /// <summary>
        /// Bound curves other than c, or its equals, with an end within 0.0001 of endPoint; null
        /// for null input or an unbound c.
        /// </summary>
        public static List<Curve> GetConnectedCurveOnEndPoint(this List<Curve> curves, Curve c, XYZ endPoint)
        {
            if (curves != null && c != null && c.IsBound)
            {
                return curves.FindAll(x => x.IsBound && !IsCurvesEqualAnyDirection(c, x) && (
                PointUtils.IsTwoPointsEqualByDoubleComparison(x.GetEndPoint(0), endPoint, 0.0001) || PointUtils.IsTwoPointsEqualByDoubleComparison(x.GetEndPoint(1), endPoint, 0.0001)));
            }

            return null;
        }



        /// <summary>
        /// Joins two curves that share an end into one. Concentric arcs of equal radius become one
        /// arc (or a full circle when their far ends meet). Two Hermite splines merge their control
        /// points. Parallel curves become one straight line. Any other pairing, no shared end, or
        /// an error gives null.
        /// </summary>
        public static Curve ConnectCurves(Curve c1, Curve c2)
        {
            Curve result = null;
            try
            {
                if (c1 != null && c2 != null)
                {
                    var intersection = CurveUtils.GetConnectionPoint(c1, c2);
                    if (intersection != null)
                    {
                        if (c1 is Arc && c2 is Arc)
                        {
                            var dir = (c1 as Arc).XDirection;
                            var arc1 = c1 as Arc;
                            var arc2 = c2 as Arc;

                            // Only arcs on the same circle, with radius and center within 0.001,
                            // can merge.
                            if (arc1.Radius.IsDoublesEqual(arc2.Radius, 0.001) && PointUtils.IsTwoPointsEqualByDoubleComparison(arc1.Center, arc2.Center, 0.001))
                            {
                                // The far end of each arc: the first of its end points that is not
                                // the shared point.
                                var p0 = CurveUtils.GetCurvePoints(arc1).Find(p => !PointUtils.IsTwoPointsEqualByDoubleComparison(p, intersection, 0.0001));
                                var p1 = CurveUtils.GetCurvePoints(arc2).Find(p => !PointUtils.IsTwoPointsEqualByDoubleComparison(p, intersection, 0.0001));
                                var points = PointUtils.SortPointsInDirection(new List<XYZ> { p0, p1 }, dir);
                                // Far ends coinciding means the two arcs already cover the whole
                                // circle, so a full 0 to 2π arc is built.
                                if (PointUtils.IsTwoPointsEqualByDoubleComparison(points[0], points[1], 0.0001))
                                {
                                    result = Arc.Create(arc1.Center, arc1.Radius, 0, 2 * Math.PI, arc1.XDirection, arc1.YDirection);
                                }
                                else
                                {
                                    // Sorting along arc1's X direction fixes the order of the far
                                    // ends; the shared point is passed as the interior point, so
                                    // the merged arc passes through the join.
                                    result = NewArc(points[0], points[1], intersection);
                                }

                                // A result whose radius strayed beyond 0.001 from arc1's is
                                // rejected with null.
                                if (!arc1.Radius.IsDoublesEqual((result as Arc).Radius, 0.001))
                                {
                                    result = null;
                                }
                            }
                        }
                        else if (c1 is HermiteSpline && c2 is HermiteSpline)
                        {
                            var h1 = c1 as HermiteSpline;
                            var h2 = c2 as HermiteSpline;
                            var splinePoints = new List<XYZ>();

                            // When h1 starts at the join, h2 comes first so the merged control
                            // points run through the join in order; otherwise h1 comes first.
                            // Points already added within 0.0001 are skipped, so the shared point
                            // appears once.
                            if (PointUtils.IsTwoPointsEqualByDoubleComparison(h1.ControlPoints.FirstOrDefault(), intersection, 0.0001))
                            {
                                foreach (var cp in h2.ControlPoints)
                                {
                                    if (!splinePoints.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, cp, 0.0001)))
                                    {
                                        splinePoints.Add(cp);
                                    }
                                }

                                foreach (var cp in h1.ControlPoints)
                                {
                                    if (!splinePoints.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, cp, 0.0001)))
                                    {
                                        splinePoints.Add(cp);
                                    }
                                }
                            }
                            else
                            {
                                foreach (var cp in h1.ControlPoints)
                                {
                                    if (!splinePoints.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, cp, 0.0001)))
                                    {
                                        splinePoints.Add(cp);
                                    }
                                }

                                foreach (var cp in h2.ControlPoints)
                                {
                                    if (!splinePoints.Any(x => PointUtils.IsTwoPointsEqualByDoubleComparison(x, cp, 0.0001)))
                                    {
                                        splinePoints.Add(cp);
                                    }
                                }
                            }

                            result = HermiteSpline.Create(splinePoints, false);
                        }
                        else if (IsCollinearCurves(c1, c2))
                        {
                            // When one curve lies wholly on the other, the covering curve is
                            // returned unchanged.
                            if (IsOnCurve(c1, c2, 0.001))
                            {
                                return c2;
                            }

                            if (IsOnCurve(c2, c1, 0.001))
                            {
                                return c1;
                            }

                            // The four end points minus those at the join leave the two far ends,
                            // which become the merged line, turned to run in c1's direction.
                            var points = CurveUtils.GetPointsOfCurves(new List<Curve> { c1, c2 });
                            points.RemoveAll(x => x.IsTwoPointsEqualByDoubleComparison(intersection, 0.0001));

                            result = LineUtils.NewLine(points[0], points[1], true);
                            result = (result as Line).MakeLineGoDirection((c1 as Line).Direction);
                        }
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Both ends of each non-null curve, with nulls (from unbound curves) removed; no
        /// de-duplication.
        /// </summary>
        public static List<XYZ> GetEndPoints(IEnumerable<Curve> curves)
        {
            var curvePoints = new List<XYZ>();
            if (curves != null)
            {
                foreach (var c in curves)
                {
                    if (c != null)
                    {
                        curvePoints.Add(GetEndPoint(c, 0));
                        curvePoints.Add(GetEndPoint(c, 1));
                    }
                }
            }

            curvePoints.RemoveAll(point => point == null);
            return curvePoints;
        }

        /// <summary>
        /// Both ends of one curve, nulls removed, so an unbound curve gives an empty list.
        /// </summary>
        public static List<XYZ> GetEndPoints(this Curve curve)
        {
            var curvePoints = new List<XYZ>();
            try
            {
                if (curve != null)
                {
                    curvePoints.Add(GetEndPoint(curve, 0));
                    curvePoints.Add(GetEndPoint(curve, 1));

                }
                curvePoints.RemoveAll(point => point == null);

            }
            catch
            {
            }

            return curvePoints;
        }

        /// <summary>
        /// Ends of every non-null curve tagged with index 0 or 1; ends that read as null are
        /// dropped.
        /// </summary>
        public static List<EndPoint> GetEndPointsWithIndex(this IEnumerable<Curve> curves)
        {
            var curvePoints = new List<EndPoint>();
            if (curves != null)
            {
                foreach (var c in curves)
                {
                    if (c != null)
                    {
                        curvePoints.Add(new EndPoint(0, GetEndPoint(c, 0)));
                        curvePoints.Add(new EndPoint(1, GetEndPoint(c, 1)));
                    }
                }
            }

            curvePoints.RemoveAll(point => point.Point == null);
            return curvePoints;
        }

        /// <summary>
        /// Curve whose projection of the point is closest. For an empty list, FirstOrDefault
        /// returns null, reading .item throws, and the catch returns null; a null projection also
        /// ends in the catch.
        /// </summary>
        public static Curve GetNearestCurveToPoint(this XYZ point, List<Curve> curves)
        {
            try
            {
                return curves.Select(item => new { item, pp = ProjectionUtils.GetPointProjected(item, point) }).Select(
                        a =>
                            new { a, dist = point.DistanceTo(a.pp) })
                    .OrderBy(a => a.dist)
                    .Select(a => new { dist = a.dist, item = a.a.item })
                    .FirstOrDefault()
                    .item;
            }
            catch (Exception)
            {
            }

            return null;
        }
        /// <summary>
        /// Shared end of the two curves plus whether it is c1's start or end; null with Undefined
        /// when they do not connect.
        /// </summary>
        public static XYZ GetConnectionPointAndPosition(Curve c1, Curve c2, out LineConection connectedToC1At)
        {
            connectedToC1At = LineConection.Undefined;

            var connectionPoint = GetConnectionPoint(c1, c2);

            if (connectionPoint != null)
            {
                connectedToC1At = DefineConnectionPosition(c1, connectionPoint);
                if (connectedToC1At != LineConection.Undefined)
                {
                    return connectionPoint;
                }
            }

            return null;
        }

        /// <summary>
        /// Start is tested first, so on a curve whose ends coincide within 0.0001 the answer is
        /// Start.
        /// </summary>
        public static LineConection DefineConnectionPosition(Curve c, XYZ p)
        {
            if (PointUtils.IsTwoPointsEqualByDoubleComparison(p, GetEndPoint(c, 0), 0.0001))
            {
                return LineConection.Start;
            }


            if (PointUtils.IsTwoPointsEqualByDoubleComparison(p, GetEndPoint(c, 1), 0.0001))
            {
                return LineConection.End;
            }

            return LineConection.Undefined;
        }

        /// <summary>
        /// Returns clone of curve projected to XYZ.Zero plane (0,0,0) no matter what the Z of curve is. 
        /// Only X,Y is preserved
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static Curve GetHorizontalLineZ0(this Curve c)
        {
            // Bound arcs keep their ends and midpoint with Z set to 0; unbound arcs become a full
            // horizontal circle of the same radius. Splines project their control points and lines
            // drop Z. Other types, or an arc whose flattened points cannot form an arc, return
            // null.
            if (c != null)
            {
                try
                {
                    if (c is Arc)
                    {
                        var arc = (c as Arc);
                        if (arc.IsBound)
                        {
                            var sp = GetEndPoint(c, 0);
                            var ep = GetEndPoint(c, 1);
                            var mp = PointUtils.GetPointWithZ(GetMiddlePointOfCurve(c), 0);

                            sp = new XYZ(sp.X, sp.Y, 0);
                            ep = new XYZ(ep.X, ep.Y, 0);
                            return Arc.Create(sp, ep, mp);

                        }
                        var center = new XYZ(arc.Center.X, arc.Center.Y, 0);
                        return Arc.Create(PlaneUtils.NewPlane(XYZ.BasisZ, center), arc.Radius, 0, 2 * Math.PI);
                    }

                    if (c is HermiteSpline)
                    {
                        var curve = c as HermiteSpline;
                        return
                            HermiteSpline.Create(
                                ProjectionUtils.PointsProjectionOnPlane(PlaneUtils.NewPlane(XYZ.BasisZ, XYZ.Zero),
                                    curve.ControlPoints.ToList()), false);
                    }

                    if (c is Line)
                    {
                        var sp = GetEndPoint(c, 0);
                        var ep = GetEndPoint(c, 1);

                        var sp0 = new XYZ(sp.X, sp.Y, 0);
                        var ep0 = new XYZ(ep.X, ep.Y, 0);

                        return LineUtils.NewLineBound(sp0, ep0);
                    }

                }
                catch
                {
                    // ignored
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first and the last end point of curves sorted in the vector direction.
        /// </summary>
        /// <param name="curves"></param>
        /// <param name="vector"></param>
        /// <param name="firstPoint"></param>
        /// <param name="lastPoint"></param>
        public static void GetMostDistantPointsOfCurves(IEnumerable<Curve> curves, XYZ vector, out XYZ firstPoint, out XYZ lastPoint)
        {
            // Both outputs stay null when the input is empty or null, because First or the sort
            // throws and is caught.
            firstPoint = null;
            lastPoint = null;
            try
            {
                var points = GetEndPoints(curves);
                points.Sort(new XYZ_ByDirectionComparer(vector));

                firstPoint = points.First();
                lastPoint = points.Last();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// When exactly two curves touch only one neighbour, a straight line between their free
        /// ends is added to the caller's list (mutating it) and the same list is returned. The line
        /// is added only if it meets no existing curve except at those two ends. Otherwise, or on
        /// failure, the result is null.
        /// </summary>
        public static List<Curve> TryToCloseLoopByOneMissing(this List<Curve> curves)
        {
            try
            {
                var oneTouchCurves = curves.FindAll(x => GetConnectedCurvesOnEndsOfCurve(curves, x) != null && GetConnectedCurvesOnEndsOfCurve(curves, x).Count == 1);
                if (!oneTouchCurves.IsNullOrEmptyIList() && oneTouchCurves.Count == 2)
                {
                    var notConnected1 = oneTouchCurves[0];
                    var notConnected2 = oneTouchCurves[1];

                    var connected1 = GetConnectedCurvesOnEndsOfCurve(curves, notConnected1).FirstOrDefault();
                    var connected2 = GetConnectedCurvesOnEndsOfCurve(curves, notConnected2).FirstOrDefault();

                    // Free end of each open curve: the end that is not its connection point to its
                    // single neighbour.
                    var not1EndPoint = GetEndPoints(notConnected1).Find(x => !x.IsTwoPointsEqualByDoubleComparison(GetConnectionPoint(notConnected1, connected1), 0.0001));
                    var not2EndPoint = GetEndPoints(notConnected2).Find(x => !x.IsTwoPointsEqualByDoubleComparison(GetConnectionPoint(notConnected2, connected2), 0.0001));

                    var connectionCurve = LineUtils.NewLine(not1EndPoint, not2EndPoint, true);
                    if (connectionCurve != null)
                    {
                        // The two free ends are passed as points to leave out, so the new line
                        // touching the open curves there does not count as a crossing.
                        var intersetctions = IntersectionUtils.GetIntersectionsWithCurves(curves, connectionCurve,
                            new List<XYZ> { not1EndPoint, not2EndPoint });

                        if (intersetctions.IsNullOrEmptyIList())
                        {
                            curves.Add(connectionCurve);

                            return curves;
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Moves end of curve to point, if arc is moved arc's radius and length could differ!
        /// </summary>
        /// <param name="c"></param>
        /// <param name="end"></param>
        /// <param name="toPoint"></param>
        /// <returns></returns>
        public static Curve PushCurveEndToPoint(Curve c, int end, XYZ toPoint, Document doc = null)
        {
            // Lines are rebuilt with the chosen end moved to toPoint and the other end kept.
            if (c is Line)
            {
                return end == 0 ? LineUtils.NewLineBound(toPoint, GetEndPoint(c, 1)) : LineUtils.NewLineBound(GetEndPoint(c, 0), toPoint);
            }

            if (c is Arc)
            {
                var origCenter = (c as Arc).Center;
                var cUnb = c.Clone();
                cUnb.MakeUnbound();

                // curveEndIndexToPush is the opposite of end, so endToPush is the end that stays
                // fixed.
                var curveEndIndexToPush = end == 0 ? 1 : 0;
                var endToPush = GetEndPoint(c, curveEndIndexToPush);

                var middlePoint = PointUtils.GetMiddlePoint(toPoint, endToPush);

                // A long segment from the center through the midpoint of toPoint and the fixed end
                // crosses the original full circle once, giving the new arc's interior point on
                // that circle.
                var line1 = LineUtils.NewLineBound(origCenter, origCenter + VectorUtils.GetVector(origCenter, middlePoint) * 10000d);

                var intersection = IntersectionUtils.GetCurvesIntersectionPoint(cUnb, line1, null);

                // The new arc runs through toPoint, the fixed end and that interior point; since
                // the interior point lies on the old circle, radius and length change unless
                // toPoint is also on it.
                if (end == 0)
                {
                    return NewArc(toPoint, endToPush, intersection);
                }

                return NewArc(endToPush, toPoint, intersection);
            }

            // Curve types other than Line and Arc give null.
            return null;
        }

        /// <summary>
        /// Point whose distance to its projection on the curve is largest; points without a
        /// projection are skipped. Null when nothing remains or on failure.
        /// </summary>
        public static XYZ GetMostDistantPoint(this Curve wCurve, IEnumerable<XYZ> allPoints)
        {
            try
            {
                return allPoints.Where(item => ProjectionUtils.GetPointProjected(wCurve, item) != null)
                    .Select(item => new { item, dist = item.DistanceTo(ProjectionUtils.GetPointProjected(wCurve, item)) })
                    .OrderByDescending(a => a.dist)
                    .Select(a => a.item)
                    .FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Point of all curves' dense point set that PointUtils.GetMostDistantPointInVector picks
        /// for direction; null on failure.
        /// </summary>
        public static XYZ GetMostDistantPoint(IEnumerable<Curve> curves, XYZ direction)
        {
            try
            {
                return PointUtils.GetMostDistantPointInVector(GetAllPointsOfCurves(curves), direction);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Single-curve form of the direction-based search.
        /// </summary>
        public static XYZ GetMostDistantPoint(this Curve curve, XYZ direction)
        {
            try
            {
                return PointUtils.GetMostDistantPointInVector(GetAllPointsOfCurves(new[] { curve }), direction);
            }
            catch (Exception)
            {
            }

            return null;
        }


        /// <summary>
        /// Like the single-curve GetMostDistantPoint, but points are skipped when the vector
        /// VectorUtils.GetVector gives from their projection to the point matches dir within
        /// 0.0001.
        /// </summary>
        public static XYZ GetMostDistantPointInOpositeDirection(Curve wCurve, List<XYZ> allPoints, XYZ dir)
        {
            try
            {
                return allPoints.Where(item => ProjectionUtils.GetPointProjected(wCurve, item) != null && !dir.IsTwoPointsEqualByDoubleComparison(VectorUtils.GetVector(ProjectionUtils.GetPointProjected(wCurve, item),item), 0.0001))
                    .Select(item => new { item, dist = item.DistanceTo(ProjectionUtils.GetPointProjected(wCurve, item)) })
                    .OrderByDescending(a => a.dist)
                    .Select(a => a.item)
                    .FirstOrDefault();
            }
            catch (Exception)
            {
            }

            return null;
        }
        /// <summary>
        /// Unbound copies of both curves are intersected with
        /// IntersectionUtils.GetIntersectPointsReal. True when, after dropping points near
        /// excludePoints, no intersections or exactly one remain. Null input or failure returns
        /// false.
        /// </summary>
        public static bool OnlyTouchesArc(Arc arc, Curve curve, List<XYZ> excludePoints)
        {
            try
            {
                if (arc != null && curve != null)
                {
                    var curveArc = arc.Clone();
                    if (curveArc.IsBound)
                    {
                        curveArc.MakeUnbound();
                    }

                    var curveCompare = curve.Clone();
                    if (curveCompare.IsBound)
                    {
                        curveCompare.MakeUnbound();
                    }

                    var intersections = IntersectionUtils.GetIntersectPointsReal(curveArc,
                        curveCompare);

                    if (excludePoints != null)
                    {
                        intersections?.RemoveAll(x => excludePoints.Any(p => p.IsTwoPointsEqualByDoubleComparison(x, 0.0001)));
                    }

                    if (intersections.IsNullOrEmptyIList() || intersections.Count == 1)
                    {
                        return true;
                    }


                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Equal approximate lengths within the IsDoublesEqual default tolerance; false when either
        /// curve is null.
        /// </summary>
        public static bool IsLengthOfCurvesEqual(Curve first, Curve second)
        {
            return first != null && second != null &&
                   first.ApproximateLength.IsDoublesEqual(second.ApproximateLength);
        }

        /// <summary>
        /// Every ordered pair of directions, each curve with itself included, must pass
        /// AngleUtils.Is0Angle90 on their minimum angle; an empty list is true and a failure is
        /// false.
        /// </summary>
        public static bool AreCurveDirectionWithAngle0or90(this List<Curve> curves)
        {
            try
            {
                return curves.All(c => curves.All(
                    c1 => AngleUtils.Is0Angle90(AngleUtils.GetMinAngle(c.Direction(), c1.Direction()))));

            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Vector from the arc center, raised to p's height, to p, so any height difference between
        /// center and point does not enter the direction.
        /// </summary>
        public static XYZ GetArcNormalFromCenterInPointOnArc(Arc c, XYZ p)
        {
            try
            {
                var center = c.Center;
                center = new XYZ(center.X, center.Y, p.Z);
                return VectorUtils.GetVector(center, p);
            }
            catch (Exception)
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Start, nine evenly spaced interior points at normalized parameters 0.1 to 0.9 for arcs,
        /// then end; other curves give only their ends, so each arc adds 11 points. A failure stops
        /// the loop and keeps what was gathered.
        /// </summary>
        public static List<XYZ> TessellatePointsOfCurves(IEnumerable<Curve> curves)
        {
            var points = new List<XYZ>();

            try
            {
                foreach (var curve in curves)
                {
                    points.Add(GetEndPoint(curve, 0));
                    if (curve is Arc)
                    {
                        for (var i = 1; i < 10; i++)
                        {
                            points.Add(curve.Evaluate(i / 10d, true));
                        }
                    }
                    points.Add(GetEndPoint(curve, 1));
                }
            }
            catch
            {
            }

            return points;
        }

        /// <summary>
        /// Index of the end nearer the point; a tie gives 0.
        /// </summary>
        public static int CloserEndToPoint(Curve curve, XYZ point)
        {
            return (curve.GetEndPoint(0).DistanceTo(point) <= curve.GetEndPoint(1).DistanceTo(point)) ? 0 : 1;
        }

        /// <summary>
        /// Arcs are rebuilt through their three projected points, and Hermite splines through
        /// projected control points with periodicity kept. Everything else goes through
        /// LineProjectationOnPlane after an as-cast to Line. Failure gives null.
        /// </summary>
        public static Curve CurveProjectionOnPlane(Curve curve, Plane plane)
        {

            try
            {
                if (curve is Arc)
                {
                    //arc
                    var end0 = ProjectionUtils.PointProjectionOnPlane(plane, GetEndPoint(curve, 0));
                    var end1 = ProjectionUtils.PointProjectionOnPlane(plane, GetEndPoint(curve, 1));
                    var end3 = ProjectionUtils.PointProjectionOnPlane(plane, GetMiddlePointOfCurve(curve));
                    return Arc.Create(end0, end1, end3);
                }

                if (curve is HermiteSpline)
                {
                    var hermit = curve as HermiteSpline;
                    var pOnPlain = new List<XYZ>();
                    foreach (var cp in hermit.ControlPoints)
                    {
                        var mp0 = ProjectionUtils.PointProjectionOnPlane(plane, cp);
                        pOnPlain.Add(mp0);
                    }

                    return HermiteSpline.Create(pOnPlain, hermit.IsPeriodic);
                }

                return ProjectionUtils.LineProjectationOnPlane(plane, curve as Line);
            }
            catch
            {
            }

            return null;
        }


        /// <summary>
        /// Creates curve lying on the specified plane (clone of input curve but first or last endpoint moved to desired location). Direction of curve is preserved.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="plane"></param>
        /// <returns></returns>
        public static Curve ExtendCurveToPlane(this Curve c, Plane plane)
        {
            Curve result = null;
            try
            {
                // EndPoint comes from the curve extensions.
                var startP = c.EndPoint(0);
                var endP = c.EndPoint(1);

                var end = 0;
                // The end that lies nearer the plane is the one moved onto it, so a curve crossing
                // the plane is cut or stretched at its nearer side.
                if (endP.DistanceTo(plane, false, 1, -1) <
                    startP.DistanceTo(plane, false, 1, -1))
                {
                    end = 1;
                    startP = endP; //now shoting from last curve end
                }

                XYZ intersection = null;

                if (c is Arc)
                {
                    var c_un = (c.Clone() as Arc);
                    // Intersecting the full circle rather than the bound arc finds the plane even
                    // beyond the arc's ends; the intersection closest to the moving end is taken.
                    c_un.MakeUnbound(); //make arc complete
                    var ints = c_un.ArcPlaneIntersection(plane);
                    if (!ints.IsNullOrEmptyIList())
                    {
                        intersection = ints.OrderBy(p => p.DistanceTo(startP)).FirstOrDefault();
                    }
                }
                else
                {
                    // Non-arcs are first extended 1000 units at each end so a plane past the ends
                    // is still hit; LenthenCurve only extends lines and leaves other types
                    // unchanged.
                    var clone = c.LenthenCurve(1000, 1000);
                    intersection = plane.Intersect(clone, false);
                }

                if (intersection != null)
                {
                    // PushCurveEndToPoint returns null for types other than Line and Arc, so
                    // splines give null.
                    result = PushCurveEndToPoint(c, end, intersection);
                }
            }
            catch
            {
            }
            return result;
        }


        /// <summary>
        /// Line of total length curveLength centered on midPoint: a half-length line forward from
        /// the midpoint, then extended backward by the same half. Example: length 4 gives mid−2·dir
        /// to mid+2·dir.
        /// </summary>
        public static Curve GetCurveFromMidPointByDirection(XYZ midPoint, double curveLength, XYZ curveDirection)
        {
            var p1 = PointUtils.OffsetPoint(midPoint, (curveLength / 2), curveDirection);
            return LenthenCurve(LineUtils.NewLine(midPoint, p1, true), (curveLength / 2), 0);
        }

        /// <summary>
        /// Line of length curveLength starting at startPoint along curveDirection.
        /// </summary>
        public static Curve GetCurveFromPointByDirection(XYZ startPoint, double curveLength, XYZ curveDirection)
        {
            var p1 = PointUtils.OffsetPoint(startPoint, (curveLength), curveDirection);
            return LineUtils.NewLine(startPoint, p1, true);
        }

        /// <summary>
        /// Offsets a loop with CurveLoop.CreateViaOffset; only InternalException is caught, in
        /// which case the input loop comes back, while other exceptions propagate.
        /// </summary>
        public static CurveLoop GetCurveLoopOffset(CurveLoop originLoop, double distance, XYZ normal)
        {
            try
            {
                return CurveLoop.CreateViaOffset(originLoop, distance, normal);
            }
            catch (InternalException)
            {
                //if the curve loop cannot be offset, return the loop that was given.
                return originLoop;
            }
        }

        /// <summary>
        /// Splits curves into groups connected head to tail, orienting them as it goes, and appends
        /// each group to resultGroups, which is returned. Unbound cyclic curves (such as full
        /// circles) form one extra group. Bound curves are cloned, grown into a chain from the
        /// first, and the leftovers are processed recursively until none remain.
        /// </summary>
        public static List<List<Curve>> MakeContinuousCurveGroups(List<Curve> curves, List<List<Curve>> resultGroups)
        {
            if (curves.IsNullOrEmptyList())
            {
                return resultGroups;
            }

            if (curves.Any(c => !c.IsBound && c.IsCyclic))
            {
                // Done once: the recursive calls only pass on bound curves, so this group is not
                // added again.
                resultGroups.Add(curves.Where(c => !c.IsBound && c.IsCyclic).ToList());
            }

            // Working on clones leaves the caller's curves unreversed and unchanged.
            var temp = curves.Where(c => c.IsBound).Select(c => c.Clone()).ToList();

            var resultGroup = new List<Curve> { temp.First() };
            temp.RemoveAt(0);

            var start = true;
            // A pass that adds a curve at either end of the chain restarts the scan, since the
            // chain's end points have changed.
            while (start)
            {
                start = false;
                foreach (var curve in temp)
                {
                    var curveStart = curve.EndPoint(0);
                    var curveEnd = curve.EndPoint(1);
                    var resultGroupFirstEnd = GetEndOfContinuousCurves(resultGroup, 0);
                    var resultGroupLastEnd = GetEndOfContinuousCurves(resultGroup, 1);

                    // Four cases keep the chain head to tail: start at tail appended, end at tail
                    // appended reversed, start at head prepended reversed, end at head prepended
                    // as is. Example: A (0→1), B (2→1): B's end meets A's end, so (1→2) is
                    // appended.
                    if (curveStart.EqualsXYZ(resultGroupLastEnd))
                    {
                        resultGroup.Add(curve);
                        // The break right after each Remove leaves the foreach before the modified
                        // list would make its enumerator throw.
                        temp.Remove(curve);
                        start = true;
                        break;
                    }

                    if (curveEnd.EqualsXYZ(resultGroupLastEnd))
                    {
                        resultGroup.Add(curve.CreateReversed());
                        temp.Remove(curve);
                        start = true;
                        break;
                    }

                    if (curveStart.EqualsXYZ(resultGroupFirstEnd))
                    {
                        resultGroup.Insert(0, curve.CreateReversed());
                        temp.Remove(curve);
                        start = true;
                        break;
                    }

                    if (!curveEnd.EqualsXYZ(resultGroupFirstEnd))
                        continue;
                    {
                        resultGroup.Insert(0, curve);
                        temp.Remove(curve);
                        start = true;
                        break;
                    }
                }
            }

            if (resultGroup.IsNotEmpty())
            {
                resultGroups.Add(resultGroup);
            }


            if (temp.IsEmpty())
            {
                return resultGroups;
            }

            // Curves that did not join this chain start a new group in the recursive call.
            return MakeContinuousCurveGroups(temp, resultGroups);
        }

        /// <summary>
        /// Start of the first curve (endpoint 0) or end of the last (endpoint 1) of an ordered
        /// chain; null for empty input or any other index.
        /// </summary>
        public static XYZ GetEndOfContinuousCurves(List<Curve> continuousCurves, int endpoint)
        {
            if (continuousCurves.IsNullOrEmptyList())
            {
                return null;
            }

            if (endpoint == 0)
            {
                return continuousCurves.First().EndPoint(0);
            }

            if (endpoint == 1)
            {
                return continuousCurves.Last().EndPoint(1);
            }

            return null;
        }

        /// <summary>
        /// Average of each curve's start point: the centroid of the loop's vertices, not of its
        /// area. Example: square (0,0), (2,0), (2,2), (0,2) gives (1,1). An empty loop throws
        /// ArgumentException.
        /// </summary>
        public static XYZ GetCurveLoopCenter(CurveLoop curveLoop)
        {
            if (curveLoop.NumberOfCurves() <= 0)
            {
                throw new System.ArgumentException("CurveLoop must have at least 1 curve.");
            }

            XYZ sum = XYZ.Zero;
            int count = 0;
            foreach (var curve in curveLoop)
            {
                sum += curve.GetEndPoint(0);
                count++;
            }

            return sum / count;
        }
    }
}
