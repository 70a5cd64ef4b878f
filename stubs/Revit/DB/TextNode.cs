// Stands in for Revit's Autodesk.Revit.DB.TextNode: a text a 2D export draws. The stand-in export walks elements only
// and never makes one; it names the type for the contexts that receive it.
namespace Autodesk.Revit.DB
{
    public class TextNode
    {
    }
}
