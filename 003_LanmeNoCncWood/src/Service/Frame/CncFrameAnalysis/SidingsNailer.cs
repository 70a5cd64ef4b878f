/*
 * Adds nailing cut commands to the siding boards of a parsed frame, changing it in place and
 * returning the same object. For each non-virtual siding layer, a layout-settings entry and the
 * filter entries are picked by the layer's position, the inner framed layer to nail to is found,
 * and siding and nailer axes are projected onto the siding layer's plane PE. Where a siding
 * crosses a nailer, the nailer's span across the siding's width is laid out into points by a
 * DetailsLayouter. Each point is shifted by a side, free-end or split-end offset and kept only if
 * it falls within the nailer's box. Commands built from the kept points are appended to the
 * siding's Cuts. The layout setting's SideOffset is set to zero while a layer is processed and
 * restored afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncUtils;
using LanmeNo.CollectionExtensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Revit.InsertExtensions.Model;
using LanmeNo.ElementExtentions;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    /// <summary>
    ///     Computes nailing cuts on siding boards where they cross the framing elements of the inner
    ///     layer they are nailed to, and appends them to the cut lists of the siding beams.
    /// </summary>
    public class SidingsNailer
    {
        /// <summary>
        /// Holds the document container; only its Doc is used, as the document handed to each
        /// DetailsLayouter.
        /// </summary>
        private readonly DocumentContainer _docH;

        public SidingsNailer(DocumentContainer docH) { _docH = docH; }

        /// <summary>
        ///     Generates nailing cut commands for each siding layer using the SidingNailing layout
        ///     settings entries, and appends them to every affected parsed siding beam's cut list.
        /// </summary>
        public IParsedHost AddNailsForEachSiding(IParsedHost parsedFrame)
        {
            // Keeps only real siding layers: virtual layers from the compound structure are
            // excluded, and the layer type is judged by the first sub-layer.
            var currentParsedSidingLayers = parsedFrame.ParsedLayers.FindAll(layer =>
                !layer.IsVirtualByCompoundLayerStructureInfo && layer.FirstLayer().IsSidingLayer());

            // With no siding layers, the frame is returned untouched.
            if (!currentParsedSidingLayers.IsNotEmpty()) return parsedFrame;

            var sidingElementsFiltering = parsedFrame.Frame.FrameAnalyzerConfig.SidingElementsFiltering;
            var nailerElementsFiltering = parsedFrame.Frame.FrameAnalyzerConfig.NailingElementsFiltering;
            var layoutSettings = parsedFrame.Frame.FrameAnalyzerConfig.SidingNailingLayoutSettings;
            // The index of the layout-settings entry for the current layer; it also selects the
            // siding and nailer filter entries.
            var settingsIndex = 0;
            var vectors = parsedFrame.FrameVectors;

            for (var i = 0; i < currentParsedSidingLayers.Count; i++)
            {
                // Advances once per siding layer after the first, stopping at the last settings
                // entry, and it advances even for layers skipped below. Example: three siding
                // layers and two settings entries give indices 0, 1, 1.
                if (i > 0 && settingsIndex < layoutSettings.Count - 1) settingsIndex++;
                // Only framing layers with parsed beams are nailed; any other layer still uses up
                // a settings index.
                if (currentParsedSidingLayers[i] is not ParsedFaramingLayer currentParsedSidingLayer) continue;
                if (!currentParsedSidingLayer.ParsedBeams.IsNotEmpty()) continue;

                // Clamps to the last filter entry when there are fewer filters than settings
                // entries. Example: settingsIndex 2 with two filters uses filter 1.
                var sidingFilterIndex = settingsIndex < sidingElementsFiltering.Count
                    ? settingsIndex
                    : sidingElementsFiltering.Count - 1;

                // Candidate sidings are the layer's beams with a parsed beam that the chosen
                // siding filter accepts.
                var currentParsedSidings = currentParsedSidingLayer.ParsedBeams
                    .Where(x => x.ParsedBeam != null && sidingElementsFiltering[sidingFilterIndex].Belongs(x.ParsedBeam.E))
                    .Select(x => x)
                    .ToList();

                if (!currentParsedSidings.IsNotEmpty()) continue;

                // Find inner frame layer to nail to
                var nailParsedFrameLayer = currentParsedSidingLayer.FindInnerFramedNailToLayer(parsedFrame) as ParsedFaramingLayer;
                // Without an inner layer to nail to, this siding layer gets no nails.
                if (nailParsedFrameLayer != null)
                {
                    var nailerFilterIndex = settingsIndex < nailerElementsFiltering.Count
                        ? settingsIndex
                        : nailerElementsFiltering.Count - 1;

                    // Nailer beams are the inner layer's beams that have an element and pass the
                    // nailer filter selected by the same clamping rule as the siding filter.
                    var parsedNailerBeams = nailParsedFrameLayer.ParsedBeams.FindAll(parsedBeam =>
                        parsedBeam != null && parsedBeam.ParsedBeam != null && parsedBeam.ParsedBeam.E != null &&
                        nailerElementsFiltering[nailerFilterIndex].Belongs(parsedBeam.ParsedBeam.E));

                    if (parsedNailerBeams.IsNotEmpty())
                    {
                        // All geometry below is projected onto this siding layer plane, so
                        // crossings are found in 2D on the siding face.
                        var nailingPlane = currentParsedSidingLayer.PE;

                        // Pairs each nailer's axis projected onto the siding plane with its beam,
                        // so later steps can reach the nailer's bounding planes.
                        var projectedNailerLines = new List<(Line line, IParsedBeam parsedBeam)>();
                        parsedNailerBeams.ForEach(x =>
                            projectedNailerLines.Add((LanmeNo.Geometry.ProjectionUtils.LineProjectationOnPlane(nailingPlane,
                                x.ParsedBeam.LC_by_Solids as Line), x.ParsedBeam)));

                        if (projectedNailerLines.IsNotEmpty())
                        {
                            // The default offset direction for nails away from board ends: upward
                            // for vertical siding, left to right for other siding.
                            var direction = currentParsedSidingLayer.FirstLayer().LayerDesignation == LayerDesignationType.VerticalSiding
                                ? vectors.BottomToTop
                                : vectors.LeftToRight;

                            // These three offsets are read before SideOffset is zeroed, so the
                            // original side offset is still applied by hand to each point and
                            // restored at the end.
                            var anyOffsetFromElementSide = layoutSettings[settingsIndex].LayoutSetting.SideOffset;
                            var freeEndOffset = layoutSettings[settingsIndex].LayoutSetting.FreeEndOffset;
                            var splitEndOffset = layoutSettings[settingsIndex].LayoutSetting.SplitEndOffset;

                            // We work with rule which is fit to layout-settings of Nails
                            // Here we take belongs with Rules y - offset should be ignored
                            layoutSettings[settingsIndex].LayoutSetting.SideOffset = 0;
                            // The rule gives the DetailsLayouter the nail spacing along the nail
                            // line; with SideOffset at zero it places the points on the line
                            // itself.
                            var rule = new SDRule { XAxis = layoutSettings[settingsIndex].LayoutSetting };

                            // One collector serves every siding of the layer to find which boards
                            // butt against each other.
                            var connectedCollector = new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(true);

                            foreach (var siding in currentParsedSidings)
                            {
                                try
                                {
                                    // Sidings marked as built in place get no nails.
                                    if (siding.ParsedBeam.E.GetParameterValueAsBooleanNotNullable(CNC_Constanst.Parameter_Build_in_Place))
                                        continue;

                                    // Despite its name, this holds the siding's own axis projected
                                    // onto the nailing plane; its end points 0 and 1 define the
                                    // siding's left and right ends below.
                                    var nailerLineProjected = LanmeNo.Geometry.ProjectionUtils.LineProjectationOnPlane(nailingPlane,
                                        siding.ParsedBeam.LC_by_Solids as Line);

                                    // Each end counts as a free end unless another collinear
                                    // siding is found connected there.
                                    var leftCutPosType = BeamEndType.FreeEnd;
                                    var rightCutPosType = BeamEndType.FreeEnd;

                                    // An unbound copy lets sidings anywhere on the same infinite
                                    // line be found, not only those overlapping this board.
                                    var cOnPlaneUnbound = nailerLineProjected.Clone() as Line;
                                    cOnPlaneUnbound.MakeUnbound();

                                    // Other sidings, not compared by UniqueId to this one, whose
                                    // projected axis lies on the same line within 0.001.
                                    var projectedBeamsOnCurve = currentParsedSidings.FindAll(x =>
                                        x.ParsedBeam.E.UniqueId != siding.ParsedBeam.E.UniqueId &&
                                        nailingPlane.Project(x.ParsedBeam.LC_by_Solids).IsOnCurve(cOnPlaneUnbound, 0.001));

                                    if (projectedBeamsOnCurve is { Count: > 0 })
                                    {
                                        var connectedBeams = connectedCollector.CollectConnectedBeams(siding.ParsedBeam,
                                            projectedBeamsOnCurve.Select(x => x.ParsedBeam).ToList());

                                        // An end touched by a neighbouring board becomes a
                                        // connected end, which later uses the split-end offset in
                                        // place of the free-end offset.
                                        if (connectedBeams?.Any(x => x.Position == CutPosition.Left) == true)
                                            leftCutPosType = BeamEndType.ConnectedEnd;

                                        if (connectedBeams?.Any(x => x.Position == CutPosition.Right) == true)
                                            rightCutPosType = BeamEndType.ConnectedEnd;
                                    }

                                    // Each nailer is tested separately, so one siding can receive
                                    // nails from several nailers.
                                    foreach (var parsedNailer in projectedNailerLines)
                                    {
                                        var isHorizontal = false;

                                        Plane leftSidePlane = null;
                                        Plane rightSidePlane = null;
                                        // The nailer's left and right side planes relative to the
                                        // siding plane bound the nailer's width on the siding
                                        // axis.
                                        parsedNailer.parsedBeam.BP.FindLeftRightSidePlanesForCutPossition(currentParsedSidingLayer.PE,
                                            ref leftSidePlane,
                                            ref rightSidePlane);

                                        // The usual case: the siding axis crosses the nailer axis
                                        // in the plane.
                                        var intersections =
                                            IntersectionUtils.FindLineIntersectionsReal(nailerLineProjected,
                                                new List<Line> { parsedNailer.line }, null);

                                        // With no crossing, the siding may run along the nailer;
                                        // the nailer's left side plane is tried first, then the
                                        // right, and a hit marks the case as horizontal.
                                        if (CollectionUtils.IsNullOrEmptyIList(intersections))
                                        {
                                            var intersectionHorizontal1 = leftSidePlane.Intersect(nailerLineProjected, false);
                                            if (intersectionHorizontal1 != null)
                                            {
                                                isHorizontal = true;
                                                intersections = [intersectionHorizontal1];
                                            }

                                            if (intersectionHorizontal1 == null)
                                            {
                                                var intersectionHorizontal2 = rightSidePlane.Intersect(nailerLineProjected, false);
                                                if (intersectionHorizontal2 != null)
                                                {
                                                    isHorizontal = true;
                                                    intersections = [intersectionHorizontal2];
                                                }
                                            }
                                        }

                                        // A nailer that neither crosses nor meets a side plane of
                                        // this siding is skipped.
                                        if (CollectionUtils.IsNullOrEmptyIList(intersections)) continue;

                                        Plane sidingLeftSidePlane = null;
                                        Plane sidingRightSidePlane = null;
                                        // The siding's side planes bound the board's width;
                                        // without both, no nail line can be built.
                                        siding.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(currentParsedSidingLayer.PE,
                                            ref sidingLeftSidePlane,
                                            ref sidingRightSidePlane);

                                        if (sidingLeftSidePlane == null || sidingRightSidePlane == null) continue;

                                        try
                                        {
                                            // Cutting the nailer axis with the siding's two side
                                            // planes gives the nailer's span across the board, the
                                            // line nails are laid along.
                                            var IntersectNailerDirectionLeft = sidingLeftSidePlane.Intersect(parsedNailer.line, true);
                                            var IntersectNailerDirectionRight = sidingRightSidePlane.Intersect(parsedNailer.line, true);

                                            // Build final line of the nailer, different from the line of intersection of the plane
                                            var nailFinalLine = IntersectNailerDirectionLeft.NewLine(IntersectNailerDirectionRight, true) as Line;

                                            // Cutting the siding axis with the nailer's side
                                            // planes gives the stretch of siding that lies over
                                            // the nailer.
                                            var IntersectProjectedNailerLeft = leftSidePlane.Intersect(nailerLineProjected, true);
                                            var IntersectProjectedNailerRight = rightSidePlane.Intersect(nailerLineProjected, true);

                                            var nailerLineFinalProjected = IntersectProjectedNailerLeft.NewLine(IntersectProjectedNailerRight, true) as Line;

                                            // In the horizontal case, nailing goes on only where
                                            // that stretch contains one of the siding's end
                                            // points.
                                            if (isHorizontal &&
                                                !nailerLineFinalProjected.IsOnCurve(nailerLineProjected.EndPoint(0), 0.001) &&
                                                !nailerLineFinalProjected.IsOnCurve(nailerLineProjected.EndPoint(1), 0.001))
                                                continue;

                                            // Determine location of the line is it at top/bottom or free ends
                                            // We have to set offset by the from the inner layer a bit less or more depending on this locaiton
                                            var cutPosition = CutPosition.None;

                                            // When the siding ends over the nailer, the nail line
                                            // is rebuilt through that end point, parallel to the
                                            // original nail line; end point 1 wins if both ends
                                            // lie on the stretch.
                                            if (nailerLineFinalProjected.IsOnCurve(nailerLineProjected.EndPoint(0), 0.001) ||
                                                nailerLineFinalProjected.IsOnCurve(nailerLineProjected.EndPoint(1), 0.001))
                                            {
                                                // Alter by moving up the same length
                                                var newNailerLineProjected = nailerLineProjected.EndPoint(0).NewLine(nailFinalLine.Direction, false);

                                                if (nailerLineFinalProjected.IsOnCurve(nailerLineProjected.EndPoint(1), 0.001))
                                                    newNailerLineProjected = nailerLineProjected.EndPoint(1).NewLine(nailFinalLine.Direction, false);

                                                // The rebuilt line is again bounded by the siding's
                                                // side planes; the right intersection variable is
                                                // reused for it.
                                                var alteredNailerIntersectionLeft = sidingLeftSidePlane.Intersect(newNailerLineProjected, true);
                                                IntersectNailerDirectionRight = sidingRightSidePlane.Intersect(newNailerLineProjected, true);

                                                nailFinalLine = alteredNailerIntersectionLeft.NewLine(IntersectNailerDirectionRight, true) as Line;
                                            }

                                            // Classifies the crossing as the siding's left end
                                            // (end point 0), right end (end point 1) or neither,
                                            // so the end offsets can be chosen.
                                            if (nailFinalLine.IsOnCurve(nailerLineProjected.EndPoint(0), 0.001) ||
                                                nailerLineFinalProjected.IsOnCurve(nailerLineProjected.EndPoint(0), 0.001))
                                                cutPosition = CutPosition.Left;
                                            else if (nailFinalLine.IsOnCurve(nailerLineProjected.EndPoint(1), 0.001) ||
                                                     nailerLineFinalProjected.IsOnCurve(nailerLineProjected.EndPoint(1), 0.001))
                                                cutPosition = CutPosition.Right;

                                            // A new layouter per crossing turns the rule's spacing
                                            // into layout points along nailFinalLine.
                                            var detailsLayouter = new DetailsLayouter(null, rule, _docH.Doc, null, null);
                                            var detailLayoutsFromScratch = detailsLayouter.GetDetailLayouts(nailFinalLine);

                                            var finalPointsFromScratch = new List<XYZ>();

                                            foreach (var layout in detailLayoutsFromScratch)
                                            foreach (var insertion in layout.LayoutPoints())
                                            {
                                                // Nails away from board ends use the original side
                                                // offset along the layer direction.
                                                var currentOffsetFromElementSide = anyOffsetFromElementSide;
                                                var offsetDirection = direction;

                                                // Near an end, points shift along the opposite
                                                // side's normal: the right side normal at the left
                                                // end and the left side normal at the right end.
                                                if (cutPosition == CutPosition.Left || cutPosition == CutPosition.Right)
                                                {
                                                    if (cutPosition == CutPosition.Left)
                                                        offsetDirection = siding.ParsedBeam.BP.Right.Normal;
                                                    else
                                                        offsetDirection = siding.ParsedBeam.BP.Left.Normal;

                                                    // Connected ends take the split-end offset, free
                                                    // ends the free-end offset. Example: a left end
                                                    // connected to another board with splitEndOffset
                                                    // 0.05 moves each point 0.05 along the right side
                                                    // normal.
                                                    if (cutPosition == CutPosition.Left && leftCutPosType == BeamEndType.ConnectedEnd)
                                                        currentOffsetFromElementSide = splitEndOffset;
                                                    else if (cutPosition == CutPosition.Right && rightCutPosType == BeamEndType.ConnectedEnd)
                                                        currentOffsetFromElementSide = splitEndOffset;
                                                    else if (cutPosition == CutPosition.Left || cutPosition == CutPosition.Right)
                                                        currentOffsetFromElementSide = freeEndOffset;
                                                }

                                                // The offset is added to the layout point, so the
                                                // point may leave the nailer's footprint; the check
                                                // below catches that.
                                                var point = insertion.LayoutLocation + offsetDirection * currentOffsetFromElementSide;

                                                try
                                                {
                                                    // Finds the nailer face parallel to the nailing
                                                    // plane, then projects the point onto it along the
                                                    // plane normal; a hit outside the nailer box, with
                                                    // 0.017 tolerance, drops the point.
                                                    var offsetedPoint = parsedNailer.parsedBeam.BP.FindPlaneByNormal(nailingPlane.Normal, false);
                                                    if (offsetedPoint != null)
                                                    {
                                                        var line = point.NewLine(nailingPlane.Normal, false);
                                                        var ptI = offsetedPoint.Intersect(line, true);
                                                        if (ptI != null)
                                                            if (!parsedNailer.parsedBeam.BP.IsPointInside(ptI, true, 0.017))
                                                                continue;
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                // Points are kept when no parallel face or
                                                // intersection is found, or when the check throws.
                                                finalPointsFromScratch.Add(point);
                                            }

                                            // A crossing with no surviving points adds nothing.
                                            if (!finalPointsFromScratch.IsNotEmpty()) continue;

                                            // Commands are generated on the siding beam in the
                                            // nailing plane from the collected points.
                                            var nailingCuts = NailingHelperUtils.GenerateNailingCommands(siding.ParsedBeam, nailingPlane, finalPointsFromScratch);

                                            if (!nailingCuts.IsNotEmpty()) continue;

                                            // The cut list is created on first use so commands can
                                            // be appended.
                                            if (siding.Cuts == null)
                                                siding.Cuts = new List<ICut>();

                                            // Every command from this layer uses the nailing
                                            // device of the layer's settings entry.
                                            nailingCuts.ForEach(c => { c.ToolID = layoutSettings[settingsIndex].NailingDeviceIndex; });
                                            siding.Cuts.AddRange(nailingCuts);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                            // Puts back the SideOffset that was zeroed for the rule, once all
                            // sidings of this layer are processed.
                            layoutSettings[settingsIndex].LayoutSetting.SideOffset = anyOffsetFromElementSide;
                        }
                    }
                }
            }

            // The frame passed in is returned, with the new cuts added to its siding beams.
            return parsedFrame;
        }
    }
}
