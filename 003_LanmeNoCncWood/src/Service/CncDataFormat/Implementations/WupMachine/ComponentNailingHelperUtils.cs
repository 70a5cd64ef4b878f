/*
 * Produces single-nail CNC operations that fasten the components of each real siding layer of a
 * panel to a nailer layer whose orientation is chosen by the siding's. The public entry point
 * validates the layers and picks, for each siding layer, the nailer layer closest by layer index.
 * It gathers nail-free zones from the following virtual layer and, if the config asks, from
 * blocked-area loops. The private overload then projects nailer axes onto the siding plane,
 * crosses them with each siding component, lays out points and appends operations built by
 * CreateSingleNailOperation. Errors at each layer, component and nailer are swallowed so that one
 * failure does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.WupMachine;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.CncUtils;
using LanmeNo.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Revit.InsertExtensions.Intersections;
using LanmeNo.Revit.InsertExtensions.Model;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.WupMachine;

public class ComponentNailingHelperUtils
{
    /// <summary>
    /// The two filter lists and layoutSettings are read at one shared index that advances once per
    /// siding layer and stops at the last config entry. With three siding layers and two configs,
    /// the layers use entries 0, 1 and 1.
    /// </summary>
    internal static void AddNailsForSidings(Wup wup,
        List<IFilter<Element>> sidingElementsFiltering,
        List<IFilter<Element>> nailerElementsFiltering,
        List<SidingNailingConfig> layoutSettings)
    {
        // Returns with no operations unless the panel has at least one nailer layer and one siding
        // layer.
        if (wup.FrameLayers.IsNullOrEmptyIList())
            return;

        if (!wup.FrameLayers.Any(x => x.IsNailersLayer()))
            return;
        if (!wup.FrameLayers.Any(x => x.IsSidingLayer()))
            return;

        // Virtual siding layers are excluded, so only physical siding receives nails.
        var sidingLayers = wup.FrameLayers.FindAll(x => !x.IsVirtualLayer && x.IsSidingLayer());

        if (sidingLayers.IsNullOrEmptyIList())
            return;

        var layoutSettingIndex = 0;
        foreach (var sL in sidingLayers)
        {
            try
            {
                // Vertical siding is matched with horizontal nailers, and every other siding type
                // with vertical nailers.
                LayerDesignationType searchType = sL.LayerType == LayerDesignationType.VerticalSiding
                    ? LayerDesignationType.HorizontalNailer
                    : LayerDesignationType.VerticalNailer;

                if (sL.Components.IsNullOrEmptyIList())
                    continue;

                if (!sL.Components.Any(x => x.ParsedBeamI != null && x.ParsedBeamI.ParsedBeam != null))
                    continue;

                // Picks the candidate with the smallest index distance. A siding layer at index 5
                // with nailers at 2 and 7 (distances 3 and 2) picks 7. On a tie, OrderBy keeps the
                // layer that comes first in FrameLayers.
                var closestNailerHostLayer = wup.FrameLayers
                    .FindAll(x => x.LayerType == searchType)
                    .OrderBy(x => Math.Abs(sL.LayerIndex - x.LayerIndex))
                    .FirstOrDefault();

                if (closestNailerHostLayer == null)
                    continue;

                if (closestNailerHostLayer.Components == null)
                    continue;

                if (!closestNailerHostLayer.Components.Any(x => x.ParsedBeamI != null && x.ParsedBeamI.ParsedBeam != null))
                    continue;

                List<BoundingPlanes> nailingFreeZoneBP = new List<BoundingPlanes>();

                // Looks up the parsed layer directly after the siding layer, by parsed layer index
                // plus one, if it is flagged virtual by the compound structure. Its nailing-free
                // zones become the starting exclusion list.
                IParsedLayer nextVirtualForSidingLayer = wup
                    .ParsedHost
                    .ParsedLayers
                    .Find(x => x.LayerIndex == sL.ParsedLayer.LayerIndex + 1 && x.IsVirtualByCompoundLayerStructureInfo);

                if (nextVirtualForSidingLayer != null)
                {
                    nailingFreeZoneBP = nextVirtualForSidingLayer.GetNailingFreeZones(wup.BP);
                }

                // Blocked areas are added on top of any virtual-layer zones rather than replacing
                // them.
                if (layoutSettings[layoutSettingIndex].NoNailsInBlockedAreas)
                {
                    nailingFreeZoneBP.AddRange(ConvertBlockedAreasLoopsToNailingFreeZonesBP(wup, sL.BlockedAreasLoops));
                }

                AddNailsForSidings(wup.DocH.Doc, wup.BP, wup.ParsedHost.Frame.GetFrameVectors(),
                    sL, closestNailerHostLayer,
                    sidingElementsFiltering[layoutSettingIndex],
                    nailerElementsFiltering[layoutSettingIndex],
                    layoutSettings[layoutSettingIndex],
                    nailingFreeZoneBP);
            }
            catch
            {
            }
            finally
            {
                // Being in finally, the index also advances when the body hits continue or throws,
                // so later siding layers still line up with their configs.
                if (layoutSettingIndex < layoutSettings.Count - 1)
                {
                    layoutSettingIndex++;
                }
            }
        }
    }

    /// <summary>
    /// Turns each blocked-area loop into a box. The planes through the starts of curves 0 and 2 are
    /// normal to curve 1's direction, and the planes through the starts of curves 1 and 3 are
    /// normal to curve 0's direction. The panel's front and back close the box. A loop with fewer
    /// than four curves throws and is skipped by the inner catch.
    /// </summary>
    private static List<BoundingPlanes> ConvertBlockedAreasLoopsToNailingFreeZonesBP(Wup wup, List<List<Curve>> blockedAreasLoops)
    {
        var zones = new List<BoundingPlanes>();
        try
        {
            if (blockedAreasLoops.IsNullOrEmptyIList())
                return zones;

            var thicknessDirection = wup.BP.Back.Normal;
            foreach (var loop in blockedAreasLoops)
            {
                try
                {
                    var dir1 = loop[0].Direction();
                    var dir2 = loop[1].Direction();
                    var bp = new BoundingPlanes(loop[0].EndPoint(0).NewPlane(dir2.Negate()),
                        loop[2].EndPoint(0).NewPlane(dir2),
                        loop[1].EndPoint(0).NewPlane(dir1),
                        loop[3].EndPoint(0).NewPlane(dir1.Negate()),
                        wup.BP.Front,
                        wup.BP.Back);
                    // Calls OffsetPlane with 100 along both senses of the back-plane normal, so
                    // the zone reaches beyond the panel faces in thickness.
                    bp.OffsetPlane(thicknessDirection, 100);
                    bp.OffsetPlane(thicknessDirection.Negate(), 100);
                    zones.Add(bp);
                }
                catch (Exception)
                {
                }

            }
        }
        catch (Exception)
        {
        }

        return zones;
    }

    /// <summary>
    /// sL is the siding layer and nL the nailer layer. Nails are added to the Operations of each
    /// qualifying siding component.
    /// </summary>
    private static void AddNailsForSidings(Document doc, BoundingPlanes bP,
        FrameVectors frameVectors,
        HostLayer sL, HostLayer nL,
        IFilter<Element> sidingElementsFiltering,
        IFilter<Element> nailerElementsFiltering,
        SidingNailingConfig layoutSettings,
        List<BoundingPlanes> nailingFreeZoneBP)
    {
        if (sL == null || nL == null)
            return;
        // Every later intersection is done in this siding-layer plane, so nailer and siding axes
        // are compared as 2D lines on it.
        var pP = sL.PI;
        List<(Line, IParsedBeam)> projectedNailerLines = new List<(Line, IParsedBeam)>();
        var nailers = nL.Components.FindAll(c => c.ParsedBeamI != null && c.ParsedBeamI.ParsedBeam != null && c.ParsedBeamI.ParsedBeam.E != null
                                                                      && nailerElementsFiltering.Belongs(c.ParsedBeamI.ParsedBeam.E));
        if (nailers.IsNullOrEmptyIList())
            return;


        nailers.ForEach(x =>
        {
            // The axis is cast with as Line, so a non-line axis can give a null projection. Those
            // entries are removed below.
            projectedNailerLines
                .Add((pP.LineProjectationOnPlane(x.ParsedBeamI.ParsedBeam.LC_by_Solids as Line), x.ParsedBeamI.ParsedBeam));
        });

        // The default nail shift direction runs along the siding (bottom-to-top for vertical
        // siding, left-to-right otherwise). At split ends it is replaced by a side normal.
        var dir = sL.LayerType == LayerDesignationType.VerticalSiding
            ? frameVectors.BottomToTop
            : frameVectors.LeftToRight;

        if (projectedNailerLines.IsNullOrEmptyIList())
            return;

        projectedNailerLines.RemoveAll(x => x.Item1 == null);

        if (projectedNailerLines.IsNullOrEmptyIList())
            return;


        var dist = layoutSettings.LayoutSetting.SideOffset;
        var freeEndOffset = layoutSettings.LayoutSetting.FreeEndOffset;
        var splitEndOffset = layoutSettings.LayoutSetting.SplitEndOffset;

        // SideOffset is zeroed so the layouter puts points on the nailing line itself. The saved
        // value is applied later as a shift along nailDir and written back at the end.
        layoutSettings.LayoutSetting.SideOffset = 0;

        var rule = new SDRule()
        {
            XAxis = layoutSettings.LayoutSetting
        };

        var connectedParsedBeamsCollector = new ConnectedParsedBeamsCollectorByAnyBoundingPlaneIntersectionUncutedLines(true);

        // This is the set of filtered siding beams searched for collinear neighbours, which decide
        // whether a component end is connected or free.
        var layerBeams = sL.Components.Where(x => x.ParsedBeamI?.ParsedBeam != null &&
 sidingElementsFiltering.Belongs(x.ParsedBeamI.ParsedBeam.E)).Select(x => x.ParsedBeamI.ParsedBeam).ToList();

        foreach (var c in sL.Components)
        {
            try
            {
                if (c.ParsedBeamI == null || c.ParsedBeamI.ParsedBeam == null || c.ParsedBeamI.ParsedBeam.E == null
                                                                          || !sidingElementsFiltering.Belongs(
                                                                              c.ParsedBeamI.ParsedBeam.E))
                    continue;

                // Components marked as built in place get no nails.
                if (c.ParsedBeamI.ParsedBeam.E.GetParameterValueAsBooleanNotNullable(CNC_Constanst
                        .Parameter_Build_in_Place))
                    continue;

                var projLine = pP.LineProjectationOnPlane(c.ParsedBeamI.ParsedBeam.LC_by_Solids as Line);
                var connectedBeamsP1 = BeamEndType.FreeEnd;
                var connectedBeamsP2 = BeamEndType.FreeEnd;

                // The unbound copy lets a neighbour anywhere along the infinite extension of this
                // axis count as collinear, not only one overlapping it.
                var cOnPlaneUnbound = (Curve)projLine.Clone();
                cOnPlaneUnbound.MakeUnbound();
                var pBeams = layerBeams
                    .FindAll(x => x.E.UniqueId != c.ParsedBeamI.ParsedBeam.E.UniqueId &&
                        pP.Project(x.LC_by_Solids).IsOnCurve(cOnPlaneUnbound));

                if (pBeams != null && pBeams.Count > 0)
                {
                    // A neighbour found at the Left cut position marks end P1 as connected, and
                    // one at the Right cut position marks P2. Otherwise both stay free ends.
                    var connectedBeams = connectedParsedBeamsCollector.CollectConnectedBeams(c.ParsedBeamI.ParsedBeam, pBeams);
                    if (connectedBeams?.Any(x => x.Position == CutPosition.Left) == true)
                    {
                        connectedBeamsP1 = BeamEndType.ConnectedEnd;
                    }
                    if (connectedBeams?.Any(x => x.Position == CutPosition.Right) == true)
                    {
                        connectedBeamsP2 = BeamEndType.ConnectedEnd;
                    }
                }

                foreach (var nailerLineInfo in projectedNailerLines)
                {
                    var splitPotentialIntersections = false;
                    Plane lP = null;
                    Plane rP = null;

                    // The nailer's side planes relative to the siding layer's PE plane bound the
                    // strip of siding that rests on this nailer.
                    nailerLineInfo.Item2.BP.FindLeftRightSidePlanesForCutPossition(sL.PE, ref lP, ref rP);

                    List<XYZ> psn = IntersectionUtils.FindLineIntersectionsReal(projLine, new List<Line>() { nailerLineInfo.Item1 });

                    // If the bounded lines do not cross, the nailer's left side plane is tried,
                    // then its right. A hit is flagged as a potential split, so it is kept only
                    // when a siding end lies on the nailer.
                    if (psn.IsNullOrEmptyIList())
                    {
                        var fpp = lP?.Intersect(projLine, false);
                        if (fpp != null)
                        {
                            splitPotentialIntersections = true;
                            psn = new List<XYZ>() { fpp };
                        }

                        if (fpp == null)
                        {
                            var spp = rP?.Intersect(projLine, false);
                            if (spp != null)
                            {
                                splitPotentialIntersections = true;
                                psn = new List<XYZ>() { spp };
                            }
                        }
                    }

                    if (psn.IsNullOrEmptyIList())
                        continue;

                    Plane lcP = null;
                    Plane rcP = null;
                    // The siding component's own side planes cut the nailer line to the siding's
                    // width.
                    c.ParsedBeamI.ParsedBeam.BP.FindLeftRightSidePlanesForCutPossition(sL.PE, ref lcP, ref rcP);

                    if (lcP == null || rcP == null)
                        continue;
                    try
                    {
                        // nP is the nailer-axis segment between the siding's sides, which is where
                        // nails are laid out.
                        var p1 = lcP.Intersect(nailerLineInfo.Item1, true);
                        var p2 = rcP.Intersect(nailerLineInfo.Item1, true);

                        Line nP = p1.NewLine(p2, true) as Line;

                        // sP is the siding-axis segment between the nailer's sides, the part of
                        // the siding over the nailer.
                        var p0P1 = lP.Intersect(projLine, true);
                        var p0P2 = rP.Intersect(projLine, true);

                        Line sP = p0P1.NewLine(p0P2, true) as Line;

                        if (splitPotentialIntersections)
                        {
                            if (!(sP.IsOnCurve(projLine.EndPoint(0)) ||
                                    sP.IsOnCurve(projLine.EndPoint(1))))
                                continue;
                        }

                        CutPosition hasSplit = CutPosition.None;

                        // When a siding end sits over the nailer, the nailing line is rebuilt
                        // through that end, parallel to nP. If both ends qualify, the end at
                        // EndPoint(1) wins.
                        if (sP.IsOnCurve(projLine.EndPoint(0)) || sP.IsOnCurve(projLine.EndPoint(1)))
                        {
                            Curve cn = projLine.EndPoint(0).NewLine(nP.Direction);
                            if (sP.IsOnCurve(projLine.EndPoint(1)))
                            {
                                cn = projLine.EndPoint(1).NewLine(nP.Direction);
                            }

                            var nPLcP = lcP.Intersect(cn, true);
                            var nPRcP = rcP.Intersect(cn, true);

                            nP = nPLcP.NewLine(nPRcP, true) as Line;
                        }

                        // Tags which end, if any, lies on sP or nP. The start point is checked
                        // first, so Left wins when both ends match.
                        if (sP.IsOnCurve(projLine.EndPoint(0)) || nP.IsOnCurve(projLine.EndPoint(0)))
                        {
                            hasSplit = CutPosition.Left;
                        }
                        else if (sP.IsOnCurve(projLine.EndPoint(1)) || nP.IsOnCurve(projLine.EndPoint(1)))
                        {
                            hasSplit = CutPosition.Right;
                        }

                        // The rule's XAxis setting drives the point spacing along nP. Because
                        // SideOffset is zero, the points sit on the line.
                        var detailsLayouts = new DetailsLayouter(null, rule, c.Doc, null, null).GetDetailLayouts(nP);

                        foreach (var detailsLayout in detailsLayouts)
                        {
                            foreach (var layoutP in detailsLayout.LayoutPoints())
                            {
                                // Points inside any nail-free zone are dropped.
                                if (nailingFreeZoneBP != null && nailingFreeZoneBP
                                        .Any(nfz => nfz.IsPointInside(layoutP.LayoutLocation)))
                                    continue;

                                var distToUse = dist;
                                var nailDir = dir;
                                // At a split end the nail moves along the opposite side normal:
                                // Right.Normal for a Left end, Left.Normal for a Right end. The
                                // distance is SplitEndOffset when that end has a collinear
                                // neighbour and FreeEndOffset otherwise. With offsets 20/30/15
                                // (side/free/split), a connected left end shifts 15, a free left
                                // end 30, and an unsplit crossing 20 along dir.
                                if (hasSplit == CutPosition.Left ||
                                    hasSplit == CutPosition.Right)
                                {
                                    if (hasSplit == CutPosition.Left)
                                    {
                                        nailDir = c.ParsedBeamI.ParsedBeam.BP.Right.Normal;
                                    }
                                    else
                                    {
                                        nailDir = c.ParsedBeamI.ParsedBeam.BP.Left.Normal;
                                    }

                                    if (hasSplit == CutPosition.Left && connectedBeamsP1 == BeamEndType.ConnectedEnd)
                                    {
                                        distToUse = splitEndOffset;
                                    }
                                    else if (hasSplit == CutPosition.Right && connectedBeamsP2 == BeamEndType.ConnectedEnd)
                                    {
                                        distToUse = splitEndOffset;
                                    }
                                    else if (hasSplit == CutPosition.Left || hasSplit == CutPosition.Right)
                                    {
                                        distToUse = freeEndOffset;
                                    }
                                }

                                var nPoint = layoutP.LayoutLocation + nailDir * distToUse;
                                try
                                {
                                    // Casts a line through the shifted point along the
                                    // siding-plane normal onto the nailer face with the same
                                    // normal. The nail is dropped only if that hit falls outside
                                    // the nailer's bounds; a missing plane or hit keeps it.
                                    var nailerPlane = nailerLineInfo.Item2.BP.FindPlaneByNormal(pP.Normal);
                                    if (nailerPlane != null)
                                    {
                                        var ppLine = nPoint.NewLine(pP.Normal);
                                        var nppIntersectNl = nailerPlane.Intersect(ppLine, true);
                                        if (nppIntersectNl != null)
                                        {
                                            if (!nailerLineInfo.Item2.BP.IsPointInside(nppIntersectNl))
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }

                                // The Z given is the siding layer's thickness, not a coordinate of
                                // the point.
                                c.Operations.Add(CreateSingleNailOperation(doc, bP, sL.ParsedLayer.GetThickness(),
                                    nPoint, layoutSettings.NailingDeviceIndex));
                            }
                        }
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

        // Writes back the side offset zeroed earlier, since the config object outlives this call.
        layoutSettings.LayoutSetting.SideOffset = dist;
    }

    /// <summary>
    /// Builds an NRSingle operation on reference side 2. The point is re-expressed in the frame of
    /// the panel's left, bottom and back planes, X and Y are converted to rounded millimetres, and
    /// lz carries the layer thickness.
    /// </summary>
    public static ComponentOperation CreateSingleNailOperation(Document doc, BoundingPlanes bP,
        double layerThicness,
        XYZ point, int defaultTypeDeviceIndex = 20)
    {
        var no = new ComponentOperation() { OperationType = ComponentOperationType.NRSingle, ReferenceSide = 2 };
        var singleP =
            point.RecalculatePointByPlanes(bP.Left, bP.Bottom, bP.Back);

        no.lx = MyUnit.ConvertToMillimetersFromApiWithRounding(singleP.X, doc);
        no.ly = MyUnit.ConvertToMillimetersFromApiWithRounding(singleP.Y, doc);
        no.lz = MyUnit.ConvertToMillimetersFromApiWithRounding(layerThicness, doc);
        no.NailingToolIndex = defaultTypeDeviceIndex;
        return no;
    }
}
