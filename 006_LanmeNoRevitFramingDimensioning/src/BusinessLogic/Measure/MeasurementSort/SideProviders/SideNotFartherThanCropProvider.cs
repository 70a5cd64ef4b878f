using Autodesk.Revit.DB;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    /// <summary>
    /// Moves a side that lies beyond the crop region back onto its edge. Vertical dimension lines
    /// are held between the left and right crop planes, horizontal ones between the bottom and top.
    /// </summary>
    public class SideNotFartherThanCropProvider : IMeasurementSideProvider
    {
        private readonly IMeasurementSideProvider _provider;
        private readonly HeightAndWidthBoundingPlanes _cropBounds;
        private readonly bool _isVertical;

        public SideNotFartherThanCropProvider(IMeasurementSideProvider provider, HeightAndWidthBoundingPlanes cropBounds, bool isVertical)
        {
            _provider = provider;
            _cropBounds = cropBounds;
            _isVertical = isVertical;
        }

        public XYZ Provide(Measurement measurement)
        {
            var side = _provider.Provide(measurement);
            if (side == null)
            {
                return null;
            }

            var bounds = _isVertical ? _cropBounds.Width : _cropBounds.Height;
            var (low, high) = GetPositions(bounds, side);
            var normal = bounds.Plane1.Normal.Normalize();
            if (low > 0)
            {
                return side + normal * low;
            }

            return high < 0 ? side + normal * high : side;
        }

        /// <summary>
        /// A center that lies outside the crop region is taken midway between the crop planes
        /// across which it lies; isVertical chooses the bottom and top planes.
        /// </summary>
        public static XYZ RecalculateCenterIfCropBoxActive(XYZ center, HeightAndWidthBoundingPlanes cropBounds, bool isVertical)
        {
            if (center == null || cropBounds == null)
            {
                return center;
            }

            var bounds = isVertical ? cropBounds.Height : cropBounds.Width;
            var (low, high) = GetPositions(bounds, center);
            if (low <= 0 && high >= 0)
            {
                return center;
            }

            return center + bounds.Plane1.Normal.Normalize() * ((low + high) / 2);
        }

        /// <summary>
        /// How far the point must move along the planes' normal to reach the lower and the upper
        /// of the two planes: the point lies between them when the first is not positive and the
        /// second not negative.
        /// </summary>
        private static (double Low, double High) GetPositions(TwoBoundingPlanes bounds, XYZ point)
        {
            var normal = bounds.Plane1.Normal.Normalize();
            var position1 = (bounds.Plane1.Origin - point).DotProduct(normal);
            var position2 = (bounds.Plane2.Origin - point).DotProduct(normal);
            return position1 < position2 ? (position1, position2) : (position2, position1);
        }
    }
}
