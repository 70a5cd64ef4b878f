// Stands in for Revit's Autodesk.Revit.DB.BoundingBoxUV: the smallest and largest (u, v) of a face.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxUV
    {
        public BoundingBoxUV() { }

        public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; set; } = UV.Zero;

        public UV Max { get; set; } = UV.Zero;
    }
}
