// Stands in for Revit's Autodesk.Revit.DB.Panel: a curtain panel.
namespace Autodesk.Revit.DB
{
    public class Panel : FamilyInstance
    {
    }
}
