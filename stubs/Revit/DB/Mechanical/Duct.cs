// Stands in for Revit's Autodesk.Revit.DB.Mechanical.Duct: a duct along a line, of a duct type.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve
    {
        public static Duct Create(Document document, ElementId systemTypeId, ElementId ductTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint) =>
            Place(new Duct(), document, BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM, systemTypeId, ductTypeId, levelId, startPoint, endPoint);
    }
}
