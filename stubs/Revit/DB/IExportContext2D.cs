// Stands in for Revit's Autodesk.Revit.DB.IExportContext2D: the callbacks a 2D export makes for the elements it meets.
namespace Autodesk.Revit.DB
{
    public interface IExportContext2D : IExportContext
    {
        RenderNodeAction OnElementBegin2D(ElementNode node);
        void OnElementEnd2D(ElementNode node);
    }
}
