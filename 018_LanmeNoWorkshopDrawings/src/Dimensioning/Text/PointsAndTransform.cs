/*
 * Holds the corner points of a text box in model space together with the view frame used to
 * compare boxes. The overlap and distance methods project both point sets into a 2D frame built
 * from FvInModel's LeftToRight and BottomToTop. They then compare the axis-aligned outlines. As a
 * side effect they overwrite Outline on this object and on the other one, always using this
 * object's frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Text
{
    public partial class PointsAndTransform
    {
        public List<XYZ> Points { get; set; }

        public Transform T { get; set; }
        public FrameVectorBase FvInModel { get; set; }

        /// <summary>
        /// Last projected outline, written by IsIntersecting and GetDistance; null until one of
        /// them runs.
        /// </summary>
        public Outline Outline { get; set; }

        public PointsAndTransform(List<XYZ> points, FrameVectorBase fvInModel)
        {
            Points = points;
            FvInModel = fvInModel;
        }

        public Transform GetTransform()
        {
            // The frame comes from the view's left-to-right and bottom-to-top vectors, so
            // projected X runs along the view and Y runs up the view.
            return TransformUtils.GetTransformToXYPlane(FvInModel.LeftToRight, FvInModel.BottomToTop,null);
        }

        public List<XYZ> GetTransformedPoints(Transform t)
        {
            return Points.Select(t.OfPoint).ToList();
        }

        /// <summary>
        /// Uses tolerance 0, so boxes that only touch count as intersecting. The default tolerance
        /// of the other overload requires a slight real overlap.
        /// </summary>
        public bool IsIntersecting(PointsAndTransform other)
        {
            return IsIntersecting(other, out _, 0);
        }

        public bool IsIntersecting(PointsAndTransform other, out double distance, double tolerance = -0.00001)
        {
            Transform trToXYView = GetTransform();
            var points = GetTransformedPoints(trToXYView);
            // The outline is the per-axis minimum and maximum of the projected corners.
            Outline = new Outline(points.GetXYZMinFromMany(), points.GetXYZMaxFromMany());
            points = other.GetTransformedPoints(trToXYView);
            other.Outline = new Outline(points.GetXYZMinFromMany(), points.GetXYZMaxFromMany());

            var result = Outline.Intersects(other.Outline, tolerance);
            // Distance is the smallest gap between a bottom or top edge of one box and a bottom or
            // top edge of the other, along projected Y. For Y ranges 0..1 and 1.2..2, the values
            // are 1.2, 2, 0.2 and 1, so 0.2 is returned.
            distance = new double[] {
                Math.Abs(Outline.MinimumPoint.Y-other.Outline.MinimumPoint.Y),//downright
                Math.Abs(Outline.MinimumPoint.Y-other.Outline.MaximumPoint.Y),//downleft
                Math.Abs(Outline.MaximumPoint.Y-other.Outline.MinimumPoint.Y),//upright
                Math.Abs(Outline.MaximumPoint.Y-other.Outline.MaximumPoint.Y)}.GetMin();//upleft
            return result;
        }

 



        /// <summary>
        /// Gives the same edge-gap value as IsIntersecting without an overlap test, and it also
        /// rewrites both outlines.
        /// </summary>
        public double GetDistance(PointsAndTransform other)
        {
            Transform trToXYView = GetTransform();
            var points = GetTransformedPoints(trToXYView);
            Outline = new Outline(points.ToArray().GetXYZMinFromMany(), points.ToArray().GetXYZMaxFromMany());
            points = other.GetTransformedPoints(trToXYView);
            other.Outline = new Outline(points.ToArray().GetXYZMinFromMany(), points.ToArray().GetXYZMaxFromMany());

            Outline.Intersects(other.Outline, 0);
            var distance = new double[] {
                Math.Abs(Outline.MinimumPoint.Y - other.Outline.MinimumPoint.Y),//downright
                Math.Abs(Outline.MinimumPoint.Y - other.Outline.MaximumPoint.Y),//downleft

                Math.Abs(Outline.MaximumPoint.Y - other.Outline.MinimumPoint.Y),//upright
                Math.Abs(Outline.MaximumPoint.Y - other.Outline.MaximumPoint.Y)}.GetMin();//upleft

            return distance;
        }
    }
}
