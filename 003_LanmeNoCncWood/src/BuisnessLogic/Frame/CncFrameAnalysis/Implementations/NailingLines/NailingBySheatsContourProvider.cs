/*
 * Produces CNC nailing lines for a sheathing layer by following each sheathing part's contour
 * edges and its sheet center lines. Provide checks its arguments and builds nailing data, then
 * CalculateLayerPartsNailingInfo merges each part's solids. It projects every profile edge onto
 * the nail-to plane, clips it to the part, offsets it inward and cuts back its ends, then adds
 * center lines taken from the parsed sheet. All offsets are read from the current layer's nailing
 * configuration, and the inward direction is checked against the part's front face. Lines are
 * projected onto the nailing plane, parts are sorted by bottom-left point, and exceptions at every
 * level are swallowed into null or empty results.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines
{
    public class NailingBySheatsContourProvider : INailingLinesProvider
    {
        /// <summary>
        /// Held only to read the application's ShortCurveTolerance, which sizes the inward probe
        /// step and the minimum usable line length.
        /// </summary>
        private DocumentContainer _docH;

        public NailingBySheatsContourProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns null when Host, Layer, Config or CurrentLayerConfig is missing, when no nailing
        /// data or part info results, when filtering removes every part, or on any exception;
        /// otherwise one result with the layer configuration and all parts' curves concatenated in
        /// part order.
        /// </summary>
        public NailingLinesProviderResult Provide(NailingLinesProviderArgs item)
        {
            try
            {
                if (item?.Host != null)
                {
                    if (item?.Layer != null)
                    {
                        if (item?.Config != null)
                        {
                            if (item?.CurrentLayerConfig != null)
                            {
                                CurrentCncNailingConfiguration currentLayerConfig = item.CurrentLayerConfig;

                                // The nailing data supplies the parts, the nail-to plane, the
                                // nailing plane, the parsed layer and the configuration used by
                                // every later step; default here is null for this reference type.
                                NailingData nailingData = NailingData.InitNailingForSheathing(item);
                                if (nailingData == null)
                                {
                                    return default;
                                }

                                List<PartNailingInfo> currentListNailingInfo = CalculateLayerPartsNailingInfo(item.Host, nailingData);

                                if (currentListNailingInfo.IsEmpty())
                                {
                                    return null;
                                }

                                // Parts matched by the filter are removed, so the filter lists
                                // exclusions; an EmptyFilter is skipped without testing any part.
                                if (item.Config?.NailingPartsFiltering != null && !(item.Config.NailingPartsFiltering is EmptyFilter<Element>))
                                {
                                    currentListNailingInfo.RemoveAll(x => item.Config.NailingPartsFiltering.Belongs(x.PartInfo.Part));
                                }
                                
                                // Filtering can leave the list empty, in which case control falls
                                // through to return null.
                                if (!currentListNailingInfo.IsNullOrEmptyIList())
                                {
                                    List<NailingCurve> resultNailings = new List<NailingCurve>();

                                    foreach (PartNailingInfo itemNND in currentListNailingInfo)
                                    {
                                        // Curves are appended part by part, so the output keeps
                                        // the bottom-left part order from
                                        // CalculateLayerPartsNailingInfo, while the calculator
                                        // orders each part's own curves using the frame vectors.
                                        resultNailings.AddRange(CncNailingCalculator.GetNailingCurvesSorted(itemNND, item.Host.FrameVectors));
                                    }

                                    return new NailingLinesProviderResult()
                                    {
                                        AppliedCncNailingConfiguration = currentLayerConfig,
                                        NailCurves = resultNailings
                                    };
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Builds contour and center nailing sources for each part, skipping parts that fail or
        /// yield nothing, and returns them sorted by part bottom-left point, or null when no part
        /// yields a line.
        /// </summary>
        private List<PartNailingInfo> CalculateLayerPartsNailingInfo(IParsedHost frame, NailingData nailingData)
        {
            try
            {
                XYZ planeNormal = nailingData.NailingPlane.Normal;

                List<PartNailingInfo> listNailingInfo = new List<PartNailingInfo>();

                FrameVectors fv = frame.FrameVectors;
                // Part analysis uses the frame vectors with the nailing plane normal as the
                // analysis direction.
                var partAnalysisItems = PartsAnalysisInfoBuilder.Create(fv)
                                                                .SetAnalysisNormal(planeNormal)
                                                                .Build(nailingData.Parts, true);

                foreach (PartAnalysisInfo partInfo in partAnalysisItems)
                {
                    try
                    {
                    List<Solid> partSolids = partInfo.Part.GetVisibleNotEmptySolids(Transform.Identity);
                    if (!partSolids.IsNullOrEmptyIList())
                    {
                        // Several visible solids of one part are merged by repeated union into one
                        // solid, which later clips both edge and center lines; a part with no
                        // solids is skipped.
                        Solid resultPartSolids = partSolids[0];
                        for (int i = 1; i < partSolids.Count; i++)
                        {
                            resultPartSolids = BooleanOperationsUtils.ExecuteBooleanOperation(resultPartSolids, partSolids[i], BooleanOperationsType.Union);
                        }

                        var solidFaces = resultPartSolids.GetSolidFaces();
                        if (!solidFaces.IsNullOrEmptyIList())
                        {
                            // Only non-cylindrical faces whose normal equals the nailing plane
                            // normal are kept; the list serves purely as a gate, so a part with no
                            // face turned toward the nailing plane gets no lines.
                            solidFaces.RemoveAll(x => x is CylindricalFace || !x.GetNormal().IsVectorsEqual(planeNormal));
                            if (!solidFaces.IsNullOrEmptyIList())
                            {
                                // The sheathing edge offset also acts as a minimum length: clipped
                                // segments not longer than it are ignored.
                                double offsetFromEdge = nailingData.Configuration.GetOffset(NailingLineOffsetType.EdgeNailingLineSheathingOffset);

                                List<PartNailingSource> partNailingCurves = new List<PartNailingSource>();
                                foreach (PartProfileModel profileModel in partInfo.GetOutterAndInnerModels())
                                {
                                    foreach (PartEdgeInfo partEdge in profileModel.GetAllEdges())
                                    {
                                        try
                                        {
                                            // Each outer and inner edge is flattened onto the
                                            // nail-to plane and then clipped to the merged solid,
                                            // so only stretches lying over the part remain;
                                            // touching parallel pieces are joined back into one
                                            // curve.
                                            Curve edgeOnBack = partEdge.EdgeCurve.CurveProjectionOnPlane(nailingData.NailToPlane);
                                            if (edgeOnBack != null)
                                            {
                                                List<Curve> lineOnSheathing = resultPartSolids.TrimCurveBySolid(edgeOnBack, SolidCurveIntersectionMode.CurveSegmentsInside).ConnectConnectedParallelCurves()?.ToList();

                                                if (!lineOnSheathing.IsNullOrEmptyIList())
                                                {
                                                    foreach (var itemLineOnSheathing in lineOnSheathing)
                                                    {
                                                        if (itemLineOnSheathing.ApproximateLength > offsetFromEdge)
                                                        {
                                                            // When clipping leaves a single segment the whole
                                                            // projected edge is offset first and the clipped
                                                            // segment is the fallback; with several segments
                                                            // each segment is used in both attempts.
                                                            Curve initCurve = CalculateInitialLine(nailingData.Configuration,
                                                                                                   partEdge,
                                                                                                   lineOnSheathing.Count == 1 ? edgeOnBack : itemLineOnSheathing,
                                                                                                   partInfo,
                                                                                                   profileModel,
                                                                                                   fv,
                                                                                                   _docH.Doc.Application.ShortCurveTolerance);
                                                            PartNailingSource sheathingNailing = null;

                                                            if (initCurve != null)
                                                            {
                                                                // The offset line lies on the nail-to plane and is
                                                                // projected onto the nailing plane before being
                                                                // wrapped.
                                                                sheathingNailing = PartNailingSource.Create(new List<Curve>() { initCurve.CurveProjectionOnPlane(nailingData.NailingPlane) },
                                                                                                   partInfo,
                                                                                                   null);
                                                            }
                                                            else
                                                            {
                                                                initCurve = CalculateInitialLine(nailingData.Configuration,
                                                                                                       partEdge,
                                                                                                       itemLineOnSheathing,
                                                                                                       partInfo,
                                                                                                       profileModel,
                                                                                                       fv,
                                                                                                       _docH.Doc.Application.ShortCurveTolerance);
                                                                if (initCurve != null)
                                                                {
                                                                    sheathingNailing = PartNailingSource.Create(new List<Curve>() { initCurve.CurveProjectionOnPlane(nailingData.NailingPlane) },
                                                                                                       partInfo,
                                                                                                       null);
                                                                }
                                                            }

                                                            if (sheathingNailing != null)
                                                            {
                                                                // The edge object belongs to the profile model and
                                                                // is changed in place: its profile position is reset
                                                                // to NONE before it is attached to the source.
                                                                partEdge.EdgePositionByProfile = PartEdgePosition.NONE;
                                                                sheathingNailing.EdgeInfo = partEdge;

                                                                partNailingCurves.Add(sheathingNailing);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception) { }
                                    }
                                }
                                // Center lines are appended after all contour lines of the part,
                                // using the same merged solid for clipping.
                                partNailingCurves.AddRange(CalculateCenterLinesForSheathings(fv, nailingData, partInfo, resultPartSolids));


                                if (!partNailingCurves.IsNullOrEmptyIList())
                                {
                                    // CalculateFinalNailingCurves returns its input, so the list
                                    // is stored as built.
                                    partNailingCurves = CalculateFinalNailingCurves(partNailingCurves);
                                    listNailingInfo.Add(new PartNailingInfo(partInfo, partNailingCurves));
                                }
                            }
                        }
                    }
                    }
                    catch { }
                }

                if (!listNailingInfo.IsNullOrEmptyIList())
                {
                    // Ordering is by each part's bottom-left point in frame coordinates.
                    return NailingAnalysisEngine.SortByPartBottomLeftPoint(frame.FrameVectors, listNailingInfo);
                }
            }
            catch { }

            return null;
        }
        /// <summary>
        /// Adds lines along the sheet's CenterL and CenterH when the part matches a parsed sheet by
        /// UniqueId in a paneling layer; for other layer types or unmatched parts the list stays
        /// empty.
        /// </summary>
        private List<PartNailingSource> CalculateCenterLinesForSheathings(FrameVectors fv, NailingData nailingData, PartAnalysisInfo partInfo, Solid partsJoinedSolid)
        {
            List<PartNailingSource> resultNailingCurvesSource = new List<PartNailingSource>();
            try
            {
                IParsedSheat ParsedSheat = (nailingData.ParsedLayerToNail as ParsedLayerPaneling)?.Sheets?.Find(ps => ps.E.UniqueId == partInfo.Part.UniqueId);
                if (ParsedSheat != null)
                {
                    double offsetFromEdge = nailingData.Configuration.GetOffset(NailingLineOffsetType.EdgeNailingLineSheathingOffset);
                    double nailingSpacing = nailingData.Configuration.GetOffset(NailingLineOffsetType.NailingSpacing);
                    // CenterL is skipped when NailingSpacing is zero or the center line is shorter
                    // than one spacing, e.g. spacing 0.5 with a 0.4 long center line gives no
                    // line.
                    if (!nailingSpacing.IsDoublesEqual(0) && ParsedSheat.BP.CenterL.ApproximateLength.IsMoreOrEqual(nailingSpacing))
                    {
                        // The center line is wrapped as a CENTER edge so CalculateInitialLine can
                        // apply its offset and direction logic to it.
                        PartEdgeInfo partEdge = new PartEdgeInfo(ParsedSheat.BP.CenterL, EdgePosition.CENTER);
                        Curve edgeOnBack = ParsedSheat.BP.CenterL.CurveProjectionOnPlane(nailingData.NailToPlane);
                        // offsetFromEdge is passed into the nailingSpacing parameter, so clipped
                        // pieces are filtered by the edge offset rather than by the spacing.
                        List<PartNailingSource> linesCenterV = CalculateCenterCurve(nailingData,
                                                                                    fv,
                                                                                    offsetFromEdge,
                                                                                    partInfo,
                                                                                    partsJoinedSolid,
                                                                                    partEdge,
                                                                                    edgeOnBack);


                        if (linesCenterV.IsNotEmpty())
                        {
                            resultNailingCurvesSource.AddRange(linesCenterV);
                        }
                    }

                    // CenterH repeats the same tests with NailingSpacingForA in place of
                    // NailingSpacing; the spacing variable is reused.
                    nailingSpacing = nailingData.Configuration.GetOffset(NailingLineOffsetType.NailingSpacingForA);
                    if (!nailingSpacing.IsDoublesEqual(0) && ParsedSheat.BP.CenterH.ApproximateLength.IsMoreOrEqual(nailingSpacing))
                    {
                        PartEdgeInfo partEdge = new PartEdgeInfo(ParsedSheat.BP.CenterH, EdgePosition.CENTER);
                        Curve edgeOnBack = ParsedSheat.BP.CenterH.CurveProjectionOnPlane(nailingData.NailToPlane);
                        List<PartNailingSource> linesCenterH = CalculateCenterCurve(nailingData,
                                                                                    fv,
                                                                                    offsetFromEdge,
                                                                                    partInfo,
                                                                                    partsJoinedSolid,
                                                                                    partEdge,
                                                                                    edgeOnBack);


                        if (linesCenterH.IsNotEmpty())
                        {
                            resultNailingCurvesSource.AddRange(linesCenterH);
                        }
                    }
                }
            }
            catch { }
            return resultNailingCurvesSource;
        }
        /// <summary>
        /// Clips the projected center curve to the joined solid, joins touching parallel pieces and
        /// turns each piece longer than nailingSpacing into a nailing source; the part's own
        /// ProfileModel supplies the inward direction because a center line belongs to no single
        /// profile.
        /// </summary>
        private List<PartNailingSource> CalculateCenterCurve(NailingData nailingData,
                                                             FrameVectors fv,
                                                             double nailingSpacing,
                                                             PartAnalysisInfo partInfo,
                                                             Solid partsJoinedSolid,
                                                             PartEdgeInfo partEdge,
                                                             Curve centerCurve)
        {
            List<PartNailingSource> resultItems = new List<PartNailingSource>();
            try
            {

            List<Curve> connectedCurvesAtL = partsJoinedSolid.TrimCurveBySolid(centerCurve, SolidCurveIntersectionMode.CurveSegmentsInside).ConnectConnectedParallelCurves()?.ToList();
            if (connectedCurvesAtL.IsEmpty())
            {
                return resultItems;
            }

            foreach (Curve itemLineOnSheathing in connectedCurvesAtL)
            {
                if (itemLineOnSheathing.ApproximateLength > nailingSpacing)
                {
                    Curve initCurveAtL = CalculateInitialLine(nailingData.Configuration,
                                                                      partEdge,
                                                                      itemLineOnSheathing,
                                                                      partInfo,
                                                                      partInfo.ProfileModel,
                                                                      fv,
                                                                      _docH.Doc.Application.ShortCurveTolerance);

                    // A piece that CalculateInitialLine rejects as too short is dropped without a
                    // fallback.
                    if (initCurveAtL != null)
                    {
                        resultItems.Add(PartNailingSource.Create(new List<Curve>() { initCurveAtL.CurveProjectionOnPlane(nailingData.NailingPlane) },
                                                                 partInfo,
                                                                 null));
                    }
                }
            }

            }
            catch { }

            return resultItems;
        }
        /// <summary>
        /// Moves the line toward the part interior by the side or bottom offset and cuts back both
        /// ends; returns null when the shortened line would be too short or on exception.
        /// </summary>
        private Curve CalculateInitialLine(CurrentCncNailingConfiguration currentLayerConfig, PartEdgeInfo partEdge, Curve edgeOnBack, PartAnalysisInfo partInfo, PartProfileModel profileModel, FrameVectors fv, double shortCurveTolerance)
        {
            try
            {
                double TopOffsetFromTop = currentLayerConfig.GetOffset(NailingLineOffsetType.SheathingLinesTopOffset);
                double BottomOffsetFromTop = currentLayerConfig.GetOffset(NailingLineOffsetType.SheathingLinesBottomOffset);
                double NailSpacingForLines = currentLayerConfig.GetOffset(NailingLineOffsetType.EdgeNailingLineSheathingOffset);

                // The direction is derived from partEdge.EdgeCurve and the part's front face, not
                // from edgeOnBack, so a clipped segment moves along its full edge's inward
                // direction.
                XYZ vector = VectorFrompartEdgeToInsidePart(shortCurveTolerance, profileModel, partEdge, partEdge.EdgeCurve, partInfo.PartFrontFace);

                double offset = GetOffsetFromEdge(fv, partEdge, currentLayerConfig);

                Curve copyEdgeOnBack = edgeOnBack.CreateTransformed(Transform.CreateTranslation(vector * offset));


                // The gate always subtracts twice the top offset, even on the branch that cuts by
                // the bottom offset. E.g. length 3.0 with top offset 0.5 leaves 2.0, which must
                // exceed both the short curve tolerance and the sheathing edge offset.
                if (copyEdgeOnBack.ApproximateLength - TopOffsetFromTop * 2 > shortCurveTolerance
                    && copyEdgeOnBack.ApproximateLength - TopOffsetFromTop * 2 > NailSpacingForLines)
                {
                    // Lines parallel to BottomToTop in either direction, within 0.0001, get the
                    // negated bottom offset at both ends; every other direction gets the negated
                    // top offset.
                    if (fv.BottomToTop.AreEqualInAnyDirection(copyEdgeOnBack.Direction(), 0.0001))
                    {
                        copyEdgeOnBack = copyEdgeOnBack.LenthenCurve(-BottomOffsetFromTop, -BottomOffsetFromTop);
                    }
                    else
                    {
                        copyEdgeOnBack = copyEdgeOnBack.LenthenCurve(-TopOffsetFromTop, -TopOffsetFromTop);
                    }

                    return copyEdgeOnBack;
                }
            }
            catch
            {
            }

            return null;
        }
        /// <summary>
        /// Returns the same list instance with no change.
        /// </summary>
        private List<PartNailingSource> CalculateFinalNailingCurves(List<PartNailingSource> nailingCurves)
        {
            return nailingCurves;
        }

        /// <summary>
        /// Gets an edge-to-interior vector from NailingAnalysisEngine and checks it: a point one
        /// short curve tolerance from the curve midpoint (normalized parameter 0.5) along the
        /// vector must lie on the face within 0.0001, otherwise the vector is negated.
        /// CalculateInitialLine passes the part's front face here.
        /// </summary>
        public static XYZ VectorFrompartEdgeToInsidePart(double shortCurveTolerance, PartProfileModel profileModel, PartEdgeInfo partEdge, Curve edgeOnBack, Face backFace)
        {
            XYZ vector = NailingAnalysisEngine.VectorFromPartEdgeToInsidePart(profileModel, partEdge, backFace);

            XYZ pointAtCenterToFace = edgeOnBack.Evaluate(0.5, true) + vector * shortCurveTolerance;
            if (!PointUtils.IsPointOnFace(backFace, pointAtCenterToFace, 0.0001))
            {
                vector = vector.Negate();
            }
            return vector;
        }

        /// <summary>
        /// Get offset from edge.
        /// </summary>
        public double GetOffsetFromEdge(FrameVectors fv, PartEdgeInfo partEdge, CurrentCncNailingConfiguration currentLayerConfig)
        {
            // Bottom-face edges use the bottom offset and skip the side selection.
            if (partEdge.EdgeType == PartEdgeType.BottomFace)
            {
                return currentLayerConfig.GetOffset(NailingLineOffsetType.BottomOffsetNonEdgeSheathingLines);
            }

            // The left candidate switches to the AtRight setting for VERTICAL_FROM_OUTTER_BRIGHT
            // edges, and the right candidate switches to AtRightFromOutter for
            // VERTICAL_FROM_OUTTER_LEFT edges; other positions keep the AtLeft and
            // AtLeftFromOutter settings.
            double sideOffsetLeft = currentLayerConfig.GetOffset(NailingLineOffsetType.SheathingLinesOffsetAtLeft);
            if (partEdge.Position == EdgePosition.VERTICAL_FROM_OUTTER_BRIGHT)
            {
                sideOffsetLeft = currentLayerConfig.GetOffset(NailingLineOffsetType.SheathingLinesOffsetAtRight);
            }

            double sideOffsetRight = currentLayerConfig.GetOffset(NailingLineOffsetType.SheathingLinesOffsetAtLeftFromOutter);
            if (partEdge.Position == EdgePosition.VERTICAL_FROM_OUTTER_LEFT)
            {
                sideOffsetRight = currentLayerConfig.GetOffset(NailingLineOffsetType.SheathingLinesOffsetAtRightFromOutter);
            }

            // NailingAnalysisEngine picks between the two candidates from the frame vectors and
            // the edge curve.
            return NailingAnalysisEngine.GetAppropriateSideOffset(fv, partEdge.EdgeCurve, sideOffsetLeft, sideOffsetRight);
        }
    }
}
