/*
 * Area of a closed polygon lying in any plane of 3D space, its corners given in order: half the
 * length of the sum of the cross products of consecutive corners (the vector area).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.AreaCalculator
{
    public static class PolygonIn3DPlaneAreaCalculator
    {
        public static double GetPolygonArea(IList<XYZ> points)
        {
            if (points == null || points.Count < 3)
            {
                return 0.0;
            }
            XYZ sum = XYZ.Zero;
            for (int i = 0; i < points.Count; i++)
            {
                sum += points[i].CrossProduct(points[(i + 1) % points.Count]);
            }
            return sum.GetLength() / 2.0;
        }
    }
}
