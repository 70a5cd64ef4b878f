/*
 * Finds the two extreme points of a set along a direction, as ranked by PointOrderComparer. One
 * pass seeds min and max from the first two points and swaps them when the comparer ranks the
 * second above the first. Each later point is tested against max first and against min only if it
 * did not replace max. One overload ranks points by their projection onto plane2 and then plane1
 * and returns each extreme with both positions. The other ranks the points as given.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.Common.Utilities
{
    public static class PointUtilities
    {
        /// <summary>
        /// Needs at least two points, since Skip(1).First() throws InvalidOperationException
        /// otherwise; the sequence is enumerated several times, so a lazy one is re-evaluated.
        /// </summary>
        public static Tuple<ProjectionPointPair, ProjectionPointPair> GetFarestPoints(Plane plane1, Plane plane2, XYZ orderDirection, IEnumerable<XYZ> points)
        {
            var compare = new PointOrderComparer(orderDirection);

            var maxPoint = points.First();
            var maxPointProjected = plane1.Project(plane2.Project(maxPoint));

            var minPoint = points.Skip(1).First();
            var minPointProjected = plane1.Project(plane2.Project(minPoint));

            // A null projection on either seed skips the swap. A later point then replaces that
            // seed because of the null checks below.
            if (maxPointProjected != null && minPointProjected != null && compare.Compare(minPointProjected, maxPointProjected) == 1)
            {
                (maxPoint, minPoint) = (minPoint, maxPoint);
                (maxPointProjected, minPointProjected) = (minPointProjected, maxPointProjected);
            }

            foreach (var p in points.Skip(2))
            {
                var p3 = plane1.Project(plane2.Project(p));
                // A result of 1 means p ranks above max; on a tie (0) the earlier point is kept.
                if (maxPointProjected == null || compare.Compare(p3, maxPointProjected) == 1)
                {
                    maxPoint = p;
                    maxPointProjected = p3;
                    continue;
                }
                if (minPointProjected == null || compare.Compare(p3, minPointProjected) == -1)
                {
                    minPoint = p;
                    minPointProjected = p3;
                }
            }

            return new Tuple<ProjectionPointPair, ProjectionPointPair>(
                new ProjectionPointPair { Original = minPoint, Projected = minPointProjected },
                new ProjectionPointPair { Original = maxPoint, Projected = maxPointProjected });
        }

        /// <summary>
        /// Same single pass without projection; needs at least two points and returns (min, max) in
        /// that order.
        /// </summary>
        public static Tuple<XYZ, XYZ> GetFarestPoints(IEnumerable<XYZ> points, XYZ orderDirection)
        {            
            var compare = new PointOrderComparer(orderDirection);

            var maxPoint = points.First();
            var minPoint = points.Skip(1).First();

            // Example: if the comparer ranks the second point above the first, the seeds swap so
            // max holds the second point and min the first.
            if (compare.Compare(minPoint, maxPoint) == 1)
                (maxPoint, minPoint) = (minPoint, maxPoint);

            foreach (var p in points.Skip(2))
            {
                if (compare.Compare(p, maxPoint) == 1)
                {
                    maxPoint = p;
                    continue;
                }
                if (compare.Compare(p, minPoint) == -1)
                {
                    minPoint = p;
                }
            }

            return new Tuple<XYZ, XYZ>(minPoint, maxPoint);
        }

        
    }
}
