/*
 * Any cut left over on a panel, milled along its outline: the edges its faces leave on the side
 * it opens on (the cut's own side first), down to the depth its faces reach from there.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ProfileCutParsers
{
    /// <summary>
    /// Works as a fallback. It takes the outline of a cut's faces on a long side as a contour to
    /// mill, and returns the first side that gives one.
    /// </summary>
    public class ContoursOnBoundaryFacesCutParser : ICutParser
    {
        private DocumentContainer _docH;

        public ContoursOnBoundaryFacesCutParser(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                // All edges of all cut faces are gathered once. Each candidate side then keeps
                // only those lying on its plane.
                var edges = cut.CutFaces.SelectMany(f => f.EdgesAllAsCurves).ToList();
                // The cut's own side is listed first so that it is tried first. The filter below
                // drops it when it is not a long side, and if it is a long side it appears twice,
                // giving the same result both times.
                var sides = new List<CutPosition> { cut.Position, CutPosition.TopSide, CutPosition.TableSide, CutPosition.FenceSide, CutPosition.FenceOpSide };
                foreach (var position in sides.Where(s => s is CutPosition.TopSide or CutPosition.TableSide or CutPosition.FenceSide or CutPosition.FenceOpSide))
                {
                    var plane = beamM.BP.GetBoundingPlaneByPosition(position);
                    // Edges count as on the side when they lie within 0.001 of its plane.
                    var contour = edges.FindAll(c => PlaneUtils.IsCurveOnPlane(plane, c, 0.001));
                    beamM.BP.FindLeftRightSidePlanesForCutPossition(position, out Plane leftPlane, out Plane rightPlane);
                    // A side with no edges on it, or with no right side plane to measure from, is
                    // skipped.
                    if (contour.Count == 0 || rightPlane == null)
                        continue;

                    // The loop is chained from the first contour edge. It is used only when it
                    // takes in every edge; otherwise the edges are kept unordered.
                    var loop = CurvesAnalyzer.FindContourLoop(contour[0], contour);
                    // Tessellated points cover curved edges, so the minimum distances below take
                    // arcs into account and not only endpoints.
                    var points = contour.SelectMany(c => c.Tessellate()).ToList();
                    XYZ deepestPoint = null;
                    var depth = CutParsingHelperUtils.CalculateDepth(cut.CutFaces, plane, ref deepestPoint);
                    var oppositePlane = beamM.BP.GetBoundingPlaneByPosition(CutInfo.GetOpositePosition(position));

                    var result = new ProfileContourCut(cut)
                    {
                        Type = CutType.ProfileCotour,
                        Position = position,
                        ProfileCurves = loop.Count == contour.Count ? loop : contour,
                        CutDepth = depth,
                        DepthPoint = deepestPoint,
                        GoesThrough = depth >= plane.DistanceTo(oppositePlane.Origin) - 0.001,
                        CutPositionPlane = plane,
                        LeftSidePlane = leftPlane,
                        RightSidePlane = rightPlane,
                        XDistancePlane = beamM.BP.StartPlaneForDistance,
                        YDistancePlane = rightPlane,
                        ZDistancePlane = plane,
                        BP = beamM.BP,
                        DistanceFromStart1 = points.Min(p => CutParsingHelperUtils.DistanceFromStart(p, beamM.BP.StartPlaneForDistance)),
                        DistanceFromReferenceSide = points.Min(p => rightPlane.DistanceTo(p)),
                    };
                    return new List<ICut> { result };
                }
            }
            catch
            {
            }
            return new List<ICut>();
        }
    }
}
