/*
 * Orders (point, item) pairs by how far their point lies along a direction, as
 * XYZ_ByDirectionComparer does for plain points.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Comparers
{
    public class PointAndTComparer<T> : IComparer<Tuple<XYZ, T>>
    {
        private readonly XYZ_ByDirectionComparer _comparer;

        public PointAndTComparer(XYZ direction)
        {
            _comparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, T> x, Tuple<XYZ, T> y)
        {
            return _comparer.Compare(x.Item1, y.Item1);
        }
    }
}
