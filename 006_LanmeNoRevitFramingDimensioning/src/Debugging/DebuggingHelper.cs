/*
 * Static access to a Revit UI application, whose active document is read again on every Document
 * call.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingDimensioning.Debugging
{
    public static class DebuggingHelper
    {
        public static UIApplication UIApplication { get; set; }

        public static Document Document => UIApplication.ActiveUIDocument.Document;
    }
}
