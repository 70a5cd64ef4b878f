/*
 * How the crop region of an assembly view is split when its main element is too long for the
 * sheet: whether to split, the size above which it is split and the size of the part cut away,
 * given on paper or in the model.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    public class ViewCropSettings
    {
        public bool SplitCropRegion { get; set; }

        public bool DimensionsAreInPaperspace { get; set; }

        public double MaxElementSize { get; set; }

        public double SplitSize { get; set; }
    }
}
