/*
 * A 2D polygon for the clipping code: its contours, each marked as an outline or a hole.
 * AddContour appends a contour and its hole flag, keeping NofContours equal to the array lengths.
 */
using System;

namespace LanmeNo.Geometry.Polygons.PolygonCut
{
    public class Polygon
    {
        public int NofContours;
        public bool[] ContourIsHole = new bool[0];
        public VertexList[] Contour = new VertexList[0];

        public void AddContour(VertexList contour, bool contourIsHole)
        {
            Array.Resize(ref Contour, NofContours + 1);
            Array.Resize(ref ContourIsHole, NofContours + 1);
            Contour[NofContours] = contour;
            ContourIsHole[NofContours] = contourIsHole;
            NofContours++;
        }
    }
}
