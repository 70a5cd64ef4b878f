/*
 * The planes that bound something in a view from its top, bottom, left and right.
 */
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

        public Plane Top { get; set; }

        public Plane Bottom { get; set; }

        public Plane Left { get; set; }

        public Plane Right { get; set; }
    }
}
