/*
 * Orders edge points (PointAndItem) by how far their point lies along a direction, as
 * XYZ_ByDirectionComparer does for plain points. The document is kept for callers that draw the
 * points while checking them.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Geometry.DataClasses;

namespace LanmeNo.Geometry.Comparers
{
    public class PointAndEdgeDirectionComaparer : IComparer<PointAndItem>
    {
        private readonly XYZ_ByDirectionComparer _comparer;
        private readonly Document _doc;

        public PointAndEdgeDirectionComaparer(XYZ direction, Document doc)
        {
            _comparer = new XYZ_ByDirectionComparer(direction);
            _doc = doc;
        }

        public int Compare(PointAndItem x, PointAndItem y)
        {
            return _comparer.Compare(x.Point, y.Point);
        }
    }
}
