/*
 * Orders points by how far they lie along a direction: the point with the smaller projection on
 * the direction comes first. Projections within 0.0001 of each other compare as equal, so points
 * side by side across the direction keep no order between them.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using LanmeNo.Utilities;

namespace LanmeNo.Geometry.Comparers
{
    public class XYZ_ByDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;

        public XYZ_ByDirectionComparer(XYZ direction)
        {
            _direction = direction;
        }

        public int Compare(XYZ x, XYZ y)
        {
            double dx = x.DotProduct(_direction);
            double dy = y.DotProduct(_direction);
            if (DoubleUtilities.IsDoublesEqual(dx, dy))
                return 0;
            return dx < dy ? -1 : 1;
        }

        /// <summary>x lies further along the direction than y, by more than the tolerance.</summary>
        public bool IsGreater(XYZ x, XYZ y) => Compare(x, y) > 0;
    }
}
