/*
 * Holds one 2D point for the clipping code; ToString prints it as (X,Y) in the current culture's
 * number format.
 */
namespace LanmeNo.Geometry.Polygons.PolygonCut
{
    public struct Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }
        public double X;
        public double Y;
        public override string ToString()
        {
            return "(" + X.ToString() + "," + Y.ToString() + ")";
        }
    }
}
