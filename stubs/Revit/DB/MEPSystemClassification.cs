// Stands in for Revit's Autodesk.Revit.DB.MEPSystemClassification: callers only cast numbers to it.
namespace Autodesk.Revit.DB
{
    public enum MEPSystemClassification
    {
    }
}
