// Stands in for Revit's Autodesk.Revit.DB.Analysis.Polyloop.
namespace Autodesk.Revit.DB.Analysis
{
    public class Polyloop
    {
    }
}
