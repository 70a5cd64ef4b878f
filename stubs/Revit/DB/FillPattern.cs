// Stands in for Revit's Autodesk.Revit.DB.FillPattern.
namespace Autodesk.Revit.DB
{
    public class FillPattern
    {
        public bool IsSolidFill { get; set; }

        public string Name { get; set; } = string.Empty;
    }
}
