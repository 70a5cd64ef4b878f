// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarStyle.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarStyle { Standard, StirrupTie }
}
