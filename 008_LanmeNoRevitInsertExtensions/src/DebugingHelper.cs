/*
 * Keeps a single static Revit Document property that any code may set or read.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions
{
    public static class DebugingHelper
    {
        public static Document CurrentDocument { get; set; }
    }
}
