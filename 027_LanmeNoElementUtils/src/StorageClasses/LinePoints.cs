/*
 * Stores a segment's two end points as XYZPoint values and can rebuild a Revit Line from them.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class LinePoints
    {

        /// <summary>
        /// Первая точка
        /// </summary>
        public XYZPoint P0;

        /// <summary>
        /// Вторая точка
        /// </summary>
        public XYZPoint P1;

        public LinePoints() { }

        /// <summary>
        /// Chains to the point constructor, passing the curve's start point (index 0) and end point
        /// (index 1) as returned by CurveUtils.
        /// </summary>
        public LinePoints(Curve line) : this
                                                        (
                                                        CurveUtils.GetEndPoint(line, 0),
                                                        CurveUtils.GetEndPoint(line, 1)
                                                        )
        {
        }

        public LinePoints(XYZ p0, XYZ p1)
        {
            P0 = new XYZPoint(p0);
            P1 = new XYZPoint(p1);
        }

        public Line GetGeometryLine()
        {
            try
            {
                // Any exception, for example from unset points, makes the method return null
                // instead of throwing.
                return LineUtils.NewLine(P0.XYZ, P1.XYZ, true);
            }
            catch
            {

            }
            return null;
        }
    }
}
