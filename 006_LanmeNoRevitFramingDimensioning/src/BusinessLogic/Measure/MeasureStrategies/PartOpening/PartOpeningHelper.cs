/*
 * Reduces a set of part face measurements to the part edges that lie on opening loops. Each
 * remaining part is traced to its top parent part. That parent's front face yields its inner loops
 * and its virtual closed door loops. Every loop is then matched against the edges of every input
 * measurement. Each loop that matched at least one edge becomes one new measurement holding all of
 * its matched edges.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;


namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.PartOpening
{
    public class PartOpeningHelper
    {
        /// <summary>
        /// Leaves only those faces that belong to the opening loop of a part that has openings in it.
        /// </summary>
        public List<ElementWithFaceMeasure> LeaveOnlyOpeningLoopFaceReferences(List<ElementWithFaceMeasure> elementsWithFaces, double offset = 0.0164042)
        {
            // Any exception inside the try is swallowed, so the caller gets whatever loops were
            // turned into measurements before the failure, possibly none; an empty input list
            // gives an empty result.
            var res = new List<ElementWithFaceMeasure>();
            try
            {
                // This mutates the caller's list: measurements of excluded or split parts are
                // removed from it, not just skipped here.
                elementsWithFaces.RemoveAll(x => PartUtilities.IsPartExcluded(x.Element.Instance as Part) || PartUtilities.IsPartSplit(x.Element.Instance as Part));
                // Several measured parts may share one top parent; DistinctByExt by id makes each
                // parent's front face processed once, so its loops are not added twice.
                var parts = elementsWithFaces.Select(x => PartUtilities.GetPartsMostParentPart(x.Element.Instance as Part)).Where(x => x != null).DistinctByExt(x => x.Id);
                var loops = new List<List<Curve>>();
                foreach (var part in parts)
                {
                    // The view direction of the first remaining measurement is used for every
                    // parent part, so all inputs are expected to share one view.
                    var frontFace = PartUtilities.GetPartFrontFace(elementsWithFaces[0].ViewDirection, part);
                    var innerLoops = BaseProfileManager.CalculateInnerLoopsFromFace(frontFace);
                    loops.AddRange(innerLoops);
                    // The right and up directions also come from the first measurement, and the
                    // door loops are built in that frame.
                    var upDirection = elementsWithFaces.FirstOrDefault().UpDirection;
                    var profile = ProfileCurveUtils.GetFaceProfileModel(frontFace, elementsWithFaces.FirstOrDefault().RightDirection, upDirection, true);
                    var virtualClosedLoops = ProfileCurveUtils.CalculateDoorVirtualClosedLoops(profile, upDirection, true);
                    loops.AddRange(virtualClosedLoops);
                }
                
                // Every loop is compared with the edges of every measurement, so the work grows as
                // loops times measurements times edges.
                foreach (var loop in loops)
                {
                    var faces = new List<EdgeWithTransform>();
                    ElementWithFaceMeasure firstMeasurement = null;
                    foreach (var elementWithFaces in elementsWithFaces)
                    {
                        var edges = GetEdgesEqualToLoopCurves(loop, elementWithFaces.FacesMeasure.GetEdgesWithTransform(), offset);
                        // The first measurement with at least one matching edge supplies the
                        // element, the directions and the base face of the merged result; matching
                        // edges from later measurements are still added under it.
                        if (edges.Any() && firstMeasurement == null)
                        {
                            firstMeasurement = elementWithFaces;
                        }
                        faces.AddRange(edges);
                    }
                    if (faces.Any())
                    {
                        var tempRightDirection = firstMeasurement.RightDirection;
                        var tempUpDirection = firstMeasurement.UpDirection;
                        // One result per matched loop: a FaceSystemMeasure holding a single
                        // FilteredFaceEdgesMeasure over the first face of the first matching
                        // measurement, limited to the matched edges and given an identity
                        // transform.
                        res.Add(new ElementWithFaceMeasure(firstMeasurement.Element, tempRightDirection, tempUpDirection, new FaceSystemMeasure(new List<FaceMeasure>
                                                                                                   {
                                                                                                       new FilteredFaceEdgesMeasure((firstMeasurement.FacesMeasure as FaceSystemMeasure).FaceMeasures.FirstOrDefault()?.Face,
                                                                                                                                    Transform.Identity ,tempRightDirection, tempUpDirection, faces)
                                                                                                   }, tempRightDirection, tempUpDirection)));
                    }
                }
            }
            catch
            {
                // ignored
            }

            return res;
        }

        /// <summary>
        /// True when at least one loop contains a curve that matches an edge of the face by the
        /// rules of IsAnyCurveEqualToFaceEdge; an empty loop list gives false.
        /// </summary>
        public static bool IsFaceBelongingToLoops(List<List<Curve>> closedLoops, Face face)
        {
            return closedLoops.Any(loop => IsAnyCurveEqualToFaceEdge(loop, face));
        }
        public static bool IsAnyCurveEqualToFaceEdge(List<Curve> curves, Face face)
        {
            try
            {
                var edgesAsCurves = face.GetEdgesAsCurves();
                // An edge matches when it equals a curve in either direction within 0.0001, or
                // when it passes IsCurvesSubsetOrEqual against it; any exception while reading or
                // comparing edges yields false.
                return edgesAsCurves.Any(edgeCurve => curves.Any(curve => 
                                                                     edgeCurve.AreEqualInAnyDirection(curve, 0.0001) ||
                                                                     edgeCurve.IsCurvesSubsetOrEqual(curve)));
            }
            catch
            {
                // ignored
            }
            return false;
        }

        /// <summary>
        /// Returns the part edges that match any curve of the loop; the offset lets edges that lie
        /// beside the loop, rather than on it, still match. An edge whose comparison throws does not
        /// match; on any other exception the result is empty.
        /// </summary>
        public static IEnumerable<EdgeWithTransform> GetEdgesEqualToLoopCurves(List<Curve> curves, IEnumerable<EdgeWithTransform> partEdges, double offset)
        {
            try
            {
                // ToList materializes the query inside the try, so exceptions from enumerating the
                // edges are caught here rather than later, when the caller enumerates.
                return partEdges.Where(partEdge =>
                {
                    try
                    {
                        return curves.Any(curve =>
                        {
                            var partEdgeCurve = partEdge?.Edge?.AsCurve();
                            var distance = partEdgeCurve.GetDistanceBetweenParallelLines(curve);
                            // An edge within 0.01 of parallel and no farther than offset from the loop
                            // curve is replaced by its projection onto that curve, so an edge slightly
                            // set back from the loop can compare as equal; if the projection returns
                            // null, the raw edge is kept.
                            if (partEdgeCurve.AreParallel(curve, 0.01)
                                && distance.IsLessOrEqual(offset))
                            {
                                var curveProjected = partEdgeCurve.LineProjectationOnLine(curve);
                                if (curveProjected != null)
                                {
                                    partEdgeCurve = curveProjected;
                                }
                            }
                            // The final test still uses the tight 0.0001 tolerance or the
                            // IsOneCurveFullyOnAnother check, so only the projection step applies the
                            // looser offset.
                            return partEdgeCurve.AreEqualInAnyDirection(curve, 0.0001) ||
                                   curve.IsOneCurveFullyOnAnother(partEdgeCurve);
                        });
                    }
                    catch
                    {
                        return false;
                    }
                }).ToList();
            }
            catch
            {
                // ignored
            }
            return Enumerable.Empty<EdgeWithTransform>();
        }
    }
}
