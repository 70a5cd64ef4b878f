/*
 * Orders split points (each with its split) by how far the point lies along a direction; points
 * closer along it than the document's short curve tolerance compare as equal.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class TupleXYZComparer : IComparer<Tuple<XYZ, SegmentSplitInfo>>
    {
        private readonly XYZ _direction;
        private readonly double _tolerance;

        public TupleXYZComparer(XYZ direction, Document doc)
        {
            _direction = direction;
            _tolerance = doc.Application.ShortCurveTolerance;
        }

        public int Compare(Tuple<XYZ, SegmentSplitInfo> x, Tuple<XYZ, SegmentSplitInfo> y)
        {
            double dx = x.Item1.DotProduct(_direction);
            double dy = y.Item1.DotProduct(_direction);
            if (Math.Abs(dx - dy) < _tolerance)
            {
                return 0;
            }

            return dx < dy ? -1 : 1;
        }
    }
}
