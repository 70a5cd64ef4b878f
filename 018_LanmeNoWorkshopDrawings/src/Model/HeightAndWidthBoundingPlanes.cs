/*
 * A region of a view given by the planes bounding its height (bottom and top) and its width
 * (left and right). Crop pulls planes that lie outside the region back onto its edges.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.Model
{
    public class HeightAndWidthBoundingPlanes
    {
        public HeightAndWidthBoundingPlanes(TwoBoundingPlanes height, TwoBoundingPlanes width)
        {
            Height = height;
            Width = width;
        }

        public TwoBoundingPlanes Height { get; set; }

        public TwoBoundingPlanes Width { get; set; }

        public void Crop(FourBoundingPlanes planes)
        {
            if (planes == null)
            {
                return;
            }

            planes.Top = Crop(planes.Top, Height);
            planes.Bottom = Crop(planes.Bottom, Height);
            planes.Left = Crop(planes.Left, Width);
            planes.Right = Crop(planes.Right, Width);
        }

        private static Plane Crop(Plane plane, TwoBoundingPlanes bounds)
        {
            if (plane == null || bounds == null)
            {
                return plane;
            }

            var normal = bounds.Plane1.Normal.Normalize();
            var position1 = (bounds.Plane1.Origin - plane.Origin).DotProduct(normal);
            var position2 = (bounds.Plane2.Origin - plane.Origin).DotProduct(normal);
            var low = System.Math.Min(position1, position2);
            var high = System.Math.Max(position1, position2);
            if (low > 0)
            {
                return Plane.CreateByNormalAndOrigin(plane.Normal, plane.Origin + normal * low);
            }

            return high < 0 ? Plane.CreateByNormalAndOrigin(plane.Normal, plane.Origin + normal * high) : plane;
        }
    }
}
