using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Utilities;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// For a wall whose top (or base) is attached to a footprint roof, gives the profile segments the
    /// slope of that roof across the wall (ProfileSegment.RoofSlope), read from the slope-defining
    /// footprint edge that runs along the wall.
    /// </summary>
    public class AttachedToRoofHelper
    {
        private readonly FramingHost _frameHost;
        private readonly CompoundStructureLayerInfo _layer;
        private readonly bool _topSide;

        public AttachedToRoofHelper(FramingHost frameHost, CompoundStructureLayerInfo layer, bool topSide)
        {
            _frameHost = frameHost;
            _layer = layer;
            _topSide = topSide;
        }

        /// <summary>
        /// Exterior walls are handled when reactExterior is set, the other walls when reactInterior is.
        /// </summary>
        public void FillSlopeForAttachedTopWall<T>(Wall wall, LeftProfileSegmentGroup<T> leftGroup, RightProfileSegmentGroup<T> rightGroup,
            bool reactExterior, bool reactInterior) where T : ProfileSegment
        {
            if (wall == null)
                return;
            var isAttached = _topSide ? WallUtilities.IsWallTopAttached(wall) : WallUtilities.IsWallBottomAttached(wall);
            var react = WallUtilities.GetFunction(wall) == WallFunction.Exterior ? reactExterior : reactInterior;
            if (!isAttached || !react)
                return;
            var slope = GetRoofSlopeAcrossWall(wall);
            if (DoubleUtilities.IsDoublesEqual(slope, 0))
                return;
            foreach (var segment in (leftGroup?.Segments ?? Enumerable.Empty<T>()).Concat(rightGroup?.Segments ?? Enumerable.Empty<T>()))
            {
                segment.RoofSlope = slope;
            }
        }

        /// <summary>
        /// The slope angle of the nearest slope-defining footprint edge parallel to the wall whose span
        /// holds the wall's middle; positive when the roof falls towards the frame's normal.
        /// </summary>
        private double GetRoofSlopeAcrossWall(Wall wall)
        {
            var wallCurve = _layer?.CenterCurve ?? (wall.Location as LocationCurve)?.Curve;
            if (wallCurve == null)
                return 0;
            var wallMiddle = Flat(wallCurve.Evaluate(0.5, true));
            var wallDirection = Flat(wallCurve.GetEndPoint(1) - wallCurve.GetEndPoint(0));
            var normal = _frameHost.Fv.Normal;
            double result = 0;
            var nearest = double.MaxValue;
            foreach (var roof in new FilteredElementCollector(wall.Document).OfClass(typeof(FootPrintRoof)).Cast<FootPrintRoof>())
            {
                foreach (ModelCurveArray loop in roof.GetProfiles())
                {
                    var loopCurves = loop.Cast<ModelCurve>().ToList();
                    var loopMiddle = Flat(loopCurves.Select(c => c.GeometryCurve.GetEndPoint(0)).Aggregate(XYZ.Zero, (a, p) => a + p) / Math.Max(1, loopCurves.Count));
                    foreach (var edge in loopCurves.Where(c => roof.get_DefinesSlope(c) && c.GeometryCurve is Line))
                    {
                        var start = Flat(edge.GeometryCurve.GetEndPoint(0));
                        var end = Flat(edge.GeometryCurve.GetEndPoint(1));
                        if ((end - start).IsZeroLength() || !(end - start).Normalize().IsParallel(wallDirection.Normalize()))
                            continue;
                        var along = (end - start).Normalize();
                        var t = (wallMiddle - start).DotProduct(along);
                        if (t < 0 || t > start.DistanceTo(end))
                            continue;
                        var distance = (start + along * t).DistanceTo(wallMiddle);
                        if (distance >= nearest)
                            continue;
                        nearest = distance;
                        var angle = Math.Atan(roof.get_SlopeAngle(edge));
                        // The roof rises from its edge towards the loop's inside.
                        var risesTowardsNormal = (loopMiddle - (start + along * t)).DotProduct(normal) > 0;
                        result = risesTowardsNormal ? -angle : angle;
                    }
                }
            }
            return result;
        }

        private static XYZ Flat(XYZ point) => new XYZ(point.X, point.Y, 0);
    }
}
