// Stands in for Revit's Autodesk.Revit.DB.Structure.StructuralInstanceUsage.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralInstanceUsage { Undefined, Wall, Column, Girder, Joist, Purlin, Other, Brace, Bracing, HorizontalBracing, KickerBracing, TrussChord, TrussWeb, Automatic }
}
