/*
 * Outlines of the openings cut into a host's face, as ExtendedOutline holds them: the box round a
 * closed profile and the points it was taken from (GetWidthAndHeight and GetLocationPoint work
 * from those points), and the stable references of the host's edges that bound an opening, from
 * which ExtendedOutline.GenerateProfileUid makes the opening's uid when none was set.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Utilities
{
    public static class OpeningProfilesUtilities
    {
        /// <summary>The outline of a closed profile: the box round its curves' end points, and those points.</summary>
        public static ExtendedOutline GetOutlineho(this List<Curve> profile)
        {
            var points = new List<XYZ>();
            foreach (var curve in profile.Where(x => x != null))
            {
                points.Add(curve.GetEndPoint(0));
                points.Add(curve.GetEndPoint(1));
            }
            if (points.Count == 0)
            {
                return new ExtendedOutline();
            }
            var outline = new Outline(points[0], points[0]);
            points.Skip(1).ToList().ForEach(outline.AddPoint);
            return new ExtendedOutline(outline) { PointsInOutline = points };
        }

        /// <summary>Records the stable reference of one of the host's edges bounding the opening (once).</summary>
        public static void SetStableReference(Element host, ExtendedOutline outline, Edge edge)
        {
            var reference = edge?.Reference?.ConvertToStableRepresentation(host.Document);
            if (string.IsNullOrEmpty(reference))
            {
                return;
            }
            outline.EdgeStableReferences ??= new List<string>();
            if (!outline.EdgeStableReferences.Contains(reference))
            {
                outline.EdgeStableReferences.Add(reference);
            }
        }

        /// <summary>
        /// The openings in the face: every edge loop but the longest (the face's own boundary), each as
        /// its outline with the stable references of its edges.
        /// </summary>
        public static List<ExtendedOutline> GetWallOpeningsOutlines(Face face, Element host)
        {
            var result = new List<ExtendedOutline>();
            if (face == null)
            {
                return result;
            }
            var loops = face.EdgeLoops.Cast<EdgeArray>().ToList();
            var outer = loops.OrderByDescending(x => x.Cast<Edge>().Sum(e => e.ApproximateLength)).FirstOrDefault();
            foreach (var loop in loops.Where(x => !ReferenceEquals(x, outer)))
            {
                var edges = loop.Cast<Edge>().ToList();
                var outline = GetOutlineho(edges.Select(x => x.AsCurve()).ToList());
                edges.ForEach(x => SetStableReference(host, outline, x));
                result.Add(outline);
            }
            return result;
        }
    }
}
