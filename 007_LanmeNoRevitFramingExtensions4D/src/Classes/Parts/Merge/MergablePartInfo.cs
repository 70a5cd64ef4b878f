/*
 * A part that may be merged with its neighbours, with its face profile split into bottom, top and
 * side curves (in the frame's left-to-right and bottom-to-top directions). Two parts can be merged
 * when they share a whole edge: one's top is the other's bottom, or one's right side is the other's
 * left side.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class MergablePartInfo
    {
        public MergablePartInfo(Part part, ProfileCurveModel partProfile)
        {
            Part = part;
            PartProfile = partProfile;
        }

        public Part Part { get; }

        public ProfileCurveModel PartProfile { get; }

        /// <summary>The other part stands on this one's top with the same bottom edge as this one's top edge.</summary>
        public bool CanMergePartOnTop(MergablePartInfo other)
        {
            return other != null && AreSameEdge(PartProfile.TopCurves, other.PartProfile.BottomCurves);
        }

        /// <summary>The other part lies at this one's right with the same left edge as this one's right edge.</summary>
        public bool CanMergePartOnSide(MergablePartInfo other)
        {
            return other != null && AreSameEdge(PartProfile.RightSideCurves, other.PartProfile.LeftSideCurves);
        }

        private static bool AreSameEdge(List<Curve> edge, List<Curve> otherEdge)
        {
            if (edge == null || otherEdge == null || edge.Count == 0 || otherEdge.Count == 0)
            {
                return false;
            }

            var ends = GetEdgeEnds(edge);
            var otherEnds = GetEdgeEnds(otherEdge);
            return ends[0].IsAlmostEqualTo(otherEnds[0]) && ends[1].IsAlmostEqualTo(otherEnds[1])
                   || ends[0].IsAlmostEqualTo(otherEnds[1]) && ends[1].IsAlmostEqualTo(otherEnds[0]);
        }

        // The two outermost points of an edge, along the direction of its first curve.
        private static XYZ[] GetEdgeEnds(List<Curve> edge)
        {
            var direction = (edge[0].GetEndPoint(1) - edge[0].GetEndPoint(0)).Normalize();
            var points = edge.SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).OrderBy(p => p.DotProduct(direction)).ToList();
            return new[] { points.First(), points.Last() };
        }
    }
}
