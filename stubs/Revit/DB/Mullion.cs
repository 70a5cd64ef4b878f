// Stands in for Revit's Autodesk.Revit.DB.Mullion.
namespace Autodesk.Revit.DB
{
    public class Mullion : FamilyInstance
    {
        public Curve LocationCurve { get; set; }
    }
}
