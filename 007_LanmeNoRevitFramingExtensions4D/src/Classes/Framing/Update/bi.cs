/*
 * A framing member with its location line and what was found along that line (intersection points,
 * or points with the member met there), as the triangle managers pair top and bottom members.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class bi<TBeam, TLine, TIntersections>
    {
        public bi(TBeam beam, TLine line, TIntersections intersections)
        {
            Beam = beam;
            Line = line;
            Intersections = intersections;
        }

        public TBeam Beam { get; set; }

        public TLine Line { get; set; }

        public TIntersections Intersections { get; set; }
    }
}
