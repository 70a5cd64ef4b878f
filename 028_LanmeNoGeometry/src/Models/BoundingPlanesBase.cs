/*
 * Holds six planes that bound a box-shaped region and derives corner points and a solid from them.
 * Each corner method intersects pairs of planes into edge lines, then cuts those lines with a
 * given plane. It returns the four points in bottom-left, top-left, top-right, bottom-right order,
 * or null if any intersection fails. GetSolid takes the face cut by the Left plane as a profile
 * and extrudes it along Right's normal by the Left-to-Right distance, optionally transformed. The
 * planes each method reads are passed on without any null check.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Models
{
    public class BoundingPlanesBase
    {
        public Plane Left { get; set; }
        public Plane Right { get; set; }
        public Plane Top { get; set; }
        public Plane Bottom { get; set; }
        public Plane Front { get; set; }
        public Plane Back { get; set; }

        public BoundingPlanesBase() { }

        public BoundingPlanesBase(Plane left, Plane right, Plane top, Plane bottom, Plane front, Plane back)
        {
            this.Left = left;
            this.Right = right;
            this.Top = top;
            this.Bottom = bottom;
            this.Front = front;
            this.Back = back;
        }

        /// <summary>
        /// Returns null rather than a partial list when any of the four plane pairs or edge cuts
        /// yields null. Callers should check for null before indexing all four points.
        /// </summary>
        public List<Autodesk.Revit.DB.XYZ> GetCornerPointsOfPlanesIntersectingPlane(Plane mainPlane)
        {
            var leftBottom = IntersectionUtils.PlanePlaneIntersection(Left, Bottom);
            var rightBottom = IntersectionUtils.PlanePlaneIntersection(Right, Bottom);
            var leftTop = IntersectionUtils.PlanePlaneIntersection(Left, Top);
            var rightTop = IntersectionUtils.PlanePlaneIntersection(Right, Top);
            if (leftBottom != null && rightBottom != null && leftTop != null && rightTop != null)
            {
                var bl = IntersectionUtils.CurvePlaneIntersection(leftBottom, mainPlane, true);
                var br = IntersectionUtils.CurvePlaneIntersection(rightBottom, mainPlane, true);
                var tl = IntersectionUtils.CurvePlaneIntersection(leftTop, mainPlane, true);
                var tr = IntersectionUtils.CurvePlaneIntersection(rightTop, mainPlane, true);
                if (bl != null && br != null && tl != null && tr != null)
                {
                    // Consecutive points in this order share an edge, so the list closes into a
                    // loop when the last point joins the first.
                    return new() { bl, tl, tr, br };
                }
            }
            return null;
        }

        /// <summary>
        /// Same steps as the method above, with Back and Front taking the places of Left and Right.
        /// The variable names are kept, so "left" here means Back and "right" means Front.
        /// </summary>
        public List<Autodesk.Revit.DB.XYZ> GetCornerPointsOfSidePlanesIntersectingPlane(Plane mainPlane)
        {
            var leftBottom = IntersectionUtils.PlanePlaneIntersection(Back, Bottom);
            var rightBottom = IntersectionUtils.PlanePlaneIntersection(Front, Bottom);
            var leftTop = IntersectionUtils.PlanePlaneIntersection(Back, Top);
            var rightTop = IntersectionUtils.PlanePlaneIntersection(Front, Top);
            if (leftBottom != null && rightBottom != null && leftTop != null && rightTop != null)
            {
                var bl = IntersectionUtils.CurvePlaneIntersection(leftBottom, mainPlane, true);
                var br = IntersectionUtils.CurvePlaneIntersection(rightBottom, mainPlane, true);
                var tl = IntersectionUtils.CurvePlaneIntersection(leftTop, mainPlane, true);
                var tr = IntersectionUtils.CurvePlaneIntersection(rightTop, mainPlane, true);
                if (bl != null && br != null && tl != null && tr != null)
                {
                    return new() { bl, tl, tr, br };
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when the corners cannot be found or when any step throws, because every
        /// exception is caught and ignored.
        /// </summary>
        public Solid GetSolid(Transform t = null)
        {
            Solid solid = null;
            try
            {
                if (t == null)
                {
                    t = Transform.Identity;
                }
                // Cutting the back, front, top and bottom edges with Left gives the box's face
                // lying in the Left plane, which becomes the extrusion profile.
                List<XYZ> corners = this.GetCornerPointsOfSidePlanesIntersectingPlane(Left);
                if (corners != null)
                {
                    XYZ normal = Right.Normal;
                    // Corners and direction are transformed together so the profile and extrusion
                    // stay aligned. The length still comes from the untransformed planes, so it
                    // matches only when t keeps distances.
                    if (!t.IsIdentity)
                    {
                        corners = corners.GetTransformed(t);
                        normal = t.OfVector(normal);
                    }
                    // Each line joins one corner to the next and the last closes back to the
                    // first, giving the head-to-tail order that CurveLoop.Create needs.
                    CurveLoop loop = CurveLoop.Create(new List<Curve>() { corners[0].NewLine(corners[1], true), corners[1].NewLine(corners[2], true), corners[2].NewLine(corners[3], true), corners[3].NewLine(corners[0], true) });
                    // The sign of Right's normal decides which side of the Left plane the solid
                    // grows toward.
                    solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, normal, this.Left.DistanceTo(this.Right));
                }
            }
            catch (Exception)
            {
            }

            return solid;
        }
    }
}
