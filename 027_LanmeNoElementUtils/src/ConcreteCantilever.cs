/*
 * Holds a curve and an offset value, with no behaviour.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils {
    public class ConcreteCantilever {
        public Curve Line { get; set; }

        public double Offset { get; set; }
    }
}
