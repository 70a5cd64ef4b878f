/*
 * The points where a line really meets other lines, as the nailing of sidings and nailers (003) asks.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry
{
    public static partial class IntersectionUtils
    {
        /// <summary>
        /// Every point the line shares with one of the lines, each once, leaving out the given point;
        /// empty when the line meets none of them.
        /// </summary>
        public static List<XYZ> FindLineIntersectionsReal(Line line, List<Line> lines, XYZ excludePoint = null)
        {
            List<XYZ> result = new List<XYZ>();
            if (line == null || lines == null)
                return result;
            foreach (Line other in lines)
            {
                foreach (XYZ p in GetIntersectPointsReal(line, other))
                {
                    if (excludePoint == null || !p.IsAlmostEqualTo(excludePoint))
                        AddDistinct(result, p);
                }
            }
            return result;
        }
    }
}
