/*
 * Produces a part's outline on the datum plane. Roof-hosted parts are handed to the
 * clean-cut-plane provider. For other parts, every face edge is projected onto the datum plane,
 * split where edges cross, and reduced to the edges that form loops before
 * ProfileByVectorsAnalyzer builds the profile. Inner loops are then dropped when a long line along
 * the plane normal, through the loop centre or through points just inside its edges, hits a part
 * face that faces against the normal. Any exception makes Provide return null.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.PartProfileProvider
{
    public class PartProfileByVectorsProvider : IPartProfileByVectorsProvider
    {
        private DocumentContainer _docH;

        public PartProfileByVectorsProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public ProfileByVectors Provide(PartParserArgs item)
        {
            ProfileByVectors result = null;
            try
            {
                if (item.PartHost is RoofBase)
                {
                    result = new PartProfileByVectorsProviderByCleanCutPlanesIntersections(_docH).Provide(item);
                }
                else
                {
                    Transform t;
                    List<Face> partFaces = item.P.GetFacesAll(out t, true);
                    // A null or empty face list leaves result null.
                    if (!partFaces.IsNullOrEmptyIList())
                    {
                        List<Curve> curves = new List<Curve>();
                        partFaces.ForEach(x => x.GetEdgesAsCurves().ForEach(cur =>
                        {
                            // Edges whose projection comes back null are skipped, so only curves
                            // lying in the datum plane go on to the loop search.
                            Curve newCur = cur.CurveProjectionOnPlane(item.DatumPlane);
                            if (newCur != null)
                            {
                                curves.Add(newCur);
                            }
                        }));
                        curves = curves.RemoveDuplicates();
                        // Splitting at intersections, within the application's short curve
                        // tolerance, turns every crossing into a shared endpoint, which the
                        // end-to-end connection checks below rely on.
                        List<Curve> curvesDivided = curves.DivideCurvesByIntersections(_docH.Doc.Application.ShortCurveTolerance);
                        if (!curvesDivided.IsNullOrEmptyIList())
                        {
                            curvesDivided = curvesDivided.Distinct();
                            curvesDivided = curvesDivided.ConnectecConnectedParallelCurves();
                            curves.Clear();
                            // A curve is kept when more than one curve joins its ends, or when it
                            // and its neighbours close a loop. For example, a segment touched by a
                            // single other segment that does not close with it is dropped as a
                            // dangling edge.
                            curvesDivided.ForEach(curr =>
                            {
                                List<Curve> connectedCurvesOnEndsOfCurve = curvesDivided.GetConnectedCurvesOnEndsOfCurve(curr);
                                List<Curve> loop = new List<Curve>() { curr };
                                loop.AddRange(connectedCurvesOnEndsOfCurve ?? new List<Curve>());
                                if ((connectedCurvesOnEndsOfCurve?.Count > 1) || loop.IsClosedLoop())
                                    curves.Add(curr);
                            });
                            curves = curves.RemoveDuplicates();
                            ProfileByVectors res = ProfileByVectorsAnalyzer.GetProfileByVectors(curves, item.DatumPlane, item.PV, false, _docH.Doc);
                            if (!res.InnerClosedLoops.IsNullOrEmptyIList())
                            {
                                List<List<Curve>> innerClosedLoopsForRemove = new List<List<Curve>>();
                                Autodesk.Revit.DB.XYZ planeDir = item.DatumPlane.Normal;
                                // Only faces whose normal equals the negated datum normal count as
                                // material that can cover an opening.
                                List<Face> pFaces = partFaces.FindAll(x => x.GetNormal().AreEqual(planeDir.Negate()));
                                if (!pFaces.IsNullOrEmptyIList())
                                {
                                    res.InnerClosedLoops.ForEach(ic =>
                                    {
                                        Autodesk.Revit.DB.XYZ icCenter = ic.GetCenter();
                                        // This line reaches 100000 units to each side of the loop
                                        // centre along the normal. If it hits any such face,
                                        // material lies over the opening and the loop is marked
                                        // for removal.
                                        List<Face> intersected = LineUtils.NewLineBound(icCenter + (planeDir * 100000), (icCenter + (planeDir.Negate() * 100000))).GetIntersectingFaces(pFaces);
                                        if (!intersected.IsNullOrEmptyIList())
                                        {
                                            innerClosedLoopsForRemove.Add(ic);
                                        }
                                        else
                                        {
                                            // When the centre is not covered, each edge midpoint
                                            // is nudged inward and tested the same way. The first
                                            // hit marks the loop and stops the edge scan.
                                            foreach (Curve icc in ic)
                                            {
                                                // A failure on one edge is swallowed, and the next
                                                // edge is still tried.
                                                try
                                                {
                                                    XYZ mp = icc.MiddlePoint();
                                                    XYZ vector = null;
                                                    // Arcs take their nudge direction from the arc
                                                    // center. Other curves use the negated direction
                                                    // from the loop centre to the curve.
                                                    if (icc is Arc)
                                                        vector = (icc as Arc).Center.GetVector(icCenter);
                                                    else
                                                        vector = icCenter.DirectionToLine(icc)?.Negate();
                                                    if (vector != null)
                                                    {
                                                        // Straight edges move 0.00985, while arcs move
                                                        // 0.00985 plus 0.013123359580052493.
                                                        double dist = 0.00985;
                                                        if (icc is Arc)
                                                            dist += 0.013123359580052493;
                                                        mp += vector * dist;
                                                        if (!LineUtils.NewLineBound(mp + (planeDir * 100000), (mp + (planeDir.Negate() * 100000))).GetIntersectingFaces(pFaces).IsNullOrEmptyIList())
                                                        {
                                                            innerClosedLoopsForRemove.Add(ic);
                                                            break;
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    });
                                }

                                // Marked loops are removed from InnerLoops by AreEqual comparison,
                                // so the loops that remain are the openings not covered by
                                // material.
                                res.InnerLoops.RemoveAll(inner => innerClosedLoopsForRemove.Any(x => inner.AreEqual(x)));
                            }
                            // This runs after the removal, so only the loops that were kept are
                            // made contiguous.
                            ProfileByVectorsAnalyzer.MakeCurvesContiguous(res, true);
                            result = res;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return result;
        }
    }
}
