// Stands in for Revit's Autodesk.Revit.DB.PartMaker: the element that makes parts from its sources.
namespace Autodesk.Revit.DB
{
    public class PartMaker : Element
    {
    }
}
