/*
 * One line of the CNC export report: the element that was not exported, the host it belongs to
 * and why.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportReport
{
    public class CncExportLogItem
    {
        public CncExportLogItem(Element element, Element host)
        {
            Element = element;
            Host = host;
        }

        public Element Element { get; }

        public Element Host { get; }

        public string Message { get; set; } = string.Empty;
    }
}
