/*
 * Finds, for a point polygon, the smallest bounding rectangle with one side on a chosen polygon
 * edge, using rotating calipers, and also builds convex hulls by gift wrapping. Callers set
 * Points, neededPoint1, neededPoint2 and edge before calling FindSmallestBoundingRectangle.
 * ResetBoundingRect places four calipers, and each CheckNextRectangle advances the caliper that
 * turns least, then rebuilds the rectangle in FindBoundingRectangle. Results stay in instance
 * fields. MakeConvexHull is static: it drops interior points with a box test, then wraps what
 * remains by pseudo-angle.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.Geometry.Polygons.Polygons
{
    public class PolygonXYZ
    {
        /// <summary>
        /// Z given to every saved corner; all calculation uses only X and Y.
        /// </summary>
        public double ZCoord = 0;

        /// <summary>
        /// Caliper (0 to 3) advanced last; ResetBoundingRect sets it to 1.
        /// </summary>
        private int m_CurrentControlPoint = -1;

        /// <summary>
        /// Corners of the saved rectangle lying within 0.001 of edge; until a matching rectangle is
        /// found they hold the fallback rectangle's corners 0 and 1.
        /// </summary>
        private XYZ m_lastGoodXYZ1 = null;
        private XYZ m_lastGoodXYZ2 = null;

        private int m_lastGoodI1 = -1;
        private int m_lastGoodI2 = -1;

        /// <summary>
        /// Must be set before a search, because a matching rectangle measures its corners with
        /// edge.Distance.
        /// </summary>
        public Curve edge;

        /// <summary>
        /// A rectangle is saved only when its current side runs between these two points, in either
        /// order.
        /// </summary>
        public XYZ neededPoint1;
        public XYZ neededPoint2;

        private int m_NumPoints;

        private int[] m_ControlPoints = new int[4];

        private bool[] m_EdgeChecked;

        private XYZ[] m_CurrentRectangle;

        private double m_CurrentArea = double.MaxValue;

        private XYZ[] m_BestRectangle;

        private double m_BestArea = double.MaxValue;

        public XYZ[] Points;
        public Document _document;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PolygonXYZ()
        {
        }

        /// <summary>
        /// Create a polygon.
        /// </summary>
        /// <param name="points">An array of points.</param>
        public PolygonXYZ(XYZ[] points)
        {
            Points = points;
        }

        /// <summary>
        /// Return True if the polygon is oriented clockwise.
        /// </summary>
        public bool PolygonIsOrientedClockwise()
        {
            // The square (0,0),(1,0),(1,1),(0,1) has signed area -1, so this returns true for it.
            return SignedPolygonArea() < 0;
        }

        /// <summary>
        /// Orient the polygon clockwise.
        /// </summary>
        private void OrientPolygonClockwise()
        {
            if (!PolygonIsOrientedClockwise())
            {
                // Reversing the point order flips the sign of the signed area.
                Array.Reverse(Points);
            }
        }

        /// <summary>
        /// Return the polygon's area in "square units."
        /// </summary>
        public double PolygonArea()
        {
            // Return the absolute value of the signed area.
            // The signed area is negative if the polyogn is
            // oriented counterclockwise.
            return Math.Abs(SignedPolygonArea());
        }

        /// <summary>
        /// Return the polygon's area in "square units."
        /// </summary>
        private double SignedPolygonArea()
        {
            // Get the areas.
            int num_points = Points.Length;
            // The copy ends with point 0 again, so the last term closes the polygon.
            XYZ[] pts = new XYZ[num_points + 1];
            Points.CopyTo(pts, 0);
            pts[num_points] = Points[0];

            double area = 0;
            for (int i = 0; i < num_points; i++)
            {
                // Trapezoid rule: each edge adds its X change times its average Y. For the square
                // above only the edge from (1,1) to (0,1) adds anything: (0-1)*(1+1)/2 = -1.
                area += (pts[i + 1].X - pts[i].X) * (pts[i + 1].Y + pts[i].Y) / 2;
            }
            return area;
        }

        /// <summary>
        /// Return the cross product AB x BC.
        /// The cross product is a vector perpendicular to AB
        /// and BC having length |AB| * |BC| * Sin(theta) and
        /// with direction given by the right-hand rule.
        /// For two vectors in the X-Y plane, the result is a 
        /// vector with X and Y components 0 so the Z component
        /// gives the vector's length and direction.
        /// </summary>
        public static float CrossProductLength(float Ax, float Ay, float Bx, float By, float Cx, float Cy)
        {
            // Get the vectors' coordinates.
            float BAx = Ax - Bx;
            // With A=(1,0), B=(0,0), C=(0,1): BA=(1,0), BC=(0,1), so the result is 1*1 - 0*0 = 1.
            float BAy = Ay - By;
            float BCx = Cx - Bx;
            float BCy = Cy - By;

            // Calculate the Z coordinate of the cross product.
            return (BAx * BCy - BAy * BCx);
        }

        // Return the dot product AB · BC.
        // Note that AB · BC = |AB| * |BC| * Cos(theta).
        private static float DotProduct(float Ax, float Ay, float Bx, float By, float Cx, float Cy)
        {
            // Get the vectors' coordinates.
            float BAx = Ax - Bx;
            // For the same points the dot is 0, so GetAngle returns Atan2(1, 0), a quarter turn.
            float BAy = Ay - By;
            float BCx = Cx - Bx;
            float BCy = Cy - By;

            // Calculate the dot product.
            return (BAx * BCx + BAy * BCy);
        }

        // Return the angle ABC.
        // Return a value between PI and -PI.
        // Note that the value is the opposite of what you might
        // expect because Y coordinates increase downward.
        public static float GetAngle(float Ax, float Ay, float Bx, float By, float Cx, float Cy)
        {
            // Get the dot product.
            float dot_product = DotProduct(Ax, Ay, Bx, By, Cx, Cy);

            // Get the cross product.
            float cross_product = CrossProductLength(Ax, Ay, Bx, By, Cx, Cy);

            // Calculate the angle.
            return (float)(Math.Atan2(cross_product, dot_product));
        }

        /// <summary>
        /// Find the polygon's smallest bounding rectangle. Return the rectangle's corners.
        /// </summary>
        public XYZ[] FindSmallestBoundingRectangle()
        {
            // Reset the bounding rectangle data.
            ResetBoundingRect();

            // Check new rectangles until we return to point 0.
            int max_points = Points.Length;
            // Each pass moves one caliper by one point, so Points.Length passes walk the polygon
            // once. The result is the best matching rectangle, or the fallback saved by
            // FindBoundingRectangle.
            for (int i = 0; i < max_points; i++)
            {
                CheckNextRectangle();
            }

            return m_BestRectangle;
        }

        /// <summary>
        /// Draw the rectangle given the points.
        /// </summary>
        public void DrawRectangle(Document doc, XYZ[] points)
        {
            // Draws the closed outline 0-1-2-3-0, so points needs at least four entries.
            DrawUtils.DrawLine(doc, points[0], points[1]);
            DrawUtils.DrawLine(doc, points[1], points[2]);
            DrawUtils.DrawLine(doc, points[2], points[3]);
            DrawUtils.DrawLine(doc, points[3], points[0]);
        }

        /// <summary>
        /// Advance to the next potential rectangle.
        /// </summary>
        private void CheckNextRectangle()
        {
            // Advance the current side.
            if (m_CurrentControlPoint >= 0)
            {
                // The caliper chosen last time moves to its next point, wrapping after the last
                // point.
                m_ControlPoints[m_CurrentControlPoint] = (m_ControlPoints[m_CurrentControlPoint] + 1) % m_NumPoints;
            }

            // Find the next side.
            double dx0, dy0;
            FindDxDy(out dx0, out dy0, m_ControlPoints[0]);

            double dx1, dy1;
            FindDxDy(out dx1, out dy1, m_ControlPoints[1]);

            double dx2, dy2;
            FindDxDy(out dx2, out dy2, m_ControlPoints[2]);

            double dx3, dy3;
            FindDxDy(out dx3, out dy3, m_ControlPoints[3]);

            // Each caliper's edge direction is turned back into caliper 0's frame (caliper 1 by a
            // quarter turn, 2 by a half, 3 by three quarters), so all four can be compared as
            // turns from one reference.
            double vx0 = dx0;
            double vy0 = dy0;

            double vx1 = -dy1;
            double vy1 = dx1;

            double vx2 = -dx2;
            double vy2 = -dy2;

            double vx3 = dy3;
            double vy3 = -dx3;

            // Find the next side to advance.
            double best_sin = vx0;
            double best_cos = vy0;
            int best_i = 0;

            // A cross-product sign test against the current best, so no angles or square roots are
            // needed; ties keep the earlier caliper. Example: best (1,0) and v1 (0,1) give 0*0 <
            // 1*1, so caliper 1 wins.
            if (vx1 * best_cos < best_sin * vy1)
            {
                best_sin = vx1;
                best_cos = vy1;
                best_i = 1;
            }

            if (vx2 * best_cos < best_sin * vy2)
            {
                best_sin = vx2;
                best_cos = vy2;
                best_i = 2;
            }

            if (vx3 * best_cos < best_sin * vy3)
            {
                best_sin = vx3;
                best_cos = vy3;
                best_i = 3;
            }

            m_CurrentControlPoint = best_i;
            m_EdgeChecked[m_ControlPoints[m_CurrentControlPoint]] = true;

            // Get the corresponding rectangle.
            FindBoundingRectangle();
        }

        /// <summary>
        /// Reset the data for finding the bounding rectangle.
        /// </summary>
        private void ResetBoundingRect()
        {
            // m_NumPoints must be set before FindInitialControlPoints wraps indices with it, and
            // the control points must exist before the first rectangle is built on caliper 1.
            m_NumPoints = Points.Length;

            FindInitialControlPoints();

            m_EdgeChecked = new bool[m_NumPoints];

            m_CurrentControlPoint = 1;

            m_BestArea = double.MaxValue;
            m_BestRectangle = null;
            m_lastGoodXYZ1 = null;
            m_lastGoodXYZ2 = null;

            FindBoundingRectangle();
            m_EdgeChecked[m_ControlPoints[m_CurrentControlPoint]] = true;
        }

        /// <summary>
        /// Find the initial control points for the bounding rectangle.
        /// </summary>
        private void FindInitialControlPoints()
        {
            // Tries each edge as the starting side and stops at the first one for which all scans
            // find a point.
            for (int i = 0; i < m_NumPoints; i++)
            {
                if (CheckInitialControlPoints(i))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Check the indicated control points to see if they 
        /// yield a bounding rectangle.
        /// </summary>
        private bool CheckInitialControlPoints(int i)
        {
            // Check vector 0.
            int v0 = (i + 1) % m_NumPoints;
            // Edge i runs from point i to point i+1; all calipers start there, and caliper 1 keeps
            // it.
            double vx0 = Points[v0].X - Points[i].X;
            double vy0 = Points[v0].Y - Points[i].Y;

            for (int i3 = 0; i3 < 4; i3++) m_ControlPoints[i3] = i;

            // Find rightmost hull point.
            for (int j = 1; j < m_NumPoints; j++)
            {
                // Scans edges backwards from i. The first edge whose dot product with edge i is
                // negative gives its end point to caliper 0.
                int j1 = (i - j + m_NumPoints) % m_NumPoints;
                int j2 = (j1 + 1) % m_NumPoints;
                double vx = Points[j2].X - Points[j1].X;
                double vy = Points[j2].Y - Points[j1].Y;

                if (vx0 * vx + vy0 * vy < 0)
                {
                    m_ControlPoints[0] = j2;
                    break;
                }
            }
            // See if j and i are the same point.
            if (m_ControlPoints[0] == i) return false;

            // Find leftmost hull point.
            for (int j = 1; j < m_NumPoints; j++)
            {
                // Scans forwards. The first edge with a zero or negative dot product with edge i
                // gives its start point to caliper 2.
                int j1 = (i + j) % m_NumPoints;
                int j2 = (j1 + 1) % m_NumPoints;
                double vx = Points[j2].X - Points[j1].X;
                double vy = Points[j2].Y - Points[j1].Y;

                if (vx0 * vx + vy0 * vy <= 0)
                {
                    m_ControlPoints[2] = j1;
                    break;
                }
            }
            // See if j and i are the same point.
            if (m_ControlPoints[2] == i) return false;

            // Find farthest hull point in the normal direction.
            i = m_ControlPoints[2] - 1;

            // The direction turns a quarter to (vy0, -vx0), and the scan starts at caliper 2's
            // point, since i is one before it and j = 1 lands on it. The first edge with a
            // non-positive dot product gives caliper 3.
            double tmpx = vx0;
            vx0 = vy0;
            vy0 = -tmpx;
            for (int j = 1; j < m_NumPoints; j++)
            {
                int j1 = (i + j) % m_NumPoints;
                int j2 = (j1 + 1) % m_NumPoints;
                double vx = Points[j2].X - Points[j1].X;
                double vy = Points[j2].Y - Points[j1].Y;

                if (vx0 * vx + vy0 * vy <= 0)
                {
                    m_ControlPoints[3] = j1;
                    break;
                }
            }
            // See if j and i are the same point.
            if (m_ControlPoints[0] == i) return false;
            return true;
        }

        public void GetEdgeIndexes(out int i1, out int i2)
        {
            i1 = m_lastGoodI1;
            i2 = m_lastGoodI2;
        }

        /// <summary>
        /// Public function which provides the two rectangle corners lying on the edge
        /// </summary>
        public void GetEdgePoints(out XYZ p1, out XYZ p2)
        {
            // Either point can be null when fewer than two corners of the saved rectangle lay
            // within 0.001 of edge.
            p1 = m_lastGoodXYZ1;
            p2 = m_lastGoodXYZ2;
        }

        /// <summary>
        /// We have one side of the rectangle along a polygon side.
        /// Find the rest of the rectangle.
        /// </summary>
        private void FindBoundingRectangle()
        {
            // Find the direction vector.
            int k = m_ControlPoints[m_CurrentControlPoint];
            // k to k1 is the edge under the current caliper; the switch turns its direction into
            // caliper 0's frame.
            int k1 = (k + 1) % m_NumPoints;
            double dx = Points[k1].X - Points[k].X;
            double dy = Points[k1].Y - Points[k].Y;
            switch (m_CurrentControlPoint)
            {
                case 1:

                    double tmp1 = dx;
                    dx = -dy;
                    dy = tmp1;
                    break;
                case 2:

                    dx = -dx;
                    dy = -dy;
                    break;
                case 3:

                    double tmp2 = dx;
                    dx = dy;
                    dy = -tmp2;
                    break;
                case 0:
                    break;
            }

            // We have a direction vector for control point 0.
            // Find the corresponding lines for the other control points.
            double X0 = Points[m_ControlPoints[0]].X;
            double Y0 = Points[m_ControlPoints[0]].Y;
            double dx0 = dx;
            double dy0 = dy;

            // The sides pass through the four control points, each a quarter turn from the
            // previous one, so adjacent sides meet at right angles.
            double X1 = Points[m_ControlPoints[1]].X;
            double Y1 = Points[m_ControlPoints[1]].Y;
            double dx1 = dy;
            double dy1 = -dx;

            double X2 = Points[m_ControlPoints[2]].X;
            double Y2 = Points[m_ControlPoints[2]].Y;
            double dx2 = -dx;
            double dy2 = -dy;

            double X3 = Points[m_ControlPoints[3]].X;
            double Y3 = Points[m_ControlPoints[3]].Y;
            double dx3 = -dy;
            double dy3 = dx;

            // Find the corners.
            m_CurrentRectangle = new XYZ[4];
            // Corner c is where side c meets side c+1. A fresh array is allocated on each call, so
            // later passes leave a saved rectangle as it is.
            if (!FindIntersection(X0, Y0, X0 + dx0, Y0 + dy0, X1, Y1, X1 + dx1, Y1 + dy1, ref m_CurrentRectangle[0]) ||
                !FindIntersection(X1, Y1, X1 + dx1, Y1 + dy1, X2, Y2, X2 + dx2, Y2 + dy2, ref m_CurrentRectangle[1]) ||
                !FindIntersection(X2, Y2, X2 + dx2, Y2 + dy2, X3, Y3, X3 + dx3, Y3 + dy3, ref m_CurrentRectangle[2]) ||
                !FindIntersection(X3, Y3, X3 + dx3, Y3 + dy3, X0, Y0, X0 + dx0, Y0 + dy0, ref m_CurrentRectangle[3]))
            {
                return;
            }

            // Calculate the area.
            double Wx = m_CurrentRectangle[0].X - m_CurrentRectangle[1].X;
            double Wy = m_CurrentRectangle[0].Y - m_CurrentRectangle[1].Y;

            float W = (float)Math.Sqrt(Wx * Wx + Wy * Wy);

            double Hx = m_CurrentRectangle[1].X - m_CurrentRectangle[2].X;
            double Hy = m_CurrentRectangle[1].Y - m_CurrentRectangle[2].Y;

            double H = (float)Math.Sqrt(Hx * Hx + Hy * Hy);

            // The first rectangle built becomes the fallback result, with its corners 0 and 1 as
            // the edge points.
            if (m_BestRectangle == null)
            {
                m_BestRectangle = new XYZ[4];
                m_BestRectangle[0] = new XYZ(m_CurrentRectangle[0].X, m_CurrentRectangle[0].Y, ZCoord);
                m_BestRectangle[1] = new XYZ(m_CurrentRectangle[1].X, m_CurrentRectangle[1].Y, ZCoord);
                m_BestRectangle[2] = new XYZ(m_CurrentRectangle[2].X, m_CurrentRectangle[2].Y, ZCoord);
                m_BestRectangle[3] = new XYZ(m_CurrentRectangle[3].X, m_CurrentRectangle[3].Y, ZCoord);
                m_lastGoodXYZ1 = m_BestRectangle[0];
                m_lastGoodXYZ2 = m_BestRectangle[1];
            }
            if (Points[k1].IsAlmostEqualTo(neededPoint1) || Points[k1].IsAlmostEqualTo(neededPoint2))
            {
                if (Points[k].IsAlmostEqualTo(neededPoint1) || Points[k].IsAlmostEqualTo(neededPoint2))
                {
                    // Compare areas.
                    m_CurrentArea = W * H;
                    if (m_CurrentArea < m_BestArea)
                    {
                        // The edge points are refilled in corner order; with more than two
                        // matching corners, the second slot ends up holding the last one.
                        m_lastGoodXYZ1 = null;
                        m_lastGoodXYZ2 = null;
                        // Save this rectangle.
                        m_BestArea = m_CurrentArea;
                        // Both fields now share one array, so the loop's ZCoord rewrite also
                        // applies to the saved rectangle.
                        m_BestRectangle = m_CurrentRectangle;
                        for (int i11 = 0; i11 < m_CurrentRectangle.Length; ++i11)
                        {
                            XYZ p = new XYZ(m_CurrentRectangle[i11].X, m_CurrentRectangle[i11].Y, ZCoord);
                            if (edge.Distance(p) < 0.001)
                            {
                                if (m_lastGoodXYZ1 == null)
                                {
                                    m_lastGoodXYZ1 = p;
                                }
                                else
                                {
                                    m_lastGoodXYZ2 = p;
                                }
                            }
                            m_CurrentRectangle[i11] = new XYZ(m_CurrentRectangle[i11].X, m_CurrentRectangle[i11].Y, ZCoord);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find the intersection of two lines, each defined by a point and a direction vector.
        /// Find the intersection of the lines:
        /// (X, Y) = (X1, Y1) + t * (dx1, dy1)
        /// (X, Y) = (X2, Y2) + s * (dx2, dy2)
        /// Solve for t and s using Cramer's rule (http://mathworld.wolfram.com/CramersRule.html).
        /// </summary>
        private bool FindIntersection(double X1, double Y1, double X2, double Y2, double A1, double B1, double A2, double B2, ref XYZ intersect)
        {
            double eps = 0.001;

            double dx1 = X2 - X1;
            double dy1 = Y2 - Y1;
            double dx2 = A2 - A1;
            double dy2 = B2 - B1;

            // See if the lines are parallel.
            if (Math.Abs(dx2 * dy1 - dy2 * dx1) < eps)
            {
                return false;
            }
            double t1 = (dx1 * (B1 - Y1) + dy1 * (X1 - A1)) /
                (dx2 * dy1 - dy2 * dx1);
            double t2 = (dx2 * (Y1 - B1) + dy2 * (A1 - X1)) /
                (dy2 * dx1 - dx2 * dy1);
            // Example: line through (0,0),(1,0) and line through (2,-1),(2,0) give t2 = (0*1 +
            // 1*2)/(1*1 - 0*0) = 2, so the point is (2,0).
            double X = X1 + t2 * dx1;
            double Y = Y1 + t2 * dy1;
            // A null target, as in a newly allocated array, gets Z = 0.
            if (intersect != null)
            {
                intersect = new XYZ(X, Y, intersect.Z);
            }
            else
            {
                intersect = new XYZ(X, Y, 0);
            }
            return true;
        }

        /// <summary>
        /// Find the change in X and Y between point i and the point that follows it.
        /// </summary>
        private void FindDxDy(out double dx, out double dy, int i)
        {
            int i1 = (i + 1) % m_NumPoints;
            dx = Points[i1].X - Points[i].X;
            dy = Points[i1].Y - Points[i].Y;
        }

        public static List<XYZ> MakeConvexHull(List<XYZ> points)
        {
            // HullCull returns a new list, so the removals below leave the caller's list
            // untouched; an empty input throws inside GetMinMaxCorners.
            points = HullCull(points);

            //find lowest left point
            XYZ start = points[0];
            // The start is the lowest point by rounded Y, with ties going to the smaller rounded
            // X.
            foreach (XYZ p in points)
                if (p.Y.RoundTruncate() < start.Y.RoundTruncate() || (p.Y.RoundTruncate() == start.Y.RoundTruncate() && p.X.RoundTruncate() < start.X.RoundTruncate())) start = p;
            //make convex hull
            List<XYZ> hull = new List<XYZ>();
            hull.Add(start);
            points.Remove(start);

            double currentAngle = 0;
            do
            {
                // Angles use integer-truncated coordinates, so points in the same unit cell count
                // as coincident.
                int x = (int)hull[hull.Count - 1].X, y = (int)hull[hull.Count - 1].Y;
                // Find the point with maximal angle (to Ox)
                start = points[0];
                float bestAngle = 3600f, angle;
                foreach (XYZ p in points)
                {
                    angle = AngleValue(x, y, (int)p.X, (int)p.Y);
                    // Takes the smallest pseudo-angle not below the previous step's angle, walking
                    // counterclockwise with Y up. A coincident point scores 3600, equal to the
                    // initial bestAngle, so it is never picked.
                    if (angle >= currentAngle && bestAngle > angle)
                    {
                        bestAngle = angle;
                        start = p;
                    }
                }
                angle = AngleValue(x, y, (int)hull[0].X, (int)hull[0].Y);
                //Compare (with hull[0]) to find convex hull. I needed angles, so it's somewhat modified
                if (angle >= currentAngle && bestAngle >= angle) break;
                hull.Add(start);
                points.Remove(start);
                currentAngle = bestAngle;
            } while (points.Count != 0);
            return hull;
        }
        /// <summary>
        /// Remove from 'points' all the points that lies strictly (!) inside
        /// the rectangle defined by the bounding box of 'points'
        /// </summary>
        private static List<XYZ> HullCull(List<XYZ> points)
        {
            // Drops points strictly inside the inner box of the four extreme points; comparisons
            // rounded to three decimals keep points that lie on the box edge.
            RectangleF box = GetMinMaxBox(points);
            List<XYZ> result = new List<XYZ>();
            foreach (XYZ P in points)
            {
                XYZ Q = new XYZ(Math.Round(P.X, 3), Math.Round(P.Y, 3), Math.Round(P.Z, 3));
                if (Q.X <= Math.Round(box.Left, 3) || Q.X >= Math.Round(box.Right, 3) || Q.Y <= Math.Round(box.Top, 3) || Q.Y >= Math.Round(box.Bottom, 3))
                    result.Add(P);
            }
            return result;
        }

        /// <summary>
        /// Returns boundingBox for the given points
        /// </summary>
        private static RectangleF GetMinMaxBox(List<XYZ> points)
        {
            // Left and right take the inner of two candidate X values, top and bottom the inner of
            // two Y values. Example: for (0,0),(4,0),(0,4),(4,4),(2,2) the box spans 0 to 4 both
            // ways, so HullCull drops only (2,2).
            XYZ ul = XYZ.Zero, ur = ul, ll = ul, lr = ul;
            GetMinMaxCorners(points, ref ul, ref ur, ref ll, ref lr);

            double left = ul.X, top = ul.Y;
            if (top < ur.Y) top = ur.Y;
            double right = ur.X;
            if (right > lr.X) right = lr.X;
            double bottom = lr.Y;
            if (left < ll.X) left = ll.X;
            if (bottom > ll.Y) bottom = ll.Y;
            return new RectangleF((float)left, (float)top, (float)(right - left), (float)(bottom - top));
        }

        private static void GetMinMaxCorners(List<XYZ> points, ref XYZ ul, ref XYZ ur, ref XYZ ll, ref XYZ lr)
        {
            // The four picks maximise -x-y, x-y, y-x and x+y, which gives the extreme points in
            // the four diagonal directions.
            ul = points[0];
            ur = ul;
            ll = ul;
            lr = ul;
            foreach (XYZ pt in points)
            {
                if ((-pt.X - pt.Y) > (-ul.X - ul.Y)) ul = pt;
                if (((pt.X - pt.Y) > (ur.X - ur.Y))) ur = pt;
                if (((-pt.X + pt.Y) > (-ll.X + ll.Y))) ll = pt;
                if (((pt.X + pt.Y) > (lr.X + lr.Y))) lr = pt;
            }
        }

        private static float AngleValue(int x1, int y1, int x2, int y2)
        {
            // Pseudo-angle from +X in degrees, without trigonometry: (1,0) gives 0, (0,1) gives
            // 90, (-1,0) gives 180, (0,-1) gives 270. Equal points give 40*90 = 3600.
            float xDiff = x2 - x1;
            float yDiff = y2 - y1;
            float xDiffAbs = Math.Abs(xDiff);
            float yDiffAbs = Math.Abs(yDiff);
            float val;

            if (xDiffAbs + yDiffAbs == 0) val = 40; // to make vertical review after all horizontals
            else val = yDiff / (xDiffAbs + yDiffAbs);

            if (xDiff < 0)
            {
                val = 2 - val;
            }
            else if (yDiff < 0)
            {
                val = 4 + val;
            }
            return (val * 90);
        }
    }
}
