/*
 * Pairs one connection with the layout and array lines limited for it, as built by
 * LayoutAndArrayLinesLimiter.
 */
using LanmeNo.Revit.InsertExtensions.Model.DataObjects;

namespace LanmeNo.Revit.InsertExtensions.Model {
    public class ConnectionDataAndLines {
        public ConnectionData Connection { get; set; }
        public LayoutAndArrayLines Lines { get; set; }
        public ConnectionDataAndLines() { }
    }
}
