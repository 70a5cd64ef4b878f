/*
 * Splits a profile by planes. A plane may cross a profile that isn't convex more than once, so it
 * may cut out several pieces (contours) at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.SplitExtentions.SplitBusinessLogic
{
    public static class ProfileByVectorsSplitUtils
    {
        /// <summary>
        /// The pieces the planes cut the profile into: each plane crosses the contour at points
        /// that, taken in order across the profile, pair into the split lines inside it. Without a
        /// plane that crosses it the profile comes back whole.
        /// </summary>
        public static List<ProfileByVectors> SplitProfileByPlaneManyContours(ProfileByVectors profile, List<Plane> planes, DocumentContainer docH)
        {
            if (profile == null || planes == null)
                return new List<ProfileByVectors> { profile };
            List<Curve> splitLines = new List<Curve>();
            foreach (Plane plane in planes.Where(p => p != null))
            {
                XYZ across = plane.Normal.CrossProduct(profile.P.Normal);
                List<XYZ> points = PointUtils.GetDistinctPoints(profile.ContourLoop.SelectMany(c => IntersectionUtils.CurvePlaneIntersections(c, plane)))
                    .SortPointsInDirection(across);
                for (int i = 0; i + 1 < points.Count; i += 2)
                {
                    Line line = LineUtils.NewLineBound(points[i], points[i + 1]);
                    if (line != null)
                        splitLines.Add(line);
                }
            }
            return ProfileByVectorsAnalyzer.SplitProfileByCurves(profile, splitLines, docH.Doc);
        }
    }
}
