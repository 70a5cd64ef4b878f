/*
 * Holds the two endpoints of a dimension and shifts them together, keeping their spacing.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class DimensionPointPair
    {
        public DimensionPointPair(XYZ startPoint, XYZ endPoint)
        {
            EndPoint = endPoint;
            StartPoint = startPoint;
        }

        public DimensionPointPair()
        {

        }

        public XYZ EndPoint { get; set; }
        public XYZ StartPoint { get; set; }

        /// <summary>
        /// Midpoint of the two ends. Both points must be set first, since the parameterless
        /// constructor leaves them null.
        /// </summary>
        public XYZ Center { get { return (EndPoint + StartPoint) / 2; } }

        /// <summary>
        /// Translates both points by the offset from the current center; for example, ends (0,0,0)
        /// and (2,0,0) moved to (5,0,0) become (4,0,0) and (6,0,0).
        /// </summary>
        public void MoveTo(XYZ point)
        {
            var vector = point - Center;
            MoveBy(vector);
        }

        public void MoveBy(XYZ vector)
        {
            StartPoint = StartPoint + vector;
            EndPoint = EndPoint + vector;
        }
    }
}
