/*
 * One contour for the clipping code: its vertices in order, and their count.
 */
namespace LanmeNo.Geometry.Polygons.PolygonCut
{
    public class VertexList
    {
        public int NofVertices;
        public Vertex[] Vertex;
    }
}
