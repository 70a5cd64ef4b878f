// Stands in for Revit's Autodesk.Revit.DB.DetailLine: a straight detail curve drawn in one view.
namespace Autodesk.Revit.DB
{
    public class DetailLine : DetailCurve
    {
    }
}
