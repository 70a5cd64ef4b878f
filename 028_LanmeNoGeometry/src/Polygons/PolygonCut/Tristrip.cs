/*
 * Stores triangle strips as vertex lists, together with their count.
 */
namespace LanmeNo.Geometry.Polygons.PolygonCut
{
    public class Tristrip
    {
        public Tristrip()
        {
        }

        public int NofStrips;
        public VertexList[] Strip;
    }
}
