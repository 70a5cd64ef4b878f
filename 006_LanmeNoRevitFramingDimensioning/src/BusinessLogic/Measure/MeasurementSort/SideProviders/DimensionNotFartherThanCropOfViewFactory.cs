using System;
using Autodesk.Revit.DB;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders
{
    /// <summary>
    /// Keeps dimension sides inside a view's crop region: GetCropBounds reads the crop region as
    /// planes, and Create wraps a side provider so its sides do not lie beyond them. Without crop
    /// bounds the providers are used as they are.
    /// </summary>
    public static class DimensionNotFartherThanCropOfViewFactory
    {
        public static HeightAndWidthBoundingPlanes GetCropBounds(View view)
        {
            var cropBox = view?.CropBox;
            if (cropBox == null)
            {
                return null;
            }

            var transform = cropBox.Transform ?? Transform.Identity;
            var min = transform.OfPoint(cropBox.Min);
            var max = transform.OfPoint(cropBox.Max);
            return new HeightAndWidthBoundingPlanes(
                new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(view.UpDirection, min), Plane.CreateByNormalAndOrigin(view.UpDirection, max)),
                new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(view.RightDirection, min), Plane.CreateByNormalAndOrigin(view.RightDirection, max)));
        }

        public static Func<IMeasurementSideProvider, bool, IMeasurementSideProvider> Create(HeightAndWidthBoundingPlanes cropBounds)
        {
            if (cropBounds == null)
            {
                return (provider, isVertical) => provider;
            }

            return (provider, isVertical) => new SideNotFartherThanCropProvider(provider, cropBounds, isVertical);
        }
    }
}
