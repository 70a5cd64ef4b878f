using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// Ребро и кривая.
    /// </summary>
    public class EdgeAndCurve
    {
        /// <summary>
        /// Gets or sets the edge.
        /// </summary>
        /// <value>Ребро.</value>
        public Autodesk.Revit.DB.Edge Edge { get; set; }

        /// <summary>
        /// Gets or sets the curve.
        /// </summary>
        /// <value>Кривая.</value>
        public Autodesk.Revit.DB.Curve Curve { get; set; }

        public EdgeAndCurve(Edge edge, Curve curve)
        {
            Edge = edge;
            Curve = curve;
        }
    }
}
