/*
 * Turns framing geometry into a local frame of planes and converts model points into coordinates
 * measured from those planes. DefineBoundingPlanesByMainFrame collects all geometry points of the
 * elements and picks extreme points along the frame's direction vectors. It builds left, right,
 * top and bottom planes through those points and pairs them with the external and internal planes.
 * The swap and negate helpers rotate the direction vectors or plane sets in place before or after
 * that step. The RecalculatePointByPlanes variants then give each point signed distances to chosen
 * planes as X, Y and Z.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Wpf.Extensions;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.CncWood.Utils
{
    internal static partial class ModelParsingUtils
    {
        /// <summary>
        /// Any exception is traced and null is returned, so callers must check the result for null.
        /// </summary>
        internal static BoundingPlanes DefineBoundingPlanesByMainFrame(List<Element> elements, Plane pI, Plane pE, FrameVectors frameVectors, bool correctFrontAndBackDirections = true, bool defineBottomPlaneByPointsOnBackPlane = false)
        {
            BoundingPlanes bp = null;
            try
            {
                Plane internalPlane = pI;
                Plane externalPlane = pE;


                // If both layer planes face the same way, the internal plane is rebuilt at the
                // same origin with a reversed normal, so the two face opposite directions.
                if (correctFrontAndBackDirections && internalPlane.Normal.AreEqual(externalPlane.Normal))
                {
                    internalPlane = internalPlane.Normal.Negate().NewPlane(internalPlane.Origin);
                }

                List<XYZ> AllPoints = ElementGeometryBoundaryUtils.GetAllPoints(elements, true);

                // Both extremes come from the same point list, ordered along BottomToTop and its
                // negation.
                XYZ highestPoint = AllPoints.OrderPoints(frameVectors.BottomToTop.Negate()).FirstOrDefault();
                XYZ lowestPoint = AllPoints.OrderPoints(frameVectors.BottomToTop).FirstOrDefault();

                // define bottom plane
                if (defineBottomPlaneByPointsOnBackPlane)
                {
                    // Only points within 0.0001 of the internal plane count here; if none are
                    // found, the overall lowest point from above is kept.
                    List<XYZ> pointsOnBackPlane = AllPoints.FindAll(p => internalPlane.IsOnPlane(p, 0.0001));
                    if (pointsOnBackPlane.IsNotEmpty())
                    {
                        lowestPoint = pointsOnBackPlane.OrderPoints(frameVectors.BottomToTop).FirstOrDefault();
                    }
                }

                // The bottom plane's normal is the negated BottomToTop and the top plane's normal
                // is BottomToTop, so the two normals are opposite.
                Plane BottomPlane = frameVectors.BottomToTop.Negate().NewPlane(lowestPoint);
                Plane TopPlane = frameVectors.BottomToTop.NewPlane(highestPoint);

                XYZ rightestPoint = AllPoints.OrderPoints(frameVectors.LeftToRight).FirstOrDefault();
                // The left plane takes the first point ordered along LeftToRight with the negated
                // LeftToRight as normal; the right plane uses the opposite ordering and normal.
                Plane LeftSidePlane = frameVectors.LeftToRight.Negate().NewPlane(rightestPoint);

                XYZ leftestPoint = AllPoints.OrderPoints(frameVectors.LeftToRight.Negate()).FirstOrDefault();
                Plane RightSidePlane = frameVectors.LeftToRight.NewPlane(leftestPoint);

                bp = new BoundingPlanes(LeftSidePlane, RightSidePlane, TopPlane, BottomPlane,
                    externalPlane, internalPlane);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.TraceError("DefineBoundingPlanesByMainFrame failed: " + ex);
            }

            return bp;
        }

        /// <summary>
        /// Mutates the given vectors in place as a quarter turn: with LeftToRight (1,0,0) and
        /// BottomToTop (0,1,0), LeftToRight becomes (0,1,0) and BottomToTop becomes (-1,0,0).
        /// </summary>
        public static void SwapTopWithSideAndNegate(FrameVectors frameVectors)
        {
            var xyz = frameVectors.LeftToRight;

            frameVectors.LeftToRight = frameVectors.BottomToTop;
            frameVectors.BottomToTop = xyz.Negate();
        }

        /// <summary>
        /// Reverses both directions in place, a half turn within the frame plane.
        /// </summary>
        public static void NegateTopAndSide(FrameVectors frameVectors)
        {
            frameVectors.LeftToRight = frameVectors.LeftToRight.Negate();
            frameVectors.BottomToTop = frameVectors.BottomToTop.Negate();
        }

        /// <summary>
        /// Rotates the four side planes in place: Left takes the old Bottom, Right the old Top,
        /// Bottom the old Right and Top the old Left. The temporaries hold Left and Right before
        /// they are overwritten.
        /// </summary>
        public static void SwapSidesWithTop(BoundingPlanes bp)
        {
            var p1 = bp.Left;
            var p2 = bp.Right;

            bp.Left = bp.Bottom;
            bp.Right = bp.Top;

            bp.Bottom = p2;
            bp.Top = p1;
        }

        /// <summary>
        /// X and Y are distances to the left and bottom planes, made negative when the point is in
        /// front of the plane by its normal (tolerance 0.017). Z is the distance to the layer
        /// plane, made positive when in front, and is 0 when layerPlane is null. Example: a point 2
        /// from the left plane and not in front of it, and 3 in front of the bottom plane, gives X
        /// = 2 and Y = -3.
        /// </summary>
        public static XYZ RecalculatePointByPlanes(this XYZ point, Plane leftSidePlane, Plane bottomPlane, Plane layerPlane, bool checkPointOnPlane = false)
        {
            int signInFrontX = 1;
            int signInFrontY = 1;

            signInFrontX = PlaneUtils.IsPointInFrontOfPlaneByNormal(point, leftSidePlane, checkPointOnPlane, 0.017) ? -1 : 1;
            signInFrontY = PlaneUtils.IsPointInFrontOfPlaneByNormal(point, bottomPlane, checkPointOnPlane, 0.017) ? -1 : 1;

            double X = ProjectionUtils.PointProjectionOnPlane(leftSidePlane, point).DistanceTo(point);
            // A zero distance forces a positive sign, so a point on the plane always gives +0.
            if (X.IsDoublesEqual(0))
            {
                signInFrontX = 1;
            }
            X = signInFrontX * X;

            double Y = ProjectionUtils.PointProjectionOnPlane(bottomPlane, point).DistanceTo(point);
            if (Y.IsDoublesEqual(0))
            {
                signInFrontY = 1;
            }
            Y = signInFrontY * Y;

            double Z = 0;
            if (layerPlane != null)
            {
                int signInFrontZ = PlaneUtils.IsPointInFrontOfPlaneByNormal(point, layerPlane, checkPointOnPlane, 0.017) ? 1 : -1;
                Z = ProjectionUtils.PointProjectionOnPlane(layerPlane, point).DistanceTo(point);
                if (Z.IsDoublesEqual(0))
                {
                    signInFrontZ = 1;
                }
                Z = signInFrontZ * Z;
            }

            return new XYZ(X, Y, Z);
        }

        /// <summary>
        /// The caller supplies the starting signs. Each is kept when the point is in front of its
        /// plane (tolerance 0.001) and flipped otherwise. Example: signInFrontX = -1, point not in
        /// front of the left plane, distance 5, gives sign 1 and X = 5.
        /// </summary>
        public static XYZ RecalculatePointByPlanes(XYZ point, Plane leftSidePlane, Plane bottomPlane, Plane layerPlane,
            int signInFrontX, int signInFrontY, int signInFrontZ, bool checkPointOnPlane = false)
        {
            signInFrontX = PlaneUtils.IsPointInFrontOfPlaneByNormal(point, leftSidePlane, checkPointOnPlane, 0.001) ? signInFrontX : -signInFrontX;
            signInFrontY = PlaneUtils.IsPointInFrontOfPlaneByNormal(point, bottomPlane, checkPointOnPlane, 0.001) ? signInFrontY : -signInFrontY;

            double X = ProjectionUtils.PointProjectionOnPlane(leftSidePlane, point).DistanceTo(point);
            if (X.IsDoublesEqual(0))
            {
                signInFrontX = 1;
            }
            X = signInFrontX * X;

            double Y = ProjectionUtils.PointProjectionOnPlane(bottomPlane, point).DistanceTo(point);
            if (Y.IsDoublesEqual(0))
            {
                signInFrontY = 1;
            }
            Y = signInFrontY * Y;

            double Z = 0;
            if (layerPlane != null)
            {
                signInFrontZ = PlaneUtils.IsPointInFrontOfPlaneByNormal(point, layerPlane, checkPointOnPlane, 0.001) ? signInFrontZ : -signInFrontZ;
                Z = ProjectionUtils.PointProjectionOnPlane(layerPlane, point).DistanceTo(point);
                if (Z.IsDoublesEqual(0))
                {
                    signInFrontZ = 1;
                }
                Z = signInFrontZ * Z;
            }

            return new XYZ(X, Y, Z);
        }

        /// <summary>
        /// Same sign rule as the overload above, but only for two planes; Z is always 0.
        /// </summary>
        public static XYZ RecalculatePointByPlanesXY(XYZ point, Plane xPlane, Plane yPlane,
            int signInFrontX, int signInFrontY, bool checkPointOnPlane = false)
        {
            signInFrontX = PlaneUtils.IsPointInFrontOfPlaneByNormal(point, xPlane, checkPointOnPlane, 0.001) ? signInFrontX : -signInFrontX;
            signInFrontY = PlaneUtils.IsPointInFrontOfPlaneByNormal(point, yPlane, checkPointOnPlane, 0.001) ? signInFrontY : -signInFrontY;

            double X = ProjectionUtils.PointProjectionOnPlane(xPlane, point).DistanceTo(point);
            if (X.IsDoublesEqual(0))
            {
                signInFrontX = 1;
            }
            X = signInFrontX * X;

            double Y = ProjectionUtils.PointProjectionOnPlane(yPlane, point).DistanceTo(point);
            if (Y.IsDoublesEqual(0))
            {
                signInFrontY = 1;
            }
            Y = signInFrontY * Y;

            return new XYZ(X, Y, 0);
        }
    }
}
