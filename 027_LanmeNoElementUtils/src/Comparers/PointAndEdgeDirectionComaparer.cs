/*
 * Orders edge end points by how far along a direction they lie, so that the first and last after
 * sorting are the points most distant from each other in that direction.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry.Comparers;

namespace LanmeNo.ElementUtils.Comparers
{
    public class PointAndEdgeDirectionComaparer : IComparer<PointAndItem>
    {
        private readonly XYZ_ByDirectionComparer _xyzComparer;

        public PointAndEdgeDirectionComaparer(XYZ direction)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(PointAndItem x, PointAndItem y) => _xyzComparer.Compare(x.Point, y.Point);
    }
}
