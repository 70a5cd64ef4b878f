/*
 * Face lists of solids as extension methods: the faces of one solid, or of several solids in turn,
 * and the edges of several solids as curves.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Geometry.Extensions
{
    public static class SolidExtensions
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
    }
}
