/*
 * Holds the start, middle and end points of one analysed join item, hands them out in start, mid,
 * end order, and tests whether a point coincides with any of them through
 * PointUtils.IsTwoPointsEqual.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomJoinItemAnalyzedData : CustomJoinItemAnalyzed
    {
        #region public - properties

        public XYZ StartPoint { get; set; }
        public XYZ EndPoint { get; set; }
        public XYZ MidPoint { get; set; }

        #endregion
        #region internal - methods

        /// <summary>
        /// Builds a new list on every call, so callers that change it leave the properties
        /// untouched; unset points are included as they are.
        /// </summary>
        internal IEnumerable<XYZ> GetPoints()
        {
            return
                new List<XYZ>()
                {
                    this.StartPoint,
                    this.MidPoint,
                    this.EndPoint
                };
        }
        #endregion
        #region public - methods

        public bool ContainsPoint(XYZ point)
        {
            // Stops at the first match, in the order start, mid, end.
            return
                PointUtils.IsTwoPointsEqual(StartPoint, point) ||
                PointUtils.IsTwoPointsEqual(MidPoint, point) ||
                PointUtils.IsTwoPointsEqual(EndPoint, point);
        }
        #endregion
    }
}
