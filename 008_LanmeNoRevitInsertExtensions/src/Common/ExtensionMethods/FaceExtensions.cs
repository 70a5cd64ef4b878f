/*
 * A Revit face's edges as curves, and its outside loops: the loops that run counterclockwise about
 * the face's normal (the holes run the other way).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class FaceExtensions
    {
        public static IEnumerable<Curve> GetFaceEdges(this Face face)
        {
            foreach (EdgeArray loop in face.EdgeLoops)
            {
                foreach (Edge edge in loop)
                {
                    yield return edge.AsCurve();
                }
            }
        }

        public static IEnumerable<CurveLoop> GetOutsideLoops(this Face face)
        {
            var normal = face.GetNormal();
            var loops = face.GetLoops();
            return normal == null ? loops : loops.Where(l => l.IsCounterclockwise(normal));
        }
    }
}
