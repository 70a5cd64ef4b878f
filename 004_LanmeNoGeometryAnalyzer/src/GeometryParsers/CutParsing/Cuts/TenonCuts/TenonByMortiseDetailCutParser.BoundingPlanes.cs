/*
 * A member carrying tenons (CutType.Tenon) reaches their tips: each such end is bounded where the
 * tenon ends, CNC Depth beyond the detail's point (the middle of the shoulder) out of the member,
 * whether the member was modelled up to the shoulder or on into the mortised member.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    public partial class TenonByMortiseDetailCutParser
    {
        /// <summary>
        /// The member's bounding planes with the left or right end plane nearest each tenon's point
        /// moved to the tenon's tip (changed in place; distances measured from a moved end are
        /// measured from its new plane).
        /// </summary>
        public static BoundingPlanes CorrectLeftRightBoundingPlanes(IParsedElement beam)
        {
            var bp = beam?.BP;
            if (bp?.Left == null || bp.Right == null || beam.InitialCutouts == null)
                return bp;

            foreach (var cut in beam.InitialCutouts.Where(x => x.Type == CutType.Tenon))
            {
                var detail = cut.CuttingElement as FamilyInstance;
                var point = detail?.GetLocationPointByConnector();
                if (point == null)
                    continue;

                double depth = detail.GetParameter_InstanceOrType("CNC Depth").GetParameterValueAsDoubleNotNullable();
                bool onLeft = point.DistanceTo(bp.Left) < point.DistanceTo(bp.Right);
                var endPlane = onLeft ? bp.Left : bp.Right;
                var otherEnd = onLeft ? bp.Right : bp.Left;

                // Out of the member: away from the other end.
                var outward = endPlane.Normal.Normalize();
                if ((point - otherEnd.Origin).DotProduct(outward) < 0)
                    outward = outward.Negate();

                var tipPlane = Plane.CreateByNormalAndOrigin(endPlane.Normal, point + outward * depth);
                if (ReferenceEquals(bp.StartPlaneForDistance, endPlane))
                    bp.StartPlaneForDistance = tipPlane;
                if (ReferenceEquals(bp.EndPlaneForDistance, endPlane))
                    bp.EndPlaneForDistance = tipPlane;
                if (onLeft)
                    bp.Left = tipPlane;
                else
                    bp.Right = tipPlane;
            }

            return bp;
        }
    }
}
