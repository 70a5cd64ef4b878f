using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace LanmeNo.Geometry.Extensions
{
    public static class PlaneExtensions
    {
        /// <summary>
        /// Provides functionality to order a list of planes based on their origins along a specified direction.
        /// </summary>
        /// <param name="planes">The list of planes to be ordered.</param>
        /// <param name="dir">The direction vector used for ordering the planes.</param>
        /// <returns>
        /// A List<Plane> that represents the planes ordered by their origins along the 'dir' vector.
        /// </returns>
        public static List<Plane> OrderPlanes(this List<Plane> planes,
            XYZ dir)
        {
            return planes
                .OrderBy(x => x.Origin, new XYZ_ByDirectionComparer(dir))
                .ToList();
        }

        /// <summary>
        /// Determines whether two planes are essentially the same.
        /// </summary>
        /// <param name="plane">The first plane to be compared.</param>
        /// <param name="other">The second plane to be compared.</param>
        /// <returns>
        /// A boolean value indicating whether the two planes are the same.
        /// </returns>
        public static bool ArePlanesEqual(this Plane plane,
            Plane other)
        {
            return plane.IsTheSamePlane(other);
        }

        /// <summary>
        /// Finds the closest point to a given plane from a collection of points based on projection distance.
        /// </summary>
        /// <param name="plane">The plane to which we are trying to find the closest point.</param>
        /// <param name="points">The collection of points to be analyzed.</param>
        /// <returns>
        /// The closest point to the plane among the provided collection of points.
        /// </returns>
        public static XYZ ClosestPoint(this Plane plane,
            IEnumerable<XYZ> points)
        {
            var distanceTo = plane.DistanceTo(points.First());

            var pointTo = points.First();

            foreach (var point in points.Skip(1))
            {
                var distance = plane.DistanceTo(point);

                if (distance < distanceTo)
                {
                    distanceTo = distance;
                    pointTo = point;
                }
            }

            return pointTo;
        }

        /// <summary>
        /// Finds the closest face from a collection of faces based on the distance of each face's
        /// evaluated point at UV zero to a given plane.
        /// </summary>
        /// <param name="plane">The plane for which to find the closest face.</param>
        /// <param name="faces">The collection of faces to be analyzed.</param>
        /// <returns> 
        /// The closest face to the specified plane based on the evaluation of distance.
        /// </returns>
        public static Face ClosestParallelFace(this Plane plane,
            IEnumerable<Face> faces)
        {
            var distanceTo = plane.DistanceTo(faces.First().Evaluate(UV.Zero));

            var faceTo = faces.First();

            foreach (var face in faces.Skip(1))
            {
                var distance = plane.DistanceTo(face.Evaluate(UV.Zero));

                if (distance < distanceTo)
                {
                    distanceTo = distance;
                    faceTo = face;
                }
            }

            return faceTo;
        }

        /// <summary>
        /// Calculates the distance from a given XYZ point to the plane.
        /// </summary>
        /// <param name="plane">The plane to which the distance is measured.</param>
        /// <param name="point">The XYZ point from which the distance is calculated.</param>
        /// <returns>
        /// The distance from the point to the plane.
        /// </returns>
        public static double DistanceTo(this Plane plane,
            XYZ point)
        {
            return plane.Project(point)
                .DistanceTo(point);
        }

        public static double DistanceToPlaneWithRegardOfPlaneNormal(this Plane plane,
            XYZ point,
            int signInBack = 1,
            int signIfInFront = -1)
        {
            return PlaneUtils.GetDistanceToPlaneWithRegardOfPlaneNormal(point, 
                plane,
                signInBack,
                signIfInFront);
        }

        /// <summary>
        /// Calculates the distance between two planes.
        /// </summary>
        /// <param name="plane">The first plane from which the distance is calculated.</param>
        /// <param name="other">The second plane to which the distance is measured.</param>
        /// <returns>
        /// The distance between the two planes.
        /// </returns>
        public static double DistanceTo(this Plane plane,
            Plane other)
        {
            return plane.Project(other.Origin)
                .DistanceTo(other.Origin);
        }

        /// <summary>
        /// Projects a line onto a plane using the plane's normal vector.
        /// </summary>
        /// <param name="plane">The plane onto which the line is projected.</param>
        /// <param name="line">The line to be projected onto the plane.</param>
        /// <returns>
        /// A line that represents the projection of the given line onto the plane.
        /// </returns>
        public static Line Project(this Plane plane,
            Line line)
        {
            return ProjectionUtils
                .LineProjectationOnPlane(plane, line);
        }

        /// <summary>
        /// Projects a line onto a plane based on the plane's normal direction and checks if the line and plane
        /// are parallel.
        /// </summary>
        /// <param name="plane">The plane onto which the line will be projected.</param>
        /// <param name="line">The line that will be projected onto the plane.</param>
        /// <param name="checkIfParallel">Indicates whether to check if the line and plane are parallel before projecting.</param>
        /// <returns>
        /// A Line that is projected onto the plane if the line and plane are not parallel, or the original line if they are parallel
        /// and checkIfParallel is true.
        /// </returns>
        public static Line Project(this Plane plane,
            Line line,
            bool checkIfParallel)
        {
            if (checkIfParallel
                && line.Direction.IsParallel(plane.Normal))
            {
                return line;
            }

            return ProjectionUtils
                .LineProjectationOnPlane(plane, line);
        }

        /// <summary>
        /// Projects a given point onto a plane.
        /// </summary>
        /// <param name="plane">The plane onto which the point will be projected.</param>
        /// <param name="point">The point to be projected onto the plane.</param>
        /// <returns>
        /// The projected point on the plane.
        /// </returns>
        public static XYZ Project(this Plane plane,
            XYZ point)
        {
            return ProjectionUtils.PointProjectionOnPlane(plane, point);
        }

        /// <summary>
        /// Projects a collection of points onto a plane.
        /// </summary>
        /// <param name="plane">The plane onto which the points will be projected.</param>
        /// <param name="points">The collection of points to be projected onto the plane.</param>
        /// <returns>
        /// A list of points that are the result of projecting the input points onto the plane.
        /// </returns>
        public static List<XYZ> Project(this Plane plane,
            IEnumerable<XYZ> points)
        {
            return ProjectionUtils
                .PointsProjectionOnPlane(plane, points);
        }

        public static List<Curve> Project(this Plane plane,
            IEnumerable<Curve> curves)
        {
            var result = new List<Curve>();

            foreach (var curve in curves)
            {
                result.Add(plane.Project(curve));
            }

            return result;
        }

        /// <summary>
        /// Determines if a given point lies on the specified plane within a small tolerance.
        /// </summary>
        /// <param name="plane">The plane to check whether the point is on.</param>
        /// <param name="point">The point to check if it lies on the plane.</param>
        /// <returns>
        /// A boolean value indicating whether the point lies on the plane within a small tolerance.
        /// </returns>
        public static bool IsOnPlane(this Plane plane,
            XYZ point,
            double treshold = 0.0001)
        {
            return PlaneUtils.IsPointOnPlane(point, plane, treshold);
        }

        /// <summary>
        /// Checks if a curve is on a given plane.
        /// </summary>
        /// <param name="plane">The plane to check if the curve is on.</param>
        /// <param name="c">The curve to be checked.</param>
        /// <returns>
        /// True if the curve is on the given plane, false otherwise.
        /// </returns>
        public static bool IsOnPlane(this Plane plane,
            Curve c,
            double treshold = 0.0001)
        {
            try
            {
                if (c != null)
                {
                    var points = CurveUtils.GetCurvePoints(c,
                        true,
                        false);

                    if (!points.IsNullOrEmptyIList())
                    {
                        return points
                            .All(x =>
                                plane.DistanceTo(x) < treshold
                                );
                    }
                }
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified face is located on the given plane.
        /// </summary>
        /// <param name="plane">The plane to check if the face is located on.</param>
        /// <param name="f">The face to be checked.</param>
        /// <param name="treshold">The distance treshold used to determine if the face is on the plane.</param>
        /// <returns>
        /// True if the face is located on the specified plane, otherwise False.
        /// </returns>
        public static bool IsOnPlane(this Plane plane,
            Face f,
            double treshold = 0.0001)
        {
            try
            {
                return f.IsFaceOnPlane(plane, false, treshold);
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Calculates the distance to another plane along a specified direction.
        /// </summary>
        /// <param name="plane">The plane from which the distance is calculated.</param>
        /// <param name="planeTo">The plane to which the distance is measured.</param>
        /// <param name="direction">The vector representing the direction along which the distance is calculated.</param>
        /// <returns>
        /// A double representing the distance between the two planes along the specified direction evaluated.
        /// </returns>
        public static double DistanceTo(this Plane plane,
            Plane planeTo,
            XYZ direction)
        {
            var result = 0.0;
            try
            {
                var l = plane.Origin.NewLineUnbound(direction);

                var p1 = IntersectionUtils.CurvePlaneIntersection(l, plane, true);
                var p2 = IntersectionUtils.CurvePlaneIntersection(l, planeTo, true);

                if (p1 != null
                    && p2 != null)
                {
                    result = p1.DistanceTo(p2);
                }
            }
            catch (System.Exception)
            {

            }

            return result;
        }
        
        /// <summary>
        /// Calculates the angle on a given plane between the normal of two planes.
        /// </summary>
        /// <param name="dir">The plane representing the direction from which to calculate the angle.</param>
        /// <param name="to">The plane representing the direction to which to calculate the angle.</param>
        /// <param name="planeNormal">The plane representing the normal to be used for calculation.</param>
        /// <param name="returnMinAngle">Specify whether to return the minimum angle.</param>
        /// <returns>
        /// An angle in radians between two directions projected onto a plane.
        /// </returns>
        public static double GetAngleOnPlane(this Plane dir,
            Plane to,
            Plane planeNormal,
            bool returnMinAngle = false)
        {
            return AngleUtils.GetAngleOnPlane(dir.Normal,
                to.Normal, 
                planeNormal.Normal,
                returnMinAngle,
                false,
                false);
        }

        public static void DrawPlane(this Plane plane,
            Document doc,
            bool regenerateDoc = true)
        {
            doc.DrawVector(plane.Origin,
                    plane.Normal);

            if (regenerateDoc)
            {
                doc.Regenerate();
            }
        }

        /// <summary>
        /// Calculates the intersection line between two planes.
        /// </summary>
        /// <param name="plane">The plane to intersect with.</param>
        /// <param name="planeWith">The plane to intersect with.</param>
        /// <returns>
        /// A Line representing the intersection of the two planes.
        /// </returns>
        public static Line Intersect(this Plane plane,
            Plane planeWith)
        {
            return IntersectionUtils.PlanePlaneIntersection(plane, planeWith);
        }

        /// <summary>
        /// Finds the intersection point between a plane and a curve.
        /// </summary>
        /// <param name="plane">The plane to intersect with.</param>
        /// <param name="c">The curve to intersect with.</param>
        /// <param name="projection">A boolean value indicating whether to project the curve onto the plane before intersecting.</param>
        /// <returns>
        /// An intersection point between the plane and curve.
        /// </returns>
        public static XYZ Intersect(this Plane plane,
            Curve c,
            bool projection = true)
        {
            return IntersectionUtils.CurvePlaneIntersection(c,
                plane, 
                projection);
        }


        /// <summary>
        /// Projects a curve onto a plane.
        /// </summary>
        /// <param name="plane">The plane onto which the curve is projected.</param>
        /// <param name="c">The curve to be projected.</param>
        /// <returns>
        /// A projected curve onto the plane.
        /// </returns>
        public static Curve Project(this Plane plane,
            Curve c)
        {
            return ProjectionUtils
                .CurveProjectionOnPlane(c, plane);
        }

        /// <summary>
        /// Converts the given plane into a planar face with specified width and height.
        /// </summary>
        /// <param name="p">The plane to convert into a planar face.</param>
        /// <param name="w">The width of the planar face (default value: 10000).</param>
        /// <param name="h">The height of the planar face (default value: 10000).</param>
        /// <returns>
        /// A planar face corresponding to the given plane.
        /// </returns>
        public static PlanarFace ConvertToPlanarFace(this Plane p,
            double w = 10000,
            double h = 10000)
        {
            PlanarFace pf = null;

            try
            {
                var p1 = p.Origin 
                    + p.YVec.Negate() * h / 2 
                    + p.XVec.Negate() * w / 2;

                var p2 = p1 + p.YVec * h;

                var p3 = p2 + p.XVec * w;

                var p4 = p3 + p.YVec.Negate() * h;

                var loop = CurveLoop.Create(new List<Curve>() 
                { 
                    p1.NewLine(p2),
                    p2.NewLine(p3),
                    p3.NewLine(p4),
                    p4.NewLine(p1)
                });

                var solid = GeometryCreationUtilities.CreateExtrusionGeometry(
                    new List<CurveLoop>() { loop },
                    p.Normal,
                    1);

                var solidFaces = solid.GetSolidFaces();

                if (solidFaces != null)
                {
                    var planeOrientedFaces = solidFaces
                        .FindAll(x => x is PlanarFace
                            && x.GetNormal().AreEqualInAnyDirection(p.Normal, 0.0001));

                    if (planeOrientedFaces != null)
                    {
                        pf = planeOrientedFaces
                            .Find(f => p.Origin.IsOnFace(f)) as PlanarFace;
                    }
                }
            }
            catch
            {

            }

            return pf;
        }

        /// <summary>
        /// Applies a transformation to a plane.
        /// </summary>
        /// <param name="p">The original plane on which the transformation is applied.</param>
        /// <param name="t">The transformation to be applied.</param>
        /// <returns>
        /// A new plane object that represents the result of applying the given transformation to the original plane.
        /// </returns>
        public static Plane ApplyTransform(this Plane p,
            Transform t)
        {
            try
            {
                var vector = t.OfVector(p.Normal);

                var originPoint = t.OfPoint(p.Origin);

                return originPoint.NewPlane(vector);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Creates a copy of the given plane.
        /// </summary>
        /// <param name="p">The plane to be copied.</param>
        /// <returns>
        /// A new plane that is a copy of the given plane.
        /// </returns>
        public static Plane Copy(this Plane p)
        {
            try
            {
                var origin = new XYZ(p.Origin.X, p.Origin.Y, p.Origin.Z);

                var vector = new XYZ(p.Normal.X, p.Normal.Y, p.Normal.Z);

                return origin.NewPlane(vector);
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Determines whether a given curve is in front of a specified plane.
        /// </summary>
        /// <param name="p">The plane to which the curve is compared.</param>
        /// <param name="c">The curve to be evaluated against the plane.</param>
        /// <param name="treshold">A value representing the tolerance for the distance tolerance.</param>
        /// <param name="checkIfPointIsOnPlane">Specify whether to check if point is also on plane in calculation.</param>
        /// <returns>
        /// A boolean value indicating whether the curve is in front of the plane.
        /// </returns>
        public static bool IsInFront(this Plane p,
            Curve c,
            double treshold = 0.0001,
            bool checkIfPointIsOnPlane = false)
        {
            var result = false;

            try
            {
                result = CurveUtils
                .GetPointsOfCurves(new List<Curve>() { c },
                    false,
                    true,
                    false,
                    true)
                .Any(x => x.IsPointInFrontOfPlane(p, checkIfPointIsOnPlane));
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Determines if a curve is not in front of a specified plane.
        /// </summary>
        /// <param name="p">The plane to check against.</param>
        /// <param name="c">The curve to be checked.</param>
        /// <param name="treshold">The threshold value used for determining if the curve is in front of the plane.</param>
        /// <param name="checkIfPointIsOnPlane">Specify whether to check if point is also on plane in calculation.</param>
        /// <returns>
        /// A boolean value indicating whether the curve is not in front of the plane. If the curve is not in front of
        /// the plane, the method returns true. Otherwise, it returns false.
        /// </returns>
        public static bool IsNotInFront(this Plane p,
            Curve c,
            double treshold = 0.0001,
            bool checkIfPointIsOnPlane = false)
        {
            return !p.IsInFront(c, treshold, checkIfPointIsOnPlane);
        }

        /// <summary>
        /// Flips the given plane by its normal direction.
        /// </summary>
        /// <param name="p">The plane to be flipped.</param>
        /// <returns>The flipped plane.</returns>
        public static Plane Flip(this Plane p,
            double offset = 0)
        {
            return p.Origin.NewPlane(p.Normal.Negate());
        }

        /// <summary>
        /// Offsets a plane by a specified distance along its normal vector.
        /// </summary>
        /// <param name="p">The plane to be offset.</param>
        /// <param name="offset">The distance by which the plane is offset along its normal vector.</param>
        /// <returns>
        /// The offset plane.
        /// </returns>
        public static Plane Offset(this Plane p,
            double offset)
        {
            if (offset.IsDoubleEqual(0))
            {
                return p;
            }

            return (p.Origin + p.Normal * offset)
                .NewPlane(p.Normal);
        }

        public static void Visualize(this Plane plane, Document doc, int scale = 2)
        {
            XYZ center = plane.Origin;
            var right = center - plane.XVec * scale - plane.YVec * scale;
            var left = center + plane.XVec * scale - plane.YVec * scale;
            var up = center + plane.XVec * scale + plane.YVec * scale;
            var down = center - plane.XVec * scale + plane.YVec * scale;

            List<GeometryObject> lines = new List<GeometryObject>()
            {
                Line.CreateBound(right, left),
                Line.CreateBound(left, up),
                Line.CreateBound(up, down),
                Line.CreateBound(down, right),
                Line.CreateBound(center, center + plane.Normal)
            };

            var shape =
              DirectShape.CreateElement(doc, new ElementId(BuiltInCategory.OST_GenericModel));
            shape.SetShape(lines);
        }

        public static XYZ GetMostDistantPoint(this Plane plane, IEnumerable<XYZ> points)
        {
            XYZ farPoint = null;
            try
            {
                var maxDistance = double.MinValue;

                foreach(var p in points)
                {
                    var d = plane.DistanceTo(p);

                    if (d.IsMoreOrEqual(maxDistance))
                    {
                        maxDistance = d;
                        farPoint = p;
                    }
                }
            }
            catch (System.Exception)
            {

                
            }

            return farPoint;
        }

        public static bool IsVectorParallelToPlane(this Plane plane, XYZ vector)
        {
            return PlaneUtils.IsVectorParallelToPlane(plane, vector);
        }

        /// <summary>Whether the point lies on the plane (PlaneUtils.IsPointOnPlane, read from the plane).</summary>
        public static bool IsPointOnPlane(this Plane plane, XYZ point) => PlaneUtils.IsPointOnPlane(point, plane);
    }
}
