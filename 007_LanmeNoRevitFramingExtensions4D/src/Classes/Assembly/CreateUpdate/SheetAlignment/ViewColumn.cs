/*
 * Holds one alignment group: a template view with its viewport on the template sheet, plus the
 * views to align to it. A null template marks the group of free views.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.SheetAlignment
{
    public class ViewColumn
    {
        public View TemplateView { get; }
        public Viewport TemplateViewPort { get; }
        public List<View> ViewsToApplyTo { get; }
        public ViewColumn(View templateView, Viewport templateViewPort, List<View> viewsToApplyTo)
        {
            TemplateView = templateView;
            TemplateViewPort = templateViewPort;
            ViewsToApplyTo = viewsToApplyTo;
        }
    }
}
