/*
 * Two planes that bound something from two opposite sides.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.WorkshopDrawings.Model
{
    public class TwoBoundingPlanes
    {
        public TwoBoundingPlanes(Plane plane1, Plane plane2)
        {
            Plane1 = plane1;
            Plane2 = plane2;
        }

        public Plane Plane1 { get; set; }

        public Plane Plane2 { get; set; }
    }
}
