/*
 * The planes that bound something in a view from its top, bottom, left and right.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.Model
{
    public class FourBoundingPlanes
    {
        public FourBoundingPlanes(Plane top, Plane bottom, Plane left, Plane right)
        {
            Top = top;
            Bottom = bottom;
            Left = left;
            Right = right;
        }

        /// <summary>
        /// Bounds of points: Bottom and Top through the first and the last point along up, Left
        /// and Right through the first and the last along left; null when there are no points.
        /// </summary>
        public static FourBoundingPlanes GetFourBoundingPlanes(XYZ upDirection, XYZ leftDirection, IEnumerable<XYZ> points)
        {
            var alongUp = points.GetFromPointsByDirection(upDirection);
            var alongLeft = points.GetFromPointsByDirection(leftDirection);
            if (alongUp == null || alongLeft == null)
            {
                return null;
            }

            return new FourBoundingPlanes(alongUp.Plane2, alongUp.Plane1, alongLeft.Plane1, alongLeft.Plane2);
        }

        public Plane Top { get; set; }

        public Plane Bottom { get; set; }

        public Plane Left { get; set; }

        public Plane Right { get; set; }
    }
}
