// Stands in for Revit's Autodesk.Revit.DB.WallFunction.
namespace Autodesk.Revit.DB
{
    public enum WallFunction { Interior, Exterior, Foundation, Retaining, Soffit, CoreShaft }
}
