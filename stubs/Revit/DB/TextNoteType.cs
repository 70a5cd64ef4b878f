// Stands in for Revit's Autodesk.Revit.DB.TextNoteType.
namespace Autodesk.Revit.DB
{
    public class TextNoteType : LineAndTextAttrSymbol
    {
    }
}
