/*
 * The same recording for a 2D export (plans, sections, schedules' views): each element node is
 * recorded as VisibleElementContext records a 3D element.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.ElementProviders.CustomExporterContext
{
    public class VisibleElementContext2D : VisibleElementContext, IExportContext2D
    {
        public VisibleElementContext2D(DocumentContainer docH) : base(docH)
        {
        }

        public RenderNodeAction OnElementBegin2D(ElementNode node) => OnElementBegin(node.ElementId);

        public void OnElementEnd2D(ElementNode node) => OnElementEnd(node.ElementId);
    }
}
