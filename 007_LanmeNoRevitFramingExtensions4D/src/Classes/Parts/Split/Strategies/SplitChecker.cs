/*
 * Which frame members with a split parameter split a part: only those whose line crosses one of
 * the part's bounding planes or ends on it, so a member lying wholly inside the part splits nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplitChecker
    {
        /// <summary>The members crossing or touching the bounds; the same members split in either split priority.</summary>
        public List<LineBeamAndSegmentUID> FirstRoundSplitFilterBeamsWithSplitParameter(List<LineBeamAndSegmentUID> beams, TwoBoundingPlanes bounds,
            PartSplitter.SplitPriorityMode splitPriority)
        {
            if (bounds?.Plane1 == null || bounds.Plane2 == null)
            {
                return beams;
            }

            return beams.Where(x => x?.SegmentLine != null && IsCrossingOrOnBounds(x.SegmentLine, bounds)).ToList();
        }

        private static bool IsCrossingOrOnBounds(Line line, TwoBoundingPlanes bounds)
        {
            var normal = bounds.Plane1.Normal.Normalize();
            double start = normal.DotProduct(line.GetEndPoint(0) - bounds.Plane1.Origin);
            double end = normal.DotProduct(line.GetEndPoint(1) - bounds.Plane1.Origin);
            double plane2 = normal.DotProduct(bounds.Plane2.Origin - bounds.Plane1.Origin);
            double low = Math.Min(start, end);
            double high = Math.Max(start, end);
            bool Reaches(double planePosition) => low.IsLessOrEqual(planePosition) && high.IsMoreOrEqual(planePosition);
            return Reaches(0) || Reaches(plane2);
        }
    }
}
