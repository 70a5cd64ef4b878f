using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Treats two vectors as equal when they are parallel, pointing the same or the opposite way:
    /// their unit vectors, or one and the other reversed, are equal points. Every vector has the
    /// same hash code, so hashed collections fall back to Equals.
    /// </summary>
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        public ParallelVectorEqualityComparer()
            : this(new PointEqualityComparer())
        {
        }

        public ParallelVectorEqualityComparer(int digits)
            : this(new PointEqualityComparer(digits))
        {
        }

        public ParallelVectorEqualityComparer(IEqualityComparer<XYZ> pointEqualityComparer)
        {
            _pointEqualityComparer = pointEqualityComparer;
        }

        public bool Equals(XYZ x, XYZ y)
        {
            if (x == null || y == null)
            {
                return x == null && y == null;
            }

            var first = x.Normalize();
            var second = y.Normalize();
            return _pointEqualityComparer.Equals(first, second) || _pointEqualityComparer.Equals(first, second.Negate());
        }

        public int GetHashCode(XYZ obj)
        {
            return 0;
        }
    }
}
