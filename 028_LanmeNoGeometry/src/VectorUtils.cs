/*
 * Static helpers for Revit XYZ vectors. They derive unit directions from points and curves, flip a
 * direction so it points up, toward +X or toward +Y, and test left or right side with
 * AngleOnPlaneTo. They also check parallel, perpendicular and equal vectors within tolerances,
 * rotate by an axis-angle matrix, project onto planes, and work out facing and hand orientations
 * for walls, floors, roofs, trusses, assemblies and parts. Most methods wrap their work in
 * try/catch and return null, false or a default when anything throws, so callers must check
 * results. Methods build on each other: GetVector feeds the 2D, projected and slope helpers, and
 * GetWallNormal and the floor helpers feed CalculateFacingOrientation.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CollectionExtensions;
using Microsoft.VisualBasic;
using System;
using System.Linq;

namespace LanmeNo.Geometry
{
    /// <summary>
    /// Stateless holder of static helpers, many written as extension methods on XYZ, Curve, Line
    /// and Wall, so they can be called either way.
    /// </summary>
    public static class VectorUtils
    {

        #region Negate Vector
        /// <summary>
        /// Returns a new vector with every component sign-flipped, e.g. (1,2,0) becomes (-1,-2,0).
        /// </summary>
        public static XYZ NegateVector(XYZ v)
        {
            return v.Negate();
        }
        #endregion

        #region Normalize Vector
        /// <summary>
        /// Scales the vector to unit length while keeping its direction.
        /// </summary>
        public static XYZ Normalize(XYZ v)
        {
            return v.Normalize();
        }
        #endregion

        #region Get Vector
        /// <summary>
        /// Unit direction from p0 toward p1, e.g. (0,0,0) to (3,4,0) gives (0.6,0.8,0); many
        /// methods below reverse a direction by swapping the arguments.
        /// </summary>
        public static XYZ GetVector(this XYZ p0, XYZ p1)
        {
            try
            {
                if (p0 != null && p1 != null)
                {
                    return (p1 - p0).Normalize();
                }

            }
            catch (Exception ex)
            {
            }
            // Reached when either point is null or the subtraction or Normalize threw.
            return null;
        }

        #endregion

        #region Get Vector Of Curve
        /// <summary>
        /// Direction of a Line, Arc or HermiteSpline taken as the chord from end 0 to end 1; any
        /// other curve type gives null.
        /// </summary>
        public static XYZ GetVectorOfCurve(this Curve curve)
        {
            try
            {
                if (curve != null)
                {
                    // line or arc                   
                    if (curve is Line || curve is Arc)
                    {
                        // unbounded line
                        if (!curve.IsBound && curve is Line)
                        {
                            return (curve as Line).Direction;
                        }

                        // For an arc this gives the chord direction, not the tangent, e.g. a
                        // quarter arc from (1,0,0) to (0,1,0) gives about (-0.707,0.707,0).
                        var p0 = CurveUtils.GetEndPoint(curve, 0);
                        var p1 = CurveUtils.GetEndPoint(curve, 1);
                        return (p1 - p0).Normalize();
                    }
                    // HermiteSpline
                    else if (curve is HermiteSpline)
                    {
                        // Splines are treated the same way, so only their two ends matter and the
                        // shape between them is ignored.
                        var p0 = CurveUtils.GetEndPoint(curve, 0);
                        var p1 = CurveUtils.GetEndPoint(curve, 1);
                        return (p1 - p0).Normalize();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        #endregion

        #region Get Vector Of Curve to right or left side unrelatively to main direction
        /// <summary>
        /// Chord direction of a Line or Arc, reversed when needed so it points toward +X, or toward
        /// +Y when both ends share an X; Z is ignored when choosing, and other curve types give
        /// null.
        /// </summary>
        public static XYZ GetVectorOfCurveByXY(this Curve curve)
        {
            try
            {
                // line or arc                   
                if (curve is Line || curve is Arc)
                {
                    // Endpoints are read with CurveUtils, so the direction follows the curve's own
                    // end order before any flip.
                    var p0 = CurveUtils.GetEndPoint(curve, 0);
                    var p1 = CurveUtils.GetEndPoint(curve, 1);
                    // default vector of the curve
                    var vector = (p1 - p0).Normalize();

                    // identical x - means up or down left
                    if (Math.Abs(p0.X - p1.X) < 0.001)
                    {
                        // check  down - left
                        if (p0.Y > p1.Y)
                        {
                            return (p0 - p1).Normalize();
                        }
                        else
                        {
                            return vector;
                        }
                    }
                    // check right
                    else if (p0.X > p1.X)
                    {
                        return (p0 - p1).Normalize();
                    }
                    else
                    {
                        return vector;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        #endregion


        #region Get Vector Of Curve to right or left side unrelatively to main direction
        /// <summary>
        /// Line or Arc chord direction made to point up, toward +X or toward +Y, by passing its
        /// endpoints to the point overload below.
        /// </summary>
        public static XYZ GetVectorOfCurveByToPositiveDirection(this Curve curve)
        {
            try
            {
                // line or arc                   
                if (curve is Line || curve is Arc)
                {
                    var p0 = CurveUtils.GetEndPoint(curve, 0);
                    var p1 = CurveUtils.GetEndPoint(curve, 1);
                    return GetVectorOfCurveByToPositiveDirection(p0, p1);
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Z [ up ]  - on top should be the end  point
        /// X [right] - right should be the end point
        /// Y [npos]  - positive y
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <returns></returns>
        public static XYZ GetVectorOfCurveByToPositiveDirection(XYZ p0, XYZ p1)
        {
            try
            {
                // The rules are checked in order: differing Z makes the result point up; otherwise
                // equal X makes it point toward +Y; otherwise it points toward +X.
                var dir = GetVector(p0, p1);
                // at first check z
                if (!p0.Z.IsDoublesEqual(p1.Z))
                {
                    // [up] - Z
                    if (p0.Z > p1.Z)
                    {
                        // Example: p0 (2,0,5) and p1 (0,0,1) differ in Z and p0 is higher, so the
                        // result is p1 to p0, about (0.447,0,0.894).
                        return GetVector(p1, p0);
                    }
                    return dir;
                }
                // x identical - either up or down
                else if (p0.X.IsDoublesEqual(p1.X))
                {
                    // [npos] - y - goes negative -  up to positive at [0 - null point]
                    if (p0.Y > p1.Y)
                    {
                        return GetVector(p1, p0);
                    }
                    return dir;
                }
                // [right] - x 
                if (dir.X<0)
                {
                    return GetVector(p1, p0);
                }
                return dir;

            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Canonical direction for a vector: anything along ±Z becomes BasisZ, anything along ±X
        /// becomes BasisX, and any other vector is flipped if needed so its Y part is positive.
        /// </summary>
        public static XYZ GetPositiveVectorByXY(this XYZ vector)
        {
            if (vector == null)
            {
                return null;
            }
            // up
            if (IsVectorsEqualAnySide(vector, XYZ.BasisZ))
            {
                return XYZ.BasisZ;
            }
            // right
            else if (IsVectorsEqualAnySide(vector, XYZ.BasisX))
            {
                return XYZ.BasisX;
            }
            // npos-y
            else if (IsVectorPointingToSide(vector, XYZ.BasisY))
            {
                return vector;
            }
            else
            {
                return vector.Negate();
            }
        }
        #endregion

        #region Is On Left
        /// <summary>
        /// Classifies testPoint against the line through fromPoint along lookDirection: UseDefault
        /// when it is within 0.001 of that line, otherwise True or False from an angle measured
        /// around the reversed look direction.
        /// </summary>
        public static TriState isOnTheLeft(Autodesk.Revit.ApplicationServices.Application app, XYZ fromPoint, XYZ lookDirection, XYZ planeNormal, XYZ testPoint)
        {
            XYZ normNormal = planeNormal.Normalize();
            XYZ normDirection = lookDirection.Normalize();

            // Only the direction to the test point matters from here on, so the distance to the
            // point does not change the result.
            XYZ normToTestPoint = (testPoint - fromPoint).Normalize();

            // The on-line check comes first, because a point on the line gives no meaningful side.
            if (LineUtils.NewLine(fromPoint, normDirection, false).Distance(testPoint) < 0.001)
            {
                return TriState.UseDefault;
            }
            // AngleOnPlaneTo measures counterclockwise around -lookDirection, from the direction
            // to the test point to the plane normal, giving a value in [0, 2π); less than π means
            // False.
            if (normToTestPoint.AngleOnPlaneTo(normNormal, normDirection * -1) < Math.PI)
            {
                return TriState.False;
            }
            return TriState.True;
        }

        /// <summary>
        /// True when isOnLeftVector lies within a half turn counterclockwise from cross, measured
        /// around plane; any exception gives false.
        /// </summary>
        public static bool isOnTheLeftByCrossProduct(this XYZ isOnLeftVector, XYZ cross, XYZ plane)
        {
            try
            {
                if (cross.AngleOnPlaneTo(isOnLeftVector, plane).IsLessOrEqual(Math.PI))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Same test as the overload above, with cross computed as v1 × v2; a null cross product
        /// throws on AngleOnPlaneTo and so gives false.
        /// </summary>
        public static bool isOnTheLeftByCrossProduct(this XYZ isOnLeftVector, XYZ v1, XYZ v2, XYZ plane)
        {
            try
            {
                var cross = GetCrossProduct(v1, v2);
                if (cross.AngleOnPlaneTo(isOnLeftVector, plane).IsLessOrEqual(Math.PI))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// The angle here runs from isOnLeftVector to vectorBy, the reverse of the order in the
        /// cross-product overloads, so swapping the arguments changes the answer.
        /// </summary>
        public static bool isOnTheLeftByPlane(XYZ isOnLeftVector, XYZ vectorBy, XYZ plane)
        {
            try
            {
                var angle = isOnLeftVector.AngleOnPlaneTo(vectorBy, plane);
                if (angle.IsLessOrEqual(Math.PI))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region Is Vertical
        /// <summary>
        /// Both straight up and straight down count as vertical, because angles within 0.001 rad of
        /// either 0 or π are accepted.
        /// </summary>
        public static bool IsVertical(this XYZ vector)
        {
            try
            {
                // A null vector throws here and gives false.
                Double angle = XYZ.BasisZ.AngleTo(vector);

                if (Math.Abs(angle) < 0.001 || Math.Abs((Math.PI) - angle) < 0.001)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;

        }
        #endregion

        #region Is Horizontal
        /// <summary>
        /// An absolute test on Z, so a long vector such as (100,0,0.0005) counts as horizontal
        /// while its direction is barely tilted.
        /// </summary>
        public static bool IsHorizontal(this XYZ vector)
        {
            try
            {
                if (Math.Abs(vector.Z) < 0.001)
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;

        }
        #endregion

        #region Is Perpendicular
        public static bool IsVectorsPerpendicular(this XYZ vec1, XYZ vec2)
        {
            try
            {
                // The dot product is not normalized, so its tolerance check depends on the lengths
                // of both vectors.
                var dotProduct = vec1.DotProduct(vec2);
                if (dotProduct.IsDoublesEqual(0.0))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region Family Instance Cross Product
        /// <summary>
        /// Facing × hand of the instance; a null instance throws and gives null.
        /// </summary>
        public static XYZ GetFamilyInstanceCrossProduct(FamilyInstance familyInstance)
        {
            try
            {
                return familyInstance.FacingOrientation.CrossProduct(familyInstance.HandOrientation);
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        #endregion

        #region Rotate Vector

        /// <summary>
        /// Flattens the vector to XY and normalizes it, then turns it counterclockwise about Z by
        /// angle in radians, puts back the original Z and normalizes again.
        /// </summary>
        public static XYZ RotateVectorAroundZ(XYZ vector, double angle)
        {
            // normalize slaveDir vector
            XYZ n1 = new XYZ(vector.X, vector.Y, 0);

            n1 = n1.Normalize();
            // rotate vector
            XYZ n2 = new XYZ(n1.X * Math.Cos(angle) - n1.Y * Math.Sin(angle), n1.Y * Math.Cos(angle) + n1.X * Math.Sin(angle), n1.Y);
            XYZ n3 = new XYZ(n2.X, n2.Y, vector.Z);

            return n3.Normalize();
        }

        /// http://paulbourke.net/geometry/rotate/PointRotate.pdf
        ///  1. About the x-axis
        ///    x'  x
        ///    y'  = Rx(p) y
        ///    z'  z
        ///  2. About the y-axis
        ///    x'     x
        ///    y'  = Ry(p)   y
        ///    z'     z
        ///  3. About the z-axis
        ///    x'     x
        ///    y'  = Rz(p)    y
        ///    z'     z
        /// where
        ///          1    0       0
        /// Rx(p) =  0   cos p  -sin p
        ///          0   sin p   cos p
        ///          cos p  0   sin p
        /// Ry(p) =    0   1       0
        ///         -sin p 0   cos p
        ///          cos p -sin p  0
        /// Rz(p) =  sin p  cos p  0
        ///            0    0     1
        /// <param slave="v"></param>
        /// <param slave="rotateVectorAroundAxis">should be normalized</param>
        /// <param slave="angleRad"></param>
        /// <returns></returns>
        public static XYZ RotateVector(this XYZ v, XYZ rotateVectorAroundAxis, double angleRad)
        {
            // Builds the axis-angle rotation matrix for a unit axis and applies it to v; a null v
            // or axis throws, because there is no try/catch here.
            double rotateVecX, rotateVecY, rotateVecZ;
            double rotationAngleRad = angleRad;
            double[,] m2 = new double[3, 3];
            rotateVecX = rotateVectorAroundAxis.X;
            rotateVecY = rotateVectorAroundAxis.Y;
            rotateVecZ = rotateVectorAroundAxis.Z;
            // Each entry combines cos, sin and (1 − cos) with products of the axis components; for
            // axis (0,0,1) this reduces to the plain Z rotation matrix.
            m2[0, 0] = Math.Cos(rotationAngleRad) + ((rotateVecX * rotateVecX) * (1d - Math.Cos(rotationAngleRad)));
            m2[0, 1] = ((rotateVecX * rotateVecY) * (1d - Math.Cos(rotationAngleRad))) - (rotateVecZ * Math.Sin(rotationAngleRad));
            m2[0, 2] = ((rotateVecX * rotateVecZ) * (1 - Math.Cos(rotationAngleRad))) + (rotateVecY * Math.Sin(rotationAngleRad));
            m2[1, 0] = ((rotateVecY * rotateVecX) * (1d - Math.Cos(rotationAngleRad))) + (rotateVecZ * Math.Sin(rotationAngleRad));
            m2[1, 1] = Math.Cos(rotationAngleRad) + ((rotateVecY * rotateVecY) * (1d - Math.Cos(rotationAngleRad)));
            m2[1, 2] = ((rotateVecY * rotateVecZ) * (1d - Math.Cos(rotationAngleRad))) - (rotateVecX * Math.Sin(rotationAngleRad));
            m2[2, 0] = ((rotateVecX * rotateVecZ) * (1d - Math.Cos(rotationAngleRad))) - (rotateVecY * Math.Sin(rotationAngleRad));
            m2[2, 1] = ((rotateVecY * rotateVecZ) * (1d - Math.Cos(rotationAngleRad))) + (rotateVecX * Math.Sin(rotationAngleRad));
            m2[2, 2] = Math.Cos(rotationAngleRad) + ((rotateVecZ * rotateVecZ) * (1d - Math.Cos(rotationAngleRad)));
            // Matrix times v; e.g. (1,0,0) about (0,0,1) by π/2 gives m2[0,0] = 0 and m2[1,0] = 1,
            // so the result is (0,1,0).
            double rotatedX = (m2[0, 0] * v.X) + (m2[0, 1] * v.Y) + (m2[0, 2] * v.Z);
            double rotatedY = (m2[1, 0] * v.X) + (m2[1, 1] * v.Y) + (m2[1, 2] * v.Z);
            double rotatedZ = (m2[2, 0] * v.X) + (m2[2, 1] * v.Y) + (m2[2, 2] * v.Z);
            return new XYZ(rotatedX, rotatedY, rotatedZ);
        }

        #endregion

        #region Distance By Vector
        /// <summary>
        /// Signed distance between two points: positive when point1 to point2 runs along vector,
        /// negative otherwise, and defaultValue when anything throws.
        /// </summary>
        public static double GetDistanceByVector(this XYZ point1, XYZ point2, XYZ vector, double defaultValue = 0.0)
        {
            try
            {
                var vec = (point2 - point1).Normalize();
                var dist = point1.DistanceTo(point2);
                // Any direction more than 0.1 rad off vector counts as negative, including
                // perpendicular ones; e.g. (0,0,0) to (0,0,-3) with vector (0,0,1) gives -3.
                if (vector.AngleTo(vec) > 0.1)
                {
                    return dist * -1;
                }

                return dist;
            }
            catch (Exception ex)
            {
            }
            return defaultValue;
        }
        #endregion

        #region Vector Direction
        /// <summary>
        /// can be tested via branch facing direction - based on facing orientation
        /// maiVector - slave - should be the facing direction of branch
        /// vector (to be compared) - b
        ///
        /// </summary>
        /// <param name="mainVector"></param>
        /// <param name="sideVector"></param>
        /// <returns></returns>
        public static VectorDirection GetVectorDirection(XYZ mainVector, XYZ sideVector)
        {
            // Angles are measured around +Z, so only the plan view of both vectors matters.
            var planeZ = new XYZ(0, 0, 1);
            var dir = VectorDirection.Undefined;
            // AngleOnPlaneTo gives the counterclockwise angle from mainVector to sideVector in [0,
            // 2π).
            var angle = mainVector.AngleOnPlaneTo(sideVector, planeZ);
            // Vectors that are collinear within 0.001 rad, whether same or opposite, have no side.
            if (Math.Abs(angle) < 0.001 || Math.Abs(angle - Math.PI) < 0.001)
            {
                return VectorDirection.Undefined;
            }

            // Example: main (1,0,0) and side (0,-1,0) give 3π/2, so Right; side (0,1,0) gives π/2,
            // so Left.
            if (angle > Math.PI)
            {
                return VectorDirection.Right;
            }
            else if (angle < Math.PI)
            {
                return VectorDirection.Left;
            }


            return dir;
        }
        #endregion

        #region Is Collinear Vectors
        /// <summary>
        /// can be used for vertical
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsCollinearVectors(this XYZ vector1, XYZ vector2, double tolerance = 0.001)
        {
            try
            {
                // Null inputs fall through to false.
                if (vector1 != null && vector2 != null)
                {

                    Double angle = vector1.AngleTo(vector2);
                    // Opposite vectors count as collinear because angles near π pass, e.g. (0,0,1)
                    // and (0,0,-1).
                    if (Math.Abs(angle) < tolerance || Math.Abs((Math.PI) - angle) < tolerance)
                    {
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
            }
            return false;

        }
        #endregion

        #region Vectors Equal
        /// <summary>
        /// fast - vector3 - 1
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <returns></returns>
        public static bool IsVectorsEqual(this XYZ vector1, XYZ vector2)
        {
            // Compares the vectors as points, so the tolerance is whatever
            // PointUtils.IsTwoPointsEqual applies.
            return PointUtils.IsTwoPointsEqual(vector1, vector2);
        }

        public static bool IsVectorsEqualOrZero(this XYZ vector1, XYZ vector2)
        {
            try
            {
                // True also when vector1 is zero, whatever vector2 is.
                return PointUtils.IsTwoPointsEqual(vector1, vector2) || VectorUtils.IsVectorsEqual(vector1, XYZ.Zero);
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        public static bool IsZero(XYZ p)
        {
            if (p == null)
            {
                return false;
            }
            // Each component must be within 0.0001 of zero; a null input gives false.
            if (p.X.IsDoublesEqual(0, 0.0001) && p.Y.IsDoublesEqual(0, 0.0001) && p.Z.IsDoublesEqual(0, 0.0001))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// slave - vector3 - 1.75
        /// </summary>
        /// <param name="vector">the vector to be  tested - if pointed to the side vector</param>
        /// <param name="side"></param>
        /// <returns></returns>
        public static bool IsVectorPointingToSide(this XYZ vector, XYZ side, double tolerance = 0.0)
        {
            try
            {
                // A strict dot-product test: with tolerance 0 and unit vectors it means an angle
                // under 90°, so perpendicular vectors give false; with longer vectors the
                // tolerance scales with their lengths.
                return side.DotProduct(vector) > tolerance;
            }
            catch (Exception ex)
            {
            }
            return false;
        }
        public static bool IsVectorPointingToSideOrZero(XYZ vector, XYZ side)
        {
            try
            {
                // Adds the zero vector to the accepted cases, since its dot product is 0 and fails
                // the strict test.
                return VectorUtils.IsVectorPointingToSide(vector, side, 0)
                    || VectorUtils.IsVectorsEqual(vector, XYZ.Zero);
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        /// <summary>
        /// slow - vector3 - 3
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <param name="treshold"></param>
        /// <returns></returns>
        public static bool IsVectorsEqual(this XYZ vector1, XYZ vector2, double treshold)
        {
            try
            {
                // A null vector gives false.
                if (vector1 != null && vector2 != null)
                {
                    // Every component must differ by strictly less than treshold, e.g. with 0.01,
                    // (1,0,0) and (0.995,0.005,0) are equal.
                    if (Math.Abs(vector1.X - vector2.X) < treshold &&
                        Math.Abs(vector1.Y - vector2.Y) < treshold &&
                        Math.Abs(vector1.Z - vector2.Z) < treshold)
                    {
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
            }
            return false;

        }
        public static bool IsVectorsEqualAnySide(this XYZ vector1, XYZ vector2)
        {
            try
            {
                // Uses the Revit default tolerance of IsAlmostEqualTo and accepts the reversed
                // vector too; a null vector1 throws and gives false.
                if (vector1.IsAlmostEqualTo(vector2) || vector1.IsAlmostEqualTo(vector2.Negate()))
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
            }
            return false;

        }
        /// <summary>
        /// slow - vector3 - 2+
        /// </summary>
        /// <param name="vector1"></param>
        /// <param name="vector2"></param>
        /// <param name="treshold"></param>
        /// <returns></returns>
        public static bool IsVectorsEqualAnySideByPointCompare(this XYZ vector1, XYZ vector2, double treshold = 0.0001)
        {
            try
            {
                // Same same-or-opposite test, but with the PointUtils component comparison and an
                // explicit treshold.
                if (PointUtils.IsTwoPointsEqualByDoubleComparison(vector1, vector2, treshold)
                    || PointUtils.IsTwoPointsEqualByDoubleComparison(vector1, vector2.Negate(), treshold))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
            }
            return false;

        }
        #endregion

        #region Facing Orientation
        public static XYZ GetFacingOrientation(Element element)
        {
            try
            {
                // A non-FamilyInstance element becomes null through the as cast and throws, so the
                // method returns null.
                return (element as FamilyInstance).FacingOrientation;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        #endregion

        #region Hand Orientation
        public static XYZ GetHandOrientation(Element element)
        {
            try
            {
                // Same pattern as GetFacingOrientation: null for anything that is not a
                // FamilyInstance.
                return (element as FamilyInstance).HandOrientation;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        #endregion

        #region Cross Product
        public static XYZ GetCrossProduct(this XYZ vector0, XYZ vector1)
        {
            try
            {
                // Null when either vector is null; the result is not normalized.
                if (vector0 != null && vector1 != null)
                {
                    return vector0.CrossProduct(vector1);
                }

            }
            catch (Exception ex)
            {
            }
            return null;

        }
        #endregion

        #region Absolute Values
        public static XYZ AbsXYZ(XYZ vector)
        {
            try
            {
                // Component-wise absolute value, e.g. (-1,2,-3) becomes (1,2,3); a null input
                // throws and gives null.
                return new XYZ(Math.Abs(vector.X), Math.Abs(vector.Y), Math.Abs(vector.Z));

            }
            catch (Exception ex)
            {
            }
            return null;

        }
        #endregion

        #region Get 2D Vector
        public static XYZ Get2DVector(this XYZ p0, XYZ p1)
        {
            try
            {
                if (p0 != null && p1 != null)
                {
                    // Drops both points to Z = 0 before taking the direction, e.g. (0,0,0) to
                    // (3,4,10) gives (0.6,0.8,0).
                    return GetVector(PointUtils.GetXYZWithZ(p0, 0), PointUtils.GetXYZWithZ(p1, 0));
                }

            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static XYZ Get2DVector(this XYZ vec)
        {
            try
            {
                if (vec != null)
                {
                    // Zeroes Z and renormalizes, e.g. (3,4,12) becomes (0.6,0.8,0).
                    return PointUtils.GetXYZWithZ(vec, 0).Normalize();
                }

            }
            catch (Exception ex)
            {
            }
            return null;
        }

        public static XYZ Get2DVector(Curve curve)
        {
            try
            {
                if (curve != null)
                {
                    // Plan direction of the curve's chord from end 0 to end 1.
                    return Get2DVector(CurveUtils.GetEndPoint(curve, 0), CurveUtils.GetEndPoint(curve, 1));
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        #endregion

        #region Get Vector Of Cross Section
        /// <summary>
        /// gets x and y vector of the element (as cross section)
        /// </summary>
        /// <param name="element"></param>
        /// <param name="vectorX"></param>
        /// <param name="vectorY"></param>
        public static void GetVectorsOfElementCrossSection(Element element, out XYZ vectorX, out XYZ vectorY)
        {
            // Both outputs start as null, so the early return and any exception leave them null.
            vectorX = vectorY = null;
            try
            {
                var elementVectorZ = LocationUtils.GetVectorOfElementLocationLine(element);

                // A vertical element has no defined cross section here, because its direction
                // crossed with Z would be zero.
                if (VectorUtils.IsVertical(elementVectorZ))
                {
                    return;
                }

                // X - first right vector
                vectorX = elementVectorZ.CrossProduct(XYZ.BasisZ);
                // Y - first  up vector
                vectorY = vectorX.CrossProduct(elementVectorZ);
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region Parallel
        public static bool AreParallel(this XYZ v1, XYZ v2)
        {
            var result = false;
            try
            {
                // Opposite vectors count as parallel; the 0.01 limit applies to the raw cross
                // length, so it depends on vector lengths, and a null input gives false.
                var cross = VectorUtils.GetCrossProduct(v1, v2);
                if (cross.GetLength() < 0.01)
                {
                    result = true;
                }
            }
            catch
            {
            }
            return result;
        }
        #endregion

        #region Project On Plane
        /// <summary>
        /// get vector projected in plane
        /// </summary>
        /// <param name="p0"></param>
        /// <param name="p1"></param>
        /// <param name="tspPlane"></param>
        /// <returns></returns>
        public static XYZ GetVectorOnPlane(XYZ p0, XYZ p1, Plane tspPlane)
        {
            try
            {
                // Both points are projected onto the plane, and the unit direction between the
                // projections is the in-plane direction.
                var projPoint1 = ProjectionUtils.PointProjectionOnPlane(tspPlane, p0);
                var projPoint2 = ProjectionUtils.PointProjectionOnPlane(tspPlane, p1);
                return VectorUtils.GetVector(projPoint1, projPoint2);
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// get vector projected in plane
        /// </summary>
        /// <param name="vec"></param>
        /// <param name="tspPlane"></param>
        /// <returns></returns>
        public static XYZ GetVectorOnPlane(this XYZ vec, Plane tspPlane)
        {
            try
            {
                var zero = XYZ.Zero;
                var projPoint1 = ProjectionUtils.PointProjectionOnPlane(tspPlane, zero);
                // vec is treated as an offset from the origin; the factor 10 only stretches it
                // before normalizing, so the direction is unchanged.
                var projPoint2 = ProjectionUtils.PointProjectionOnPlane(tspPlane, zero + (vec * 10));
                return VectorUtils.GetVector(projPoint1, projPoint2);
            }
            catch
            {
            }
            return null;
        }

        #endregion
        #region Slope Vector
        /// <param name="point"></param>
        /// <param name="faceNormal"></param>
        /// <returns></returns>
        public static XYZ GetSlopeVector(XYZ point, XYZ faceNormal)
        {
            // Works on a plane through the origin with normal faceNormal; projecting point and a
            // copy moved along the horizontal part of the normal gives a unit vector pointing up
            // the slope.
            var faceZero = PlaneUtils.NewPlane(faceNormal, XYZ.Zero);
            // Example: normal (0.707,0,0.707) and point at the origin: the moved copy projects to
            // (3.535,0,-3.535), so the result is (-0.707,0,0.707), rising in Z.
            return VectorUtils.GetVector(
                ProjectionUtils.PointProjectionOnPlane(faceZero, point + (faceNormal.GetXYZWithZ(0) * 10)),
                ProjectionUtils.PointProjectionOnPlane(faceZero, point)
                );
        }

        #endregion

        #region Wall Normal
        /// <summary>
        /// wall normal - with basic flipping and wall kind rule
        /// </summary>
        /// <param name="wall"></param>
        /// <param name="negateArcNormal">since dynamo arc normal is negated default </param>
        /// <returns></returns>
        public static XYZ GetWallNormal(this Wall wall, bool negateArcNormal = false)
        {
            try
            {
                // The wall's location curve decides which rule applies below.
                var wallLocationCurve = wall.GetLocationCurveCurve();

                if (wallLocationCurve is Arc)
                {
                    // For arc walls, chord direction × Z, negated, equals Z × chord; e.g. chord
                    // (1,0,0) gives (0,1,0).
                    var normal = GetVectorOfCurve(wallLocationCurve)
                        .CrossProduct(XYZ.BasisZ)
                        .Negate();
                    // Flipped and negateArcNormal each reverse the result, so when both are true
                    // they cancel.
                    if (wall.Flipped)
                    {
                        normal = normal.Negate();
                    }
                    if (negateArcNormal)
                    {
                        normal = normal.Negate();
                    }
                    return normal;
                }
                else if (wall.WallType.Kind == WallKind.Basic)
                {
                    // Basic walls return the reversed Orientation when not flipped and the plain
                    // Orientation when flipped.
                    var normal = wall.Orientation.Negate();
                    if (wall.Flipped)
                    {
                        normal = normal.Negate();
                    }
                    return normal;
                }

                // Any other wall kind returns Orientation as it is, and Flipped is not used.
                return wall.Orientation;
            }
            catch
            {
            }
            return null;
        }

        #endregion

        #region Calculate Facing Orientation
        /// <summary>
        /// Chooses a facing direction by element type, testing in order: family instance, wall,
        /// floor, roof, truss, assembly, then part; unmatched elements give null.
        /// </summary>
        public static XYZ CalculateFacingOrientation(Element el)
        {
            try
            {
                if (el != null)
                {
                    if (el is FamilyInstance)
                    {
                        return (el as FamilyInstance).FacingOrientation;
                    }
                    if (el is Wall)
                    {
                        return GetWallNormal(el as Wall);
                    }
                    if (el is Floor)
                    {
                        var floor = el as Floor;
                        // The span direction crossed with the top-face normal, e.g. span (1,0,0)
                        // and normal (0,0,1) give (0,-1,0).
                        return GetFloorSpanDirection(floor).CrossProduct(GetFloorNormal(floor));
                    }
                    if (el is RoofBase)
                    {
                        return PartUtilsHelperInGeometry.GetRoofBottomToTopVector(el as RoofBase);
                    }
                    if (el is Truss)
                    {
                        // Horizontal direction square to the truss location line, e.g. a line
                        // along (1,0,0) gives (0,-1,0).
                        return LocationUtils.GetVectorOfElementLocationLine(el)
                            .CrossProduct(XYZ.BasisZ);
                    }
                    if (el is AssemblyInstance assembly)
                    {
                        // The Y axis of the assembly's transform.
                        return assembly.GetTransform()
                            .BasisY;
                    }
                }
                // part of / etc.
                if (el is Part)
                {
                    var hostEl = PartUtilsHelperInGeometry.GetPartsHost(el as Part);
                    if (hostEl != null)
                    {
                        return CalculateFacingOrientation(hostEl);
                    }
                }
            }
            catch
            {
            }
            return null;

        }

        public static XYZ GetFloorSpanDirection(Floor floor)
        {
            try
            {
                // Turns BasisX about Z by the span angle, e.g. π/2 gives (0,1,0); failure returns
                // XYZ.Zero, not null.
                return Transform.CreateRotationAtPoint(XYZ.BasisZ, floor.SpanDirectionAngle, XYZ.Zero)
                    .OfVector(XYZ.BasisX)
                    .Normalize();
            }
            catch
            {
            }
            return XYZ.Zero;
        }

        public static XYZ GetFloorNormal(Floor floor)
        {
            var p0 = XYZ.Zero;
            // Samples the top face at the vertical projection of the origin, so the normal is
            // taken at one point only.
            var pro = floor.GetVerticalProjectionPoint(p0, FloorFace.Top);
            return RoundOffMicroValues(floor.GetNormalAtVerticalProjectionPoint(pro, FloorFace.Top));
        }

        /// <summary>
        /// round off micro values if it is less then 1, as it is normalized vector
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static XYZ RoundOffMicroValues(XYZ p)
        {
            // Components with magnitude below 1e-6 are set to zero before normalizing, e.g.
            // (1e-9,0,1) becomes (0,0,1).
            var np = new XYZ(
                RoundOffMicroDouble(p.X),
                RoundOffMicroDouble(p.Y),
                RoundOffMicroDouble(p.Z)
                );
            return np.Normalize();
        }
        /// <summary>
        /// rounds off micro values to zero
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private static double RoundOffMicroDouble(double x)
        {
            var result = x;
            // An absolute threshold, which suits unit normals whose components lie in [-1, 1].
            if (Math.Abs(x) < 0.000001)
            {
                result = 0;
            }
            else
            {
                result = x;
            }
            return result;
        }
        #endregion

        #region Calculate Hand Orientation
        public static XYZ CalculateHandOrientation(Element el)
        {
            try
            {
                if (el != null)
                {
                    // Only structural-framing family instances give a hand orientation; every
                    // other element gives null.
                    if (el is FamilyInstance && el.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
                    {
                        return (el as FamilyInstance).HandOrientation;
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        #endregion

        #region Get Point Vector
        /// <summary>
        /// gets vector from source curve and trgPoint
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="point"></param>
        /// <param name="normalized"></param>
        /// <returns></returns>
        public static XYZ GetVectorFromPoint(Curve curve, XYZ point, bool normalized = true)
        {
            // Returns the chord pointing away from the curve end nearer to point; e.g. line
            // (0,0,0)-(10,0,0) with point (1,0,0) gives (1,0,0), and point (9,0,0) gives (-1,0,0).
            XYZ vectorPoint = null;
            try
            {
                if (curve != null && point != null)
                {
                    var p0 = CurveUtils.GetEndPoint(curve, 0);
                    var p1 = CurveUtils.GetEndPoint(curve, 1);
                    var dist0 = p0.DistanceTo(point);
                    var dist1 = p1.DistanceTo(point);
                    // When point is equally far from both ends, the result points from end 1 to
                    // end 0.
                    if (dist0 < dist1)
                    {
                        vectorPoint = p1 - p0;
                    }
                    else
                    {
                        vectorPoint = p0 - p1;
                    }
                }
                // With a null curve or point, vectorPoint is still null here: normalizing throws
                // and gives null, and with normalized false null is returned directly.
                if (normalized)
                {
                    vectorPoint = vectorPoint.Normalize();
                }
            }
            catch
            {
            }
            return vectorPoint;
        }

        public static bool IsPointGreatherThenInVector(XYZ x, XYZ y, XYZ vector)
        {
            try
            {
                // Ordering along vector is left to XYZ_ByDirectionComparer; any exception gives
                // false.
                XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(vector);
                return comparer.IsGreater(x, y);
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region Pick Vector
        /// <summary>
        /// picks vector
        /// id the baseVector is the same as pickByVector - return it
        /// if the baseVector pointed in the same direction as pickByVector - return it
        /// else return negated baseVector
        /// otherwise return null
        /// </summary>
        /// <param name="baseVector">vector to be picked</param>
        /// <param name="pickBaseByVector">vector used for checking</param>
        /// <returns></returns>
        public static XYZ PickVector(this XYZ baseVector, XYZ pickBaseByVector)
        {
            try
            {
                // The dot product is symmetric, so the argument order does not matter; a
                // perpendicular pick vector gives 0, which is not positive, so baseVector is
                // negated.
                if (!VectorUtils.IsVectorPointingToSide(pickBaseByVector, baseVector))
                {
                    // Example: base (1,0,0) and pick (-1,1,0) have dot -1, so (-1,0,0) is
                    // returned.
                    return baseVector.Negate();
                }
                return baseVector;
            }
            catch
            {
            }
            return null;
        }
        public static XYZ GetVectorOfCurveFromEndPoint(Curve curve, int endPoint)
        {
            // GetVectorOfCurve points from end 0 to end 1, so an endPoint of 0 keeps it and any
            // other value reverses it.
            var result = GetVectorOfCurve(curve);
            // from 0 to end 1 cause by default the vector is pointing to the end 1
            if (endPoint != 0 && result != null)
            {
                result = result.Negate();
            }
            return result;
        }
        /// <summary>
        /// for room separation lines - 1 case - can be used in others
        /// curve - crossLine
        /// get perpendicular vector - pointing up
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static XYZ GetPerpendicularVectorToCurveUp(this Line line)
        {
            try
            {
                // A copy of the line raised by one unit in Z is made unbounded, and the start
                // point is projected onto it; the vector from start to projection is the part of Z
                // that is square to the line.
                var unboundedCurve = CurveUtils.MakeUnbound(line.CreateTransformed(Transform.CreateTranslation(XYZ.BasisZ * 1)));
                // Uses the point at raw parameter 0 of the line.
                var p = line.Evaluate(0, false);
                var cross = unboundedCurve.GetPointProjected(p);
                if (cross != null)
                {
                    // Example: a line from the origin along (1,0,1)/√2 projects to (-0.5,0,0.5),
                    // giving (-0.707,0,0.707); a horizontal line gives (0,0,1).
                    return VectorUtils.GetVector(p, cross);
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// for room separation lines - second case
        /// curve - crossLine
        /// get perpendicular vector - pointing up
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static XYZ GetPerpendicularVectorToCurveUp(this Line line, XYZ upVector)
        {
            try
            {
                // Same construction with upVector as the shift; its length changes only the shift
                // distance, because the result is normalized.
                var unboundedCurve = CurveUtils.MakeUnbound(line.CreateTransformed(Transform.CreateTranslation(upVector * 1)));
                var p = line.Evaluate(0, false);
                var cross = unboundedCurve.GetPointProjected(p);
                if (cross != null)
                {
                    return VectorUtils.GetVector(p, cross);
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// can be set for vertical drawing comparison for all elements (LMEP)
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="precision">if v1 is parallel to v2 </param>
        /// <returns></returns>
        public static bool IsParallel(this XYZ v1, XYZ v2, double precision = 0.0001)
        {
            if (v1 == null || v2 == null)
            {
                return false;
            }
            // Opposite vectors also count as parallel; the cross length is not normalized, so
            // precision depends on the vector lengths.
            var cross = v1.CrossProduct(v2);
            if (cross.GetLength() < precision)
            {
                return true;
            }
            return false;
        }
        public static bool IsSlopedButNotVertical(this XYZ hostLengthVector)
        {
            // Sloped means more than 0.001 rad from vertical and with |Z| of at least 0.001.
            return VectorUtils.IsVertical(hostLengthVector) == false &&
                VectorUtils.IsHorizontal(hostLengthVector) == false;
        }

        public static XYZ GetPerpendicularVectorToVectorInPlane(XYZ vector, XYZ planeNormal)
        {
            // The result is square to both vector and planeNormal, so it lies in the plane when
            // vector does; it is not normalized.
            return vector.CrossProduct(planeNormal);
        }
        public static bool IsVectorOnZPlane(XYZ vector)
        {
            // Null gives false; the Z check uses the IsZero double extension's tolerance.
            return vector != null && vector.Z.IsZero();
        }

        public static XYZ GetVectorBetweenVectors(XYZ v1, XYZ v2)
        {
            // Bisector of two directions, e.g. (1,0,0) and (0,1,0) give (0.707,0.707,0).
            return ((v1 + v2) / 2).Normalize();
        }

        public static XYZ GetPerpendicularVector(XYZ vector)
        {
            var tan = vector.Normalize();
            var tanX = Math.Abs(tan.X);
            var tanY = Math.Abs(tan.Y);
            var tanZ = Math.Abs(tan.Z);
            XYZ perp;
            // Zeroes the smallest component of the unit input and swaps and negates the other two,
            // so the dot product with the input is zero; ties go to the earlier branch.
            if (tanX <= tanY && tanX <= tanZ)
            {
                perp = new XYZ(0, -tan.Z, tan.Y);
            }
            else if (tanY <= tanX && tanY <= tanZ)
            {
                perp = new XYZ(-tan.Z, 0, tan.X);
            }
            else
            {
                // Example: (0.6,0.8,0) has its smallest part in Z, so the result is (-0.8,0.6,0);
                // the result is not normalized.
                perp = new XYZ(-tan.Y, tan.X, 0);
            }

            return perp;
        }

        /// <summary>
        /// is not horizontal/ vertical -> truss end/start direction
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="horizontalVector"></param>
        /// <returns></returns>
        public static bool IsSloped(this XYZ vector, XYZ horizontalVector)
        {
            // Anything other than horizontalVector or its reverse counts as sloped, including
            // directions square to it.
            return VectorUtils.IsVectorsEqualAnySide(vector, horizontalVector) == false;
        }
        #endregion
    }
}
