/*
 * Finds the profile curve endpoint nearest a given point, first dropping the point to the
 * profile's lowest Z unless told not to; with useBestEdgePoint, the nearest point anywhere on the
 * profile's curves.
 */
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile
{
    public class ProfileUtilities
    {
        public static XYZ GetClosestPoint(CurveArray profile, XYZ point, bool recalulateZByProfile = true, bool useBestEdgePoint = false)
        {
            if (recalulateZByProfile)
            {
                var smallestProfileZ = CurveArrayUtils.FindSmallestZ(profile);
                point = PointUtils.GetXYZWithZ(point, smallestProfileZ);
            }

          // Starts at double.MaxValue so the first endpoint always wins; an empty profile returns
          // the input point, already moved to the lowest Z if the flag is set.
          double  distTo= double.MaxValue;
            XYZ closestPoint = point;
            double tempDist = 0;
            foreach (Curve c in profile)
            {
                // Ties keep the endpoint found first because the test is strictly less; a curve
                // that throws is skipped from that point on.
                try
                {
                    if (useBestEdgePoint)
                    {
                        XYZ onEdge = c.Project(point)?.XYZPoint;
                        if (onEdge != null && onEdge.DistanceTo(point) < distTo)
                        {
                            distTo = onEdge.DistanceTo(point);
                            closestPoint = onEdge;
                        }
                        continue;
                    }
                    tempDist = CurveUtils.GetEndPoint(c, 0).DistanceTo(point);
                    if (tempDist < distTo)
                    {
                        distTo = tempDist;
                        closestPoint = CurveUtils.GetEndPoint(c, 0);
                    }
                    tempDist = CurveUtils.GetEndPoint(c, 1).DistanceTo(point);
                    if (tempDist < distTo)
                    {
                        distTo = tempDist;
                        closestPoint = CurveUtils.GetEndPoint(c, 1);
                    }
                }
                catch { }
            }

            return closestPoint;
        }
    }
}
