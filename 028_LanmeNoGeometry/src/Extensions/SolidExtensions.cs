/*
 * Face lists of solids as extension methods: the faces of one solid, or of several solids in turn,
 * and the edges of several solids as curves; curves trimmed by a solid.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Geometry.Extensions
{
    public static partial class SolidExtensions
    {
        public static List<Face> GetFaces(this Solid solid)
        {
            return FaceUtils.GetFacesAll(solid);
        }

        public static List<Face> GetFaces(this IEnumerable<Solid> solids)
        {
            return solids.Where(s => s != null).SelectMany(FaceUtils.GetFacesAll).ToList();
        }

        public static List<Curve> GetCurves(this IEnumerable<Solid> solids)
        {
            return solids.Where(s => s != null).SelectMany(s => s.Edges.AsCurves()).ToList();
        }

        /// <summary>The pieces of the curve inside (or outside, by the mode) the solid; none when they can't be found.</summary>
        public static List<Curve> TrimCurveBySolid(this Solid solid, Curve curve, SolidCurveIntersectionMode mode)
        {
            if (solid == null || curve == null)
            {
                return new List<Curve>();
            }

            try
            {
                return solid.IntersectWithCurve(curve, new SolidCurveIntersectionOptions { ResultType = mode }).ToList();
            }
            catch
            {
                return new List<Curve>();
            }
        }

        public static List<Curve> TrimCurvesBySolid(this Solid solid, List<Curve> curves, SolidCurveIntersectionMode mode)
        {
            return curves.SelectMany(c => solid.TrimCurveBySolid(c, mode)).ToList();
        }

        /// <summary>Whether the whole curve lies inside the solid.</summary>
        public static bool IsCurveInsideSolid(this Solid solid, Curve curve)
        {
            var inside = solid.TrimCurveBySolid(curve, SolidCurveIntersectionMode.CurveSegmentsInside);
            return inside.Count > 0 && System.Math.Abs(inside.Sum(c => c.Length) - curve.Length) < 0.0001;
        }
    }
}
