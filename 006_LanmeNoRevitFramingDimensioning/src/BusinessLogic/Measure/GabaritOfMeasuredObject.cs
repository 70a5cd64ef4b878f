/*
 * Holds the four plan extremes of an object, taken either from the endpoints of two lines or from
 * a MostDistantPointsInView; null input leaves the affected fields null.
 */
using LanmeNo.ElementUtils.GeometryUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// Объект габарита на планах
    /// </summary>
    public class GabaritOfMeasuredObject
    {
        /// <summary>
        /// Точка габарита, соответствующая левой части заданного объекта
        /// </summary>
        public XYZ Left;

        /// <summary>
        /// Точка габарита, соответствующая правой части заданного объекта
        /// </summary>
        public XYZ Right;

        /// <summary>
        /// Точка габарита, соответствующая верхней части заданного объекта
        /// </summary>
        public XYZ Top;

        /// <summary>
        /// Точка габарита, соответствующая нижней части заданного объекта
        /// </summary>
        public XYZ Bottom;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="leftToRight">Габарит, который соотвествует правой и левой части заданного объекта</param>
        /// <param name="bottomToTop">Габарит, который соотвествует нижней и верхней части заданного объекта</param>
        public GabaritOfMeasuredObject(Line leftToRight, Line bottomToTop)
        {
            // The direction of each line decides the sides: its start point becomes Left or Bottom
            // and its end point becomes Right or Top. A null line leaves its pair unset while the
            // other pair is still filled.
            if (leftToRight != null)
            {
                Left = leftToRight.GetEndPoint(0);
                Right = leftToRight.GetEndPoint(1);
            }

            if (bottomToTop != null)
            {
                Bottom = bottomToTop.GetEndPoint(0);
                Top = bottomToTop.GetEndPoint(1);
            }
        }

        /// <summary>
        /// Copies only the four plan points; there are no Up or Down fields here.
        /// </summary>
        public GabaritOfMeasuredObject(MostDistantPointsInView points)
        {
            if (points != null)
            {
                Left = points.Left;
                Right = points.Right;
                Bottom = points.Bottom;
                Top = points.Top;
            }
        }
    }
}
