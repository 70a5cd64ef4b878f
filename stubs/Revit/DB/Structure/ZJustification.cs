// Stands in for Revit's Autodesk.Revit.DB.Structure.ZJustification.
namespace Autodesk.Revit.DB.Structure
{
    public enum ZJustification { Top, Center, Origin, Bottom }
}
