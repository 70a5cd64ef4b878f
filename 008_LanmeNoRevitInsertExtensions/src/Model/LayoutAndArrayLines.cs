/*
 * Holds a layout line together with the array line it is used with.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Model {
    public class LayoutAndArrayLines {
        public Line LayoutLine { get; set; }
        public Line ArrayLine { get; set; }

        public LayoutAndArrayLines(Line layoutLine, Line arrayLine) {
            LayoutLine = layoutLine;
            ArrayLine = arrayLine;
        }
    }
}
