/*
 * Flattens a planar outline into the XY plane and tests whether a point falls inside it. A
 * constructor gathers the end points of each curve or edge, plus the middle point of arcs. When
 * two in-plane direction vectors are given, it rotates those points with the transform from
 * GetTransformToXYPlane. IsPointInPolygon applies the same stored transform to the query point, so
 * both sides are compared in one frame, then tests on X and Y only.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.Geometry
{
    public class GeometryPolygon
    {
        private Document _doc;
        /// <summary>
        /// Points in the order gathered: each curve's start, then its middle point for an arc,
        /// then its end.
        /// </summary>
        private List<XYZ> PointsInModel = new List<XYZ>();
        private List<XYZ> PointsInXYPlane = new List<XYZ>();
        /// <summary>
        /// Stays Identity when no vectors are given, so query points are then used unrotated.
        /// </summary>
        private Transform transformToXYPlane = Transform.Identity;

        public GeometryPolygon(List<Curve> polygonCurves, XYZ xVector, XYZ yVector)
        {
            if (polygonCurves != null)
            {
                foreach (var curve in polygonCurves)
                {
                    // Adjacent curves share end points, so this list holds each shared corner
                    // twice; the Edge constructor below skips such duplicates.
                    PointsInModel.Add(CurveUtils.GetEndPoint(curve, 0));
                    if (curve is Arc)
                    {
                        // Adding an arc's middle point gives its bulge at least one vertex besides
                        // the chord ends.
                        PointsInModel.Add(CurveUtils.GetMiddlePointOfCurve(curve));
                    }
                    PointsInModel.Add(CurveUtils.GetEndPoint(curve, 1));
                }

                if (xVector != null && yVector != null)
                {
                    transformToXYPlane = GetTransformToXYPlane(xVector, yVector);
                    PointsInModel.ForEach(pointInModel => PointsInXYPlane.Add(transformToXYPlane.OfPoint(pointInModel)));
                }
                else
                {
                    // Both fields then refer to the same list object.
                    PointsInXYPlane = PointsInModel; //Without rotate
                }
            }
        }
        /// <summary>
        /// Works like the curve constructor, but skips any point within IsAlmostEqualTo tolerance
        /// of one already kept.
        /// </summary>
        public GeometryPolygon(List<Edge> polygonCurves, XYZ xVector, XYZ yVector, Document doc)
        {
            _doc = doc;
            if (polygonCurves != null)
            {
                foreach (var edge in polygonCurves)
                {
                    var p0 = CurveUtils.GetEndPoint(edge.AsCurve(), 0);
                    if (!PointsInModel.Any(x => x.IsAlmostEqualTo(p0)))
                    {
                        PointsInModel.Add(p0);
                    }
                    if (edge.AsCurve() is Arc)
                    {
                        var midP = CurveUtils.GetMiddlePointOfCurve(edge.AsCurve());
                        if (!PointsInModel.Any(x => x.IsAlmostEqualTo(midP)))
                        {
                            PointsInModel.Add(midP);
                        }
                    }
                    var p1 = CurveUtils.GetEndPoint(edge.AsCurve(), 1);
                    if (!PointsInModel.Any(x => x.IsAlmostEqualTo(p1)))
                    {
                        PointsInModel.Add(p1);
                    }
                }

                if (xVector != null && yVector != null)
                {
                    transformToXYPlane = GetTransformToXYPlane(xVector, yVector);
                    PointsInModel.ForEach(pointInModel => PointsInXYPlane.Add(transformToXYPlane.OfPoint(pointInModel)));
                }
                else
                {
                    PointsInXYPlane = PointsInModel; //Without rotate
                }
            }
        }

        /// <summary>
        /// This function create transform by two input XYZ.
        /// The Transform will rotate xVector to global XorPlane and yVector to level YorPlane
        /// </summary>
        public Transform GetTransformToXYPlane(XYZ xVector, XYZ yVector)
        {
            var globalXorPlane = XYZ.BasisX;
            var globalYorPlane = XYZ.BasisY;
            //Rotate to X OR Plane
            var axis = globalXorPlane.CrossProduct(xVector).Normalize();
            // When the normalized cross product compares equal to zero, xVector lies along the X
            // axis and gives no rotation axis, so BasisZ is used instead.
            if (VectorUtils.IsVectorsEqual(axis, XYZ.Zero))
            {
                axis = XYZ.BasisZ;
            }
            var angle = xVector.AngleOnPlaneTo(globalXorPlane, axis);
            Transform transform_line = Transform.CreateRotationAtPoint(axis, angle, XYZ.Zero);
            xVector = transform_line.OfVector(xVector); //For calculate next rotate
            yVector = transform_line.OfVector(yVector); //For calculate next rotate

            //Rotate to Y OR Plane
            axis = globalYorPlane.CrossProduct(yVector).Normalize();
            if (VectorUtils.IsVectorsEqual(axis, XYZ.Zero))
            {
                axis = XYZ.BasisX;
            }
            // If yVector is perpendicular to xVector, the rotated yVector lies in the YZ plane.
            // This axis then lies along X, so the second rotation leaves the aligned xVector on X.
            // The inputs are expected to be perpendicular.
            angle = yVector.AngleOnPlaneTo(globalYorPlane, axis);
            Transform secoundTransform = Transform.CreateRotationAtPoint(axis, angle, XYZ.Zero);
            // Revit applies the right-hand transform first, so transform_line runs before
            // secoundTransform.
            return secoundTransform * transform_line;
        }

        /// <summary>
        /// Returns false for a null point.
        /// </summary>
        public bool IsPointInPolygon(XYZ point)
        {
            if (point != null)
            {
                point = transformToXYPlane.OfPoint(point);
                return IsPointInXYPlanePolygon(point);
            }
            return false;
        }

        /// <summary>
        /// This function work only with edgium point in model
        /// </summary>
        private bool IsPointInXYPlanePolygon(XYZ testPoint)
        {
            bool result = false;
            // j trails i by one and starts at the last point, so each pass looks at the segment
            // from point j to point i, wrapping at the start. With no points the loop does not run
            // and the result is false.
            int j = PointsInXYPlane.Count() - 1;
            for (int i = 0; i < PointsInXYPlane.Count(); i++)
            {
                // The segment qualifies when testPoint.Y lies above its lower end and at or below
                // its upper end, within DoubleUtilities tolerance, so a corner at that height is
                // counted once.
                if ((PointsInXYPlane[i].Y < testPoint.Y && !DoubleUtilities.IsDoublesEqual(PointsInXYPlane[i].Y, testPoint.Y)) && (PointsInXYPlane[j].Y >= testPoint.Y || DoubleUtilities.IsDoublesEqual(PointsInXYPlane[j].Y, testPoint.Y)) ||
                    (PointsInXYPlane[j].Y < testPoint.Y && !DoubleUtilities.IsDoublesEqual(PointsInXYPlane[j].Y, testPoint.Y)) && (PointsInXYPlane[i].Y >= testPoint.Y || DoubleUtilities.IsDoublesEqual(PointsInXYPlane[i].Y, testPoint.Y)))
                {
                    // Finds the X where the segment crosses the horizontal line through testPoint,
                    // by linear interpolation. For example, from (0,0) to (4,4) at Y=1 gives
                    // 0+1/4*4 = 1, so a test X of 2 lies right of the crossing.
                    if (PointsInXYPlane[i].X + (testPoint.Y - PointsInXYPlane[i].Y) / (PointsInXYPlane[j].Y - PointsInXYPlane[i].Y) * (PointsInXYPlane[j].X - PointsInXYPlane[i].X) < testPoint.X)
                    {
                        result = !result;
                    }
                }
                j = i;
            }
            return result;
        }
    }
}
