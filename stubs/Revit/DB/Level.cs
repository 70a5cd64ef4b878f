// Stands in for Revit's Autodesk.Revit.DB.Level: a named elevation.
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        public double Elevation { get; set; }

        public double ProjectElevation { get; set; }
    }
}
