// Stands in for Revit's Autodesk.Revit.DB.IFC.ExporterIFCUtils.
namespace Autodesk.Revit.DB.IFC
{
    public static class ExporterIFCUtils
    {
    }
}
