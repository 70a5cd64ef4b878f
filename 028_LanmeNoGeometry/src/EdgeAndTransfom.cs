/*
 * Pairs an edge with its placing transform and gives the edge curve in model coordinates, moving
 * the curve through the transform only when one is set.
 */
namespace LanmeNo.Geometry
{
    using Autodesk.Revit.DB;

    public class EdgeAndTransfom
    {
        public Edge Edge;
        public Transform T;

        public EdgeAndTransfom(Edge edge, Transform t)
        {
            this.Edge = edge;
            this.T = t;
        }

        public Curve GetCurveInModelCoordinates()
        {
            try
            {
                if (this.Edge != null)
                {
                    Curve curveThis = this.Edge.AsCurve();
                    if (curveThis != null)
                    {
                        if (this.T != null)
                        {
                            curveThis = curveThis.CreateTransformed(this.T);
                        }

                        return curveThis;
                    }
                }
            }
            catch
            {
            }

            // Null results from a null edge, a null curve, or any exception thrown by the curve
            // calls.
            return null;
        }
    }
}
