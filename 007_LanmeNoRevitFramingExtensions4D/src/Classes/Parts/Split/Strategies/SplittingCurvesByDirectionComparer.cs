/*
 * Orders splitting curves by how far their start points lie along a direction.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Sorting with this comparer looks only at each curve's start point, so a reversed curve sorts
    /// by its other end.
    /// </summary>
    public class SplittingCurvesByDirectionComparer : IComparer<SplittingCurve>
    {
        private readonly XYZ_ByDirectionComparer _pointComparer;

        public SplittingCurvesByDirectionComparer(XYZ direction)
        {
            _pointComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(SplittingCurve x, SplittingCurve y)
        {
            // Both curves and their SplitCurve must be set. The end points play no part, and ties
            // follow the point comparer's own rule.
            return _pointComparer.Compare(x.SplitCurve.GetEndPoint(0), y.SplitCurve.GetEndPoint(0));
        }
    }
}
