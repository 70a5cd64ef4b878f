// Stands in for Revit's Autodesk.Revit.DB.ShellLayerType.
namespace Autodesk.Revit.DB
{
    public enum ShellLayerType { Exterior, Interior }
}
