/*
 * Decides whether to split a Revit section view's crop region into two parts, and at what
 * percentages. The constructor picks one of two settings objects and records in _cropWidth whether
 * width or height is the dimension that counts. Crop then resets the crop shape, measures it along
 * that dimension and, if it is larger than MaxElementSize, splits it at percentages from
 * LeftRightPartPercentage. Sizes come from crop-shape points measured along the view's right or up
 * direction, optionally divided by the view scale to give paper size.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    public class ViewCropManager
    {
        /// <summary>
        /// Planes bounding the main element; only the MeasureSize overload without a crop manager
        /// reads them.
        /// </summary>
        private readonly ElementBoundingPlanes _mainElementBouningPlanes;

        private readonly ViewSection _view;

        private readonly ViewCropSettings _viewCropSettingsSplitVertically;
        private readonly ViewCropSettings _viewCropSettingsSplitHorizontally;
        /// <summary>
        /// Null when neither settings object enables splitting, in which case Crop only removes an
        /// existing split.
        /// </summary>
        private readonly ViewCropSettings _pickedViewCropSettings;

        /// <summary>
        /// True means width along the view's right direction is measured; false means height along
        /// the up direction. Only PickEffectiveSettings sets it.
        /// </summary>
        private bool _cropWidth = false;

        public ViewCropManager(ViewSection view, ViewCropSettings cropSettingsSplitVertically, ViewCropSettings cropSettingsSplitHorizontally, ElementBoundingPlanes mainElementBouningPlanes)
        {
            _mainElementBouningPlanes = mainElementBouningPlanes;
            _viewCropSettingsSplitVertically = cropSettingsSplitVertically;
            _viewCropSettingsSplitHorizontally = cropSettingsSplitHorizontally;
            _view = view;
            // Must run after _view is assigned, because when both settings enable splitting it
            // measures the view's current crop shape.
            _pickedViewCropSettings = PickEffectiveSettings();
        }

        public void Crop()
        {
            // Получаем менеджер обрезки для заданного вида
            var cropRegionManager = _view.GetCropRegionShapeManager();

            // Проверяем, включено ли разделение области обрезки
            if (_pickedViewCropSettings != null && _pickedViewCropSettings.SplitCropRegion)
            {
                // Clearing the split and any custom shape first means the size is measured on a
                // plain rectangular crop, not on an earlier split.
                cropRegionManager.RemoveSplit();
                cropRegionManager.RemoveCropRegionShape();
               
                // Проверяем, превышает ли текущий размер области максимально допустимый
                 if (MeasureSize
                         (cropRegionManager, _pickedViewCropSettings.DimensionsAreInPaperspace, _cropWidth) >
                    _pickedViewCropSettings.MaxElementSize)
                {
                    // Reached only when the measured size exceeds MaxElementSize, in paper units
                    // if DimensionsAreInPaperspace is set; a failed measurement returns 0 and
                    // skips splitting.
                    _view.CropBoxActive = true;
                    _view.CropBoxVisible = true;

                    // Проверяем, можно ли разделить область обрезки
                    if (cropRegionManager.CanBeSplit)
                    {
                        // Рассчитываем проценты для разделения
                        LeftRightPartPercentage(cropRegionManager, out var leftPartPercentage,
                            out var rightPartPercentage);

                        // Разделяем область обрезки в соответствии с указанным процентом
                        if (_cropWidth)
                        {
                            // When _cropWidth is true, SplitRegionHorizontally is used, otherwise
                            // SplitRegionVertically; both split region 0 with the same two
                            // percentages.
                            cropRegionManager.SplitRegionHorizontally(0, leftPartPercentage, rightPartPercentage);
                        }
                        else
                        {
                            cropRegionManager.SplitRegionVertically(0, leftPartPercentage, rightPartPercentage);
                        }
                    }

                    _view.CropBoxActive = true;
                    _view.CropBoxVisible = true;
                }
                
               
            }
            else
            {
                // Отключаем разделение обрезки, если оно уже включено
                cropRegionManager.RemoveSplit();
            }
        }

        /// <summary>
        /// Returns the only settings object that enables splitting. If both enable it, the crop
        /// height and width are compared in model units: a larger height picks the horizontal
        /// settings, while a tie or a larger width picks the vertical settings and sets _cropWidth.
        /// </summary>
        private ViewCropSettings PickEffectiveSettings()
        {
            if (!_viewCropSettingsSplitVertically.SplitCropRegion &&
                !_viewCropSettingsSplitHorizontally.SplitCropRegion)
            {
                return null;
            }

            if (!_viewCropSettingsSplitVertically.SplitCropRegion && _viewCropSettingsSplitHorizontally.SplitCropRegion)
            {
                return _viewCropSettingsSplitHorizontally;
            }
                

            if (_viewCropSettingsSplitVertically.SplitCropRegion && !_viewCropSettingsSplitHorizontally.SplitCropRegion)
            {
                _cropWidth = true;
                return _viewCropSettingsSplitVertically;
            }
                

            if (MeasureSize(_view.GetCropRegionShapeManager(), false, false) >
                MeasureSize(_view.GetCropRegionShapeManager(), false, true))
            {
                return _viewCropSettingsSplitHorizontally;
            }
            else
            {
                _cropWidth = true;

                return _viewCropSettingsSplitVertically;
            }
                
        }

        /// <summary>
        /// Keeps 0.25 and 0.75 unless the size exceeds SplitSize; otherwise each outer part gets
        /// half of (MaxElementSize - SplitSize) relative to the size. For example, with
        /// MaxElementSize 300, SplitSize 200 and size 1000, the part is 50 / 1000 = 0.05, giving
        /// 0.05 and 0.95.
        /// </summary>
        void LeftRightPartPercentage(ViewCropRegionShapeManager cropRegionManager, out double leftPartPercentage, out double rightPartPercentage)
        {
            leftPartPercentage = 0.25;
            rightPartPercentage = 0.75;
        
            // Measured in model units, then converted below only when DimensionsAreInPaperspace is
            // set, so that it is compared with SplitSize in the same units.
            var size = MeasureSize(cropRegionManager, false, _cropWidth);

            var sizeInPaperspace = size;

            if (_pickedViewCropSettings.DimensionsAreInPaperspace)
            {
                sizeInPaperspace = size / _view.Scale;
            }

            if (sizeInPaperspace <= _pickedViewCropSettings.SplitSize)
                return;

            var sizeDelta = _pickedViewCropSettings.MaxElementSize - _pickedViewCropSettings.SplitSize;
            var sizeDeltaHalft = sizeDelta / 2;

            var percentagePart = sizeDeltaHalft / sizeInPaperspace;

            leftPartPercentage = percentagePart;
            rightPartPercentage = 1 - percentagePart;
        }

        /// <summary>
        /// Width is the distance from the Left plane's origin to its projection on the Right plane,
        /// and height is measured likewise from Bottom to Top; any exception gives 0.
        /// </summary>
        public double MeasureSize(bool paperspace, bool width)
        {
            var size = 0d;

            try
            {
                if (width)
                {
                    size = _mainElementBouningPlanes.Left.Origin.DistanceTo(
                     ProjectionUtils.PointProjectionOnPlane(_mainElementBouningPlanes.Right, _mainElementBouningPlanes.Left.Origin));
                }

                else
                {
                    size = _mainElementBouningPlanes.Bottom.Origin.DistanceTo(
                     ProjectionUtils.PointProjectionOnPlane(_mainElementBouningPlanes.Top, _mainElementBouningPlanes.Bottom.Origin));
                }
                
                if (paperspace)
                {
                    size /= _view.Scale;
                }
            }
            catch
            {
            }

            return size;
        }

        /// <summary>
        /// Collects both endpoints of every curve in every crop loop, sorts them along the right or
        /// up direction, and measures between the first and last point along it. Any exception
        /// returns 0.
        /// </summary>
        public double MeasureSize(ViewCropRegionShapeManager cropRegionManager, bool paperspace, bool width)
        {
            var size = 0d;
            try
            {
               

                var curveLoopCollection = cropRegionManager.GetCropShape();
                var xYZCollection = new List<XYZ>();

                foreach (var curveLoop in curveLoopCollection)
                {
                    foreach (var curve in curveLoop)
                    {
                        xYZCollection.Add(curve.GetEndPoint(0));
                        xYZCollection.Add(curve.GetEndPoint(1));
                    }
                }

                XYZ direction;

                if (width)
                {
                    direction = _view.RightDirection;
                }
                else
                {
                    direction = _view.UpDirection;
                }

                var comparer = new XYZ_ByDirectionComparer(direction);
                xYZCollection.Sort(comparer);
                size = PointUtils.GetDistance(xYZCollection.FirstOrDefault(), xYZCollection.LastOrDefault(), direction, 0);

                if (paperspace)
                {
                    // Dividing by the view scale turns model length into sheet length; for
                    // example, 5000 at scale 50 gives 100.
                    size /= _view.Scale;
                }
            }
            catch { }
            return size;
        }
    }
}
