// Stands in for Revit's Autodesk.Revit.DB.ViewCropRegionShapeManager: the crop region of a view,
// here always the rectangle of the view's crop box, which can be split into regions. A
// vertical split keeps a left and a right part of a region (from its left edge up to the first
// fraction of its width, and from the second fraction on), a horizontal split a bottom and a top
// part; the gap between them is cut away. The regions lie in the view plane of the crop box.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewCropRegionShapeManager
    {
        private readonly View _view;
        // Each region as fractions of the crop box: left, right, bottom, top.
        private readonly List<double[]> _regions = new List<double[]> { new[] { 0.0, 1.0, 0.0, 1.0 } };

        public ViewCropRegionShapeManager(View view)
        {
            _view = view;
        }

        /// <summary>A crop region that is not split yet can be split.</summary>
        public bool CanBeSplit => _regions.Count == 1;

        /// <summary>The crop region here is the crop box's rectangle, so there is no other shape to remove.</summary>
        public void RemoveCropRegionShape()
        {
        }

        public void RemoveSplit()
        {
            _regions.Clear();
            _regions.Add(new[] { 0.0, 1.0, 0.0, 1.0 });
        }

        public void SplitRegionVertically(int regionIndex, double leftPart, double rightPart) =>
            SplitRegion(regionIndex, leftPart, rightPart, 0);

        public void SplitRegionHorizontally(int regionIndex, double bottomPart, double topPart) =>
            SplitRegion(regionIndex, bottomPart, topPart, 2);

        public IList<CurveLoop> GetCropShape()
        {
            BoundingBoxXYZ box = _view.CropBox;
            if (box == null)
                return new List<CurveLoop>();
            return _regions.Select(r => Rectangle(box, r)).ToList();
        }

        private void SplitRegion(int regionIndex, double firstPart, double secondPart, int axis)
        {
            if (regionIndex < 0 || regionIndex >= _regions.Count || firstPart <= 0 || secondPart >= 1 || firstPart >= secondPart)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The split is out of range.");
            double[] region = _regions[regionIndex];
            double start = region[axis], size = region[axis + 1] - region[axis];
            double[] first = (double[])region.Clone(), second = (double[])region.Clone();
            first[axis + 1] = start + size * firstPart;
            second[axis] = start + size * secondPart;
            _regions[regionIndex] = first;
            _regions.Insert(regionIndex + 1, second);
        }

        private static CurveLoop Rectangle(BoundingBoxXYZ box, double[] r)
        {
            XYZ At(double u, double v) => box.Transform.OfPoint(new XYZ(
                box.Min.X + (box.Max.X - box.Min.X) * u, box.Min.Y + (box.Max.Y - box.Min.Y) * v, 0));
            var corners = new[] { At(r[0], r[2]), At(r[1], r[2]), At(r[1], r[3]), At(r[0], r[3]) };
            var loop = new CurveLoop();
            for (int i = 0; i < 4; i++)
                loop.Append(Line.CreateBound(corners[i], corners[(i + 1) % 4]));
            return loop;
        }
    }
}
