/*
 * Keeps the splits of two plate rows lying on each other (the top plate and its cover, the bottom
 * plate and its pad) apart: a split of the row being worked out that lies nearer than the shortest
 * piece of timber (AutoSplitSettings.MinimalTimberLength) to a split of the row before is moved
 * back, against the direction the splits run in (along the frame's left-to-right vector from the
 * plate's start, the other way from its end), until it lies that far from it. Moving back keeps the
 * piece before the split within the longest timber. Distances are taken along the left-to-right
 * vector. Written from its caller (AutoPlateSplitter.CalculateAutoSplitsOfPlates).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public class NearSplitBetweenRowsFixer
    {
        private readonly FrameVectors _fv;

        public NearSplitBetweenRowsFixer(FrameVectors fv)
        {
            _fv = fv;
        }

        public void RearrangeSplitsToAdhereToLastSplitMinimalDistanceSetting(List<SegmentSplitInfo> rowSplits,
            List<SegmentSplitInfo> previousSplits, AutoSplitSettings settings)
        {
            if (rowSplits == null || previousSplits == null || settings == null || _fv?.LeftToRight == null)
                return;

            double minimalDistance = settings.MinimalTimberLength;
            if (!minimalDistance.IsMoreThenZero())
                return;

            XYZ runDirection = settings.SplitFromEndPoint == 0 ? _fv.LeftToRight : _fv.LeftToRight.Negate();
            List<double> previousPositions = previousSplits
                .Select(x => GetPosition(x, runDirection))
                .Where(x => x.HasValue)
                .Select(x => x.Value)
                .OrderByDescending(x => x)
                .ToList();

            foreach (SegmentSplitInfo split in rowSplits)
            {
                double? position = GetPosition(split, runDirection);
                if (!position.HasValue)
                    continue;

                // The split is moved back past every split of the row before that lies too near
                // it, the farthest along first, so a move never brings it near one already passed.
                double moved = position.Value;
                foreach (double previous in previousPositions)
                {
                    double distance = System.Math.Abs(moved - previous);
                    if (distance < minimalDistance && !distance.IsDoublesEqual(minimalDistance))
                    {
                        moved = previous - minimalDistance;
                    }
                }

                double moveBack = position.Value - moved;
                if (moveBack.IsMoreThenZero())
                {
                    Plane plane = split.SplitPlane.FramePlane;
                    split.SplitPlane = new FrameDatumPlane(split.SplitPlane.FrameHost,
                        PlaneUtils.NewPlane(plane.Normal, plane.Origin - runDirection * moveBack));
                }
            }
        }

        /// <summary>Where the split lies along the run direction (null for a split without a plane).</summary>
        private static double? GetPosition(SegmentSplitInfo split, XYZ runDirection)
        {
            XYZ origin = split?.SplitPlane?.FramePlane?.Origin;
            return origin?.DotProduct(runDirection);
        }
    }
}
