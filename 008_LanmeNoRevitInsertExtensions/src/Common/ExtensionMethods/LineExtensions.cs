/*
 * Gives a Revit line's midpoint and checks whether a point sits on either end; an end matches when
 * its distance to the point rounds to zero at four decimal places.
 */
using Autodesk.Revit.DB;

using LanmeNo.Geometry;
using LanmeNo.Revit.InsertExtensions.Common.EqualityComparers;
using System.Collections.Generic;

namespace LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class LineExtensions
    {
        private static IEqualityComparer<double> _doubleEqualityComparer;

        static LineExtensions()
        {
            _doubleEqualityComparer = new DoubleEqualityComparer();
        }

        public static XYZ GetCenter(this Line line)
        {
            return LineUtils.GetCenter(line);
        }

        public static bool IsPointOnAnyEnd(this Line line, XYZ point)
        {
            // For example, a distance of 0.00004 rounds to 0 and matches, but a distance of 0.0002
            // does not.
            return _doubleEqualityComparer.Equals(line.GetEndPoint(0).DistanceTo(point), 0)
                || _doubleEqualityComparer.Equals(line.GetEndPoint(1).DistanceTo(point), 0);
        }
    }
}
