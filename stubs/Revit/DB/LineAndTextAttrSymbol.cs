// Stands in for Revit's Autodesk.Revit.DB.LineAndTextAttrSymbol: the type of text notes and dimensions.
namespace Autodesk.Revit.DB
{
    public class LineAndTextAttrSymbol : ElementType
    {
    }
}
