// Stands in for HelixToolkit.Wpf.CuttingEarsTriangulator: triangulates a simple polygon (no holes) by cutting off ears,
// whichever way round its points run. Returns the indices of the points, three a triangle, or null when the polygon can't be
// triangulated (fewer than three points, or self-intersecting).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace HelixToolkit.Wpf
{
    public static class CuttingEarsTriangulator
    {
        public static Int32Collection Triangulate(IList<Point> contour)
        {
            int n = contour?.Count ?? 0;
            if (n < 3)
                return null;

            var result = new Int32Collection();
            // the points in counter-clockwise order
            var v = new List<int>(n);
            if (Area(contour) > 0)
                for (int i = 0; i < n; i++) v.Add(i);
            else
                for (int i = n - 1; i >= 0; i--) v.Add(i);

            int count = 2 * n;
            for (int m = v.Count, i = m - 1; m > 2;)
            {
                // no ear found in a whole round: not a simple polygon
                if (count-- <= 0)
                    return null;

                int u = i;
                if (u >= m) u = 0;
                i = u + 1;
                if (i >= m) i = 0;
                int w = i + 1;
                if (w >= m) w = 0;

                if (IsEar(contour, u, i, w, m, v))
                {
                    result.Add(v[u]);
                    result.Add(v[i]);
                    result.Add(v[w]);
                    v.RemoveAt(i);
                    m--;
                    count = 2 * m;
                }
            }

            return result;
        }

        private static double Area(IList<Point> contour)
        {
            double area = 0;
            for (int p = contour.Count - 1, q = 0; q < contour.Count; p = q++)
                area += contour[p].X * contour[q].Y - contour[q].X * contour[p].Y;
            return area * 0.5;
        }

        private static bool IsEar(IList<Point> contour, int u, int v, int w, int n, List<int> indices)
        {
            Point a = contour[indices[u]], b = contour[indices[v]], c = contour[indices[w]];
            // a convex corner only
            if ((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X) < 1e-10)
                return false;
            for (int p = 0; p < n; p++)
            {
                if (p == u || p == v || p == w)
                    continue;
                if (InsideTriangle(a, b, c, contour[indices[p]]))
                    return false;
            }
            return true;
        }

        private static bool InsideTriangle(Point a, Point b, Point c, Point p)
        {
            double ab = (c.X - b.X) * (p.Y - b.Y) - (c.Y - b.Y) * (p.X - b.X);
            double ca = (b.X - a.X) * (p.Y - a.Y) - (b.Y - a.Y) * (p.X - a.X);
            double bc = (a.X - c.X) * (p.Y - c.Y) - (a.Y - c.Y) * (p.X - c.X);
            return ab >= 0 && bc >= 0 && ca >= 0;
        }
    }
}
