// Stands in for Revit's Autodesk.Revit.DB.Level: a named elevation.
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        public double Elevation { get; set; }

        /// <summary>The level's plane as a reference to dimension to.</summary>
        public Reference GetPlaneReference() => new Reference(this);

        public double ProjectElevation { get; set; }
    }
}
