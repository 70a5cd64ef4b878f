// Stands in for Revit's Autodesk.Revit.DB.TextNote.
namespace Autodesk.Revit.DB
{
    public class TextNote : Element
    {
    }
}
