/*
 * Extension methods on Revit edges and edge collections. They hand point and curve conversion to
 * EdgeUtils, compare two edges by their curves in either direction, and run an action over each
 * loop of an EdgeArrayArray.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    using System;
    using System.Collections.Generic;

    public static class EdgeExtensions
    {
        public static IEnumerable<XYZ> GetPoints(this IEnumerable<Edge> edges)
        {
            return EdgeUtils.GetPoints(edges);
        }

        public static List<Curve> AsCurves(this IEnumerable<Edge> edges)
        {
            return EdgeUtils.ConvertToCurveList(edges);
        }

        public static List<Curve> AsCurves(this EdgeArray edges)
        {
            return EdgeUtils.ConvertToCurveList(edges);
        }

        /// <summary>
        /// Returns false when either edge is null or when converting or comparing throws, so no
        /// exception reaches the caller. Reversed edges still count as equal.
        /// </summary>
        public static bool AreEqual(this Edge edge, Edge other)
        {
            try
            {
                if (edge is not null && other is not null)
                {
                    return edge.AsCurve().AreEqualInAnyDirection(other.AsCurve());
                }
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Runs the action on each EdgeArray in enumeration order. Exceptions thrown by the action
        /// are not caught.
        /// </summary>
        public static void ForEachExt(this EdgeArrayArray edges, Action<EdgeArray> action)
        {
            foreach (EdgeArray edgeArray in edges)
            {
                action(edgeArray);
            }
        }
    }
}
