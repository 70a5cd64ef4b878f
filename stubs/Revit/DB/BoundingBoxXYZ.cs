// Stands in for Revit's Autodesk.Revit.DB.BoundingBoxXYZ.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        public bool Enabled { get; set; } = true;

    }
}
