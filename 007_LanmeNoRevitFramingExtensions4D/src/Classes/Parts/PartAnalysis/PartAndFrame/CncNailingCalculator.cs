/*
 * Turns the sheathing layers of framed walls into ordered CNC nailing lines, either drawing them
 * for inspection or returning them as NailingCurve lists. Sheathing layers are split into those in
 * or exterior from the core, which are reversed, and the rest, and each list is numbered from 1.
 * That number plus a CncNailingConfiguration becomes a CurrentCncNailingConfiguration, which
 * drives NailingAnalysis for the layer. Export takes the per-part analysis result, drops filtered
 * sources and parts, can lengthen stud lines through headers and rotated top plates, and then
 * sorts each part's curves. The extension steps read PartNailedToFrame and must run before lines
 * are offset, and nearly every method catches exceptions and returns what it has built so far.
 */
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    /// <summary>
    /// Holds no state of its own: all working data travels in the PartNailingInfo lists, whose
    /// PartNailingSources and NailingCurves are edited in place and also returned.
    /// </summary>
    public static class CncNailingCalculator
    {
        /// <summary>
        /// Creates Revit lines, so the debug shows what exactly the function produced.
        /// </summary>
        public static Result PromptToDrawNailingLines(UIDocument uiDoc)
        {
            // The whole host loop sits in one try, so an exception on any host ends the run for
            // all remaining hosts, and the command still reports Succeeded.
            try
            {
                var allWallAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "",false, false, false, false, false, true);
                foreach (WallAndFrames wallAndFrame in allWallAndFrames)
                {
                    var sheetingLayersVm = FrameAssemblyUtilities.GetSheathingLayers(wallAndFrame.FrameHost);

                    // Hosts without sheathing layers are skipped, so nothing is drawn for them.
                    if (sheetingLayersVm.Any())
                    {
                        var allLayersInfo = HostObjectProfileUtilities.GetAllLayers(wallAndFrame.FrameHost.ParentHost);

                        // The in-core list is reversed before numbering, so its last layer as
                        // returned by GetSheathingLayers gets number 1. The outside-core list
                        // keeps its order and is numbered from 1 separately, so two layers can
                        // share the same number.
                        var layersInsideCore = sheetingLayersVm
                            .FindAll(x => x.IsExteriorFromCore || x.IsInCoreBoundary);
                        layersInsideCore.Reverse();

                        var layersOutsideCore = sheetingLayersVm
                            .FindAll(x => !x.IsExteriorFromCore && !x.IsInCoreBoundary);

                        // One repository is fetched per host and used for the configuration lookup
                        // of every layer of that host.
                        var repository = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository();


                        for (int i = 0; i < layersInsideCore.Count; i++)
                        {
                            var sheathingLayerVmToExport = layersInsideCore[i];
                            // The layer number is i + 1 because GetCncNailingConfig expects
                            // numbering to start at 1, not 0.
                            var nailingCalculator = new NailingAnalysis(
                                GetCncNailingConfig(GetNailingConfig(repository, sheathingLayerVmToExport), i + 1));

                            // FindInType maps the view-model layer back to its compound structure
                            // layer info from allLayersInfo before the lines are drawn.
                            nailingCalculator.DrawNailingLines(wallAndFrame.FrameHost, sheathingLayerVmToExport.FindInType(allLayersInfo, uiDoc.Document));
                        }

                        // Uses the same configuration lookup as the in-core loop, but its
                        // numbering restarts at 1.
                        for (int i = 0; i < layersOutsideCore.Count; i++)
                        {
                            var sheathingLayerVmToExport = layersOutsideCore[i];
                            var nailingCalculator = new NailingAnalysis(
                                GetCncNailingConfig(GetNailingConfig(repository, sheathingLayerVmToExport), i + 1));

                            nailingCalculator.DrawNailingLines(wallAndFrame.FrameHost, sheathingLayerVmToExport.FindInType(allLayersInfo, uiDoc.Document));
                        }
                    }
                }
            }
            catch { }

            return Result.Succeeded;
        }

        /// <summary>
        /// Returns the CncNailingSettings of the repository's configuration for this layer. When
        /// the repository has no configuration for it, or the lookup throws, the fresh
        /// configuration from InitNew is returned instead.
        /// </summary>
        public static CncNailingConfiguration GetNailingConfig(PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM> sheathingSettingsConfigurationRepository, HostObjectLayerConfigVM sheathingLayer)
        {
            var res = CncNailingConfiguration.InitNew();
            try
            {
                var currentConfig = sheathingSettingsConfigurationRepository.GetConfiguration(sheathingLayer);
                if (currentConfig != null)
                {
                    res = currentConfig.CncNailingSettings;
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Builds sorted nailing curves for one compound layer of a framing host.
        /// currentLayerConfig is set only when a sheathing layer matches layerToCalculate. The
        /// result is empty when the host or layer is null, when sheetingLayersVm is empty or null,
        /// or when a step throws.
        /// </summary>
        public static List<NailingCurve> Export(
    CompoundStructureLayerInfo layerToCalculate, FramingHost frameHost,
    List<HostObjectLayerConfigVM> sheetingLayersVm, out CurrentCncNailingConfiguration currentLayerConfig,
    CncNailingConfiguration cncNailingConfig = null, IFilter<Element> nailingElementsFiltering = null,
    IFilter<Element> partsElementsFiltering = null, List<ElementId> filteredOutLayerPartsIds = null,
    Predicate<FamilyInstance> isRotatedBeamPredicate = null)
        {
            List<NailingCurve> res = new List<NailingCurve>();
            currentLayerConfig = null;
            try
            {
                if (frameHost != null && layerToCalculate != null && sheetingLayersVm.Any())
                {
                    var layerPartsNailingInfo = GetLayerPartsNailingInfos(
                        sheetingLayersVm,
                        layerToCalculate,
                        frameHost,
                        out currentLayerConfig,
                        cncNailingConfig, 
                        filteredOutLayerPartsIds);

                    // EmptyFilter is treated the same as no filter, so only a real filter removes
                    // the nailing sources whose element belongs to it.
                    if (nailingElementsFiltering != null && !(nailingElementsFiltering is EmptyFilter<Element>))
                    {
                        foreach (var partInfo in layerPartsNailingInfo)
                        {
                            partInfo.PartNailingSources?.RemoveAll(x => nailingElementsFiltering.Belongs(x.Element));
                        }
                    }

                    if (partsElementsFiltering != null && !(partsElementsFiltering is EmptyFilter<Element>))
                    {
                        // Parts whose element matches partsElementsFiltering are dropped whole,
                        // after source filtering has already run on them.
                        layerPartsNailingInfo.RemoveAll(x => partsElementsFiltering.Belongs(x.PartInfo.Part));
                    }
                    if (layerPartsNailingInfo != null)
                    {
                        // Both extensions read PartNailedToFrame from the first part only, so they
                        // are tried only when every part has one.
                        if (layerPartsNailingInfo.All(x => x.PartNailedToFrame != null))
                        {
                            // This offset slot works as an on/off switch: a value equal to 1 turns
                            // on the header extension, and any other value leaves the lines as
                            // they are.
                            if (currentLayerConfig.GetOffset(NailingLineOffsetType.TopHeaderNailedWithStuds)
                                .IsDoubleEqual(1d))
                            {
                                layerPartsNailingInfo = ExtendStudNailingLineToGoByHeader(layerPartsNailingInfo,
                                    frameHost);
                            }

                            // The rotated top plate extension runs after the header one, so it
                            // works on stud lines that may already have been lengthened.
                            if (currentLayerConfig.GetOffset(NailingLineOffsetType.RotatedTopPlateNailedWithStuds)
                                .IsDoubleEqual(1d))
                            {
                                layerPartsNailingInfo = ExtendStudNailingLineToGoByRotatedTopPlate(layerPartsNailingInfo,
                                                                frameHost, isRotatedBeamPredicate);
                            }
                        }
                    }

                    // Curves are sorted within each part and appended part after part, so the
                    // output keeps the order of the parts.
                    foreach (var partAndNailingCurve in layerPartsNailingInfo)
                    {
                        res.AddRange(GetNailingCurvesSorted(partAndNailingCurve, frameHost.Fv));
                    }
                }
            }
            catch { }

            return res;
        }

        /// <summary>
        /// This method have to be called after nailingInfo has been formed (PartNailedToFrame is set) and before Nailing lines are offset. 
        /// Otherwise results will be incorrect.
        /// Logic: Rotated top plates can be nailed to studs. In this case we have to extend bluelines by these plates. So we cant rely on just framehost lines.  
        /// </summary>
        private static List<PartNailingInfo> ExtendStudNailingLineToGoByRotatedTopPlate(List<PartNailingInfo> layerPartsNailingInfo, FramingHost frameHost, Predicate<FamilyInstance> isRotatedBeamPredicate)
        {
            // Top plates come from the first part's frame, and plates failing
            // isRotatedBeamPredicate are removed. A null predicate throws inside RemoveAll, which
            // is caught here, and the input is returned unchanged.
            try
            {
                var topPlates = layerPartsNailingInfo[0].PartNailedToFrame.GetAllTopPlateBeams(frameHost.Document, false);
                topPlates.RemoveAll(x => !isRotatedBeamPredicate(x));
                if (!topPlates.IsNullOrEmptyIList())
                {
                    layerPartsNailingInfo = ExtendStudNailingLineToGoByRotatedTopPlate(layerPartsNailingInfo, topPlates);
                }
            }
            catch (Exception)
            {

            }
            return layerPartsNailingInfo;
        }

        /// <summary>
        /// This public method intentionaly was created. In order to be able to start the algorithm from a local top plate beams selection (other than frame host beams), if it is needed.
        /// Logic: Rotated top plates can be nailed to studs. In this case we have to extend bluelines by these plates. So we cant rely on just framehost lines.  
        /// </summary>
        public static List<PartNailingInfo> ExtendStudNailingLineToGoByRotatedTopPlate(List<PartNailingInfo> layerPartsNailingInfo, List<FamilyInstance> topPlates)
        {
            // Every top plate is checked against every part. Unlike the header version, a plate
            // need not be one of the part's nailing sources, and no source is removed afterwards.
            try
            {
                if (topPlates.IsEmpty())
                {
                    return layerPartsNailingInfo;
                }

                foreach (var topPlate in topPlates)
                {
                    foreach (var layerPart in layerPartsNailingInfo)
                    {
                        // A failure for one plate and part pair is caught here, so the remaining
                        // pairs are still processed.
                        try
                        {
                            // The plate becomes a temporary nailing source for this part, without
                            // location points. Its solid is inflated along the part's extrusion
                            // direction and depth, so it can be compared with stud solids built
                            // the same way.
                            var topPlateNailingInfo = PartNailingSource.Create(topPlate, layerPart.DirectionFromFrameToSheathing, layerPart.PartInfo, includeLocationPoints: false)
                                ?.GenerateInflatedBeamSolid(layerPart.ExtrusionDir, layerPart.ExtrusionDepth);

                            if (topPlateNailingInfo != null)
                            {
                                foreach (var nailingSource in layerPart.PartNailingSources)
                                {
                                    for (int i = 0; i < nailingSource.NailingCurves.Count; i++)
                                    {
                                        //Do not extend if curve was initially built from plate element
                                        if (!CurveUtils.AreParallel(nailingSource.ElementCurve, topPlateNailingInfo.ElementCurve, 0.01))
                                        {
                                            Curve studCurve = nailingSource.NailingCurves[i];
                                            Curve tempLongCurve = studCurve.Clone();
                                            // The copy is lengthened by 10 at both ends, so
                                            // clipping can find plate volume beyond the current
                                            // ends of the stud line.
                                            tempLongCurve = tempLongCurve.LenthenCurve(10, 10);

                                            // The line is extended only when the long curve stays
                                            // one piece inside the joined stud and plate solids.
                                            // That happens when the two solids meet along the
                                            // line, with no gap for the extension to jump.
                                            if (SolidUtilities.ClipBySolid(
                                                   SolidUtilities.JoinSolids(
                                                       new List<Solid>
                                                       {
                                                        nailingSource.InflatedBeamSolid,
                                                        topPlateNailingInfo.InflatedBeamSolid
                                                       }), tempLongCurve).Count == 1)
                                            {
                                                // The piece of the long curve inside the plate solid
                                                // alone gives the length to add.
                                                var clippedCurves = SolidUtilities.ClipBySolid(topPlateNailingInfo.InflatedBeamSolid, tempLongCurve);

                                                if (clippedCurves.Count == 1)
                                                {
                                                    // Example: a vertical stud line runs from z = 0 to z
                                                    // = 8, and its plate piece is 0.5 long. If
                                                    // ClosestEndPoint reports end 1, the line becomes
                                                    // LenthenCurve(0, 0.5) and ends at z = 8.5. A result
                                                    // of -1 leaves the line unchanged.
                                                    double delta = clippedCurves[0].ApproximateLength;
                                                    int samePointCurve = studCurve.ClosestEndPoint(clippedCurves[0]);
                                                    if (samePointCurve != -1)
                                                        nailingSource.NailingCurves[i] = nailingSource.NailingCurves[i].LenthenCurve(samePointCurve == 0 ? delta : 0, samePointCurve == 1 ? delta : 0);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return layerPartsNailingInfo;
        }

        /// <summary>
        /// This method have to be called after nailingInfo has been formed (PartNailedToFrame is set) and before Nailing lines are offset. 
        /// Otherwise results will be incorrect.
        /// Logic: Upper Plate goes above header and upper header plates (or singer horizontal header plates).
        /// Lower plate is limited by the top plate of the bottom headers. So nailingLine position is defined by the upper headers and does not know about lower plates.  
        /// </summary>
        private static List<PartNailingInfo> ExtendStudNailingLineToGoByHeader(List<PartNailingInfo> layerPartsNailingInfo, FramingHost frameHost)
        {
            // Headers are gathered from the openings of the first part's PartNailedToFrame. With
            // no parts or no headers, the list is returned as given.
            try
            {
                if (!layerPartsNailingInfo.IsNullOrEmptyIList())
                {
                    var headers = CollectHeaders(layerPartsNailingInfo[0].PartNailedToFrame, frameHost);

                    if (!headers.IsNullOrEmptyIList())
                    {
                        return ExtendStudNailingLineToGoByHeader(layerPartsNailingInfo, headers);
                    }
                }
            }
            catch (Exception)
            {

            }
            return layerPartsNailingInfo;
        }

        /// <summary>
        /// This public method intentionaly was created. In order to be able to start the algorithm from a local headers selection (other than frame host headers), if it is needed.
        /// Logic: Upper Plate goes above header and upper header plates (or singer horizontal header plates).
        /// Lower plate is limited by the top plate of the bottom headers. So nailingLine position is defined by the upper headers and does not know about lower plates.  
        /// </summary>
        public static List<PartNailingInfo> ExtendStudNailingLineToGoByHeader(List<PartNailingInfo> layerPartsNailingInfo, List<FamilyInstance> headers)
        {
            // Lengthens the non-header lines of a part through the header solids they touch. It
            // then removes the headers that were used this way from that part's sources, so their
            // own lines are not produced as well.
            try
            {
                if (!headers.IsNullOrEmptyIList())
                {
                    // Headers that are not a nailing source of any part are removed from the
                    // passed list itself, so the caller's list is changed.
                    headers.RemoveAll(header => 
                        layerPartsNailingInfo.All(x => 
                            x.PartNailingSources.All(source => 
                                source.Element.UniqueId != header.UniqueId)));

                    if (!headers.IsNullOrEmptyIList())
                    {
                        foreach (var layerPart in layerPartsNailingInfo)
                        {
                            // A part is changed only when it holds at least one header source and
                            // has more than one source in total. A part whose only source is a
                            // header keeps its header line.
                            if (layerPart.PartNailingSources.Any(x => headers.Any(header => header.UniqueId == x.Element.UniqueId)) &&
                                layerPart.PartNailingSources.Count > 1
                            )
                            {
                                var headersNailingInfo = layerPart.PartNailingSources
                                    .FindAll(x => headers.Any(header => header.UniqueId == x.Element.UniqueId));

                                // These non-header sources hold the lines that may be lengthened.
                                var existingNailingInfo = layerPart.PartNailingSources
                                    .FindAll(x => headers.All(header => header.UniqueId != x.Element.UniqueId));

                                // Collects the unique ids of headers that actually lengthened some
                                // line; the same id can be added more than once.
                                List<string> headerForRemove = new List<string>();

                                foreach (var existingSource in existingNailingInfo)
                                {
                                    for (int i = 0; i < existingSource.NailingCurves.Count; i++)
                                    {
                                        Curve studCurve = existingSource.NailingCurves[i];
                                        Curve tempLongCurve = studCurve.Clone();
                                        tempLongCurve = tempLongCurve.LenthenCurve(10, 10);
                                        // tempLongCurve and studCurve come from the unextended
                                        // line, so each touching header measures its delta from
                                        // the original. Because each new value is built from the
                                        // current NailingCurves[i], deltas from several headers at
                                        // the same end add up.
                                        foreach (var headersNailingSource in headersNailingInfo)
                                        {
                                            //Do not extend if curve was initially built from plate element
                                            if (!CurveUtils.AreParallel(existingSource.ElementCurve, headersNailingSource.ElementCurve, 0.01))
                                            {
                                                // Applies the same one-piece test as for top plates:
                                                // the stud and header solids must meet along the
                                                // extended line.
                                                if (SolidUtilities.ClipBySolid(
                                                       SolidUtilities.JoinSolids(
                                                           new List<Solid>
                                                           {
                                                        existingSource.InflatedBeamSolid,
                                                        headersNailingSource.InflatedBeamSolid,
                                                           }), tempLongCurve).Count == 1)
                                                {
                                                    var clippedCurves = SolidUtilities.ClipBySolid(headersNailingSource.InflatedBeamSolid, tempLongCurve);

                                                    if (clippedCurves.Count == 1)
                                                    {
                                                        double delta = clippedCurves[0].ApproximateLength;
                                                        int samePointCurve = studCurve.ClosestEndPoint(clippedCurves[0]);
                                                        if (samePointCurve != -1)
                                                        {
                                                            existingSource.NailingCurves[i] = existingSource.NailingCurves[i].LenthenCurve(samePointCurve == 0 ? delta : 0, samePointCurve == 1 ? delta : 0);
                                                            // A header is marked for removal only once it has
                                                            // lengthened a line, so headers that touched nothing
                                                            // keep their own nailing lines.
                                                            headerForRemove.Add(headersNailingSource.Element.UniqueId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (!headerForRemove.IsNullOrEmptyIList())
                                {
                                    // Removal runs per part after all of its lines are processed,
                                    // so a removed header still served every stud line of this
                                    // part.
                                    layerPart.PartNailingSources.RemoveAll(x => headerForRemove.Any(headerUid => headerUid == x.Element.UniqueId));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return layerPartsNailingInfo;
        }

        /// <summary>
        /// Gathers the header and header frame beams, plus the top support header beams, of every
        /// opening on the frame. Later matching is by UniqueId against the part's sources, so a
        /// beam listed twice adds no extra source. If a step throws, what was gathered so far is
        /// returned.
        /// </summary>
        private static List<FamilyInstance> CollectHeaders(TotalFrame partNailedToFrame, FramingHost frameHost)
        {
            var header = new List<FamilyInstance>();
            try
            {
                if (!partNailedToFrame.FrameOpenings.IsNullOrEmptyIList())
                {
                    foreach (var opening in partNailedToFrame.FrameOpenings)
                    {
                        var headers = opening.GetHeaderAndHeaderFrameBeams(frameHost.Document, true);
                        var topSupport = opening.GetTopSupportHeaderBeams(frameHost.Document, true);
                        header.AddRange(headers);
                        header.AddRange(topSupport);
                    }
                }
            }
            catch (Exception)
            {

            }
            return header;
        }

        /// <summary>
        /// Reorients and splits one part's curves into vertical, horizontal and angled groups, then
        /// sorts them by start point. The reoriented curves are also written back into each
        /// source's NailingCurves.
        /// </summary>
        public static List<NailingCurve> GetNailingCurvesSorted(PartNailingInfo partAndnailingCurves, FrameVectors fv)
        {
            var orderedCurves = new List<NailingCurve>();
            try
            {
                var orderedHorizontalAndAngledCurves = new List<NailingCurve>();
                var orderedVerticalAndAngledCurves = new List<NailingCurve>();
                var angledCurves = new List<NailingCurve>();

                // The comparer is built from LeftToRight and then BottomToTop and is applied to
                // curve start points.
                var ltrComparer = new XYZ_ByMultipleDirectionComparer(fv.LeftToRight, fv.BottomToTop, null);

                foreach (var source in partAndnailingCurves.PartNailingSources)
                {
                    for (int i = 0; i < source.NailingCurves.Count; i++)
                    {
                        var vector = VectorUtils.GetVectorOfCurve(source.NailingCurves[i]);
                        // Vertical means perpendicular to LeftToRight within tolerance. With
                        // LeftToRight (1,0,0) and BottomToTop (0,0,1), a curve along (0,0,1) has
                        // dot 0 with LeftToRight and is vertical, while its dot with BottomToTop
                        // is 1, so it is not horizontal. A vector perpendicular to both would be
                        // placed in both lists.
                        bool isVertical = DoubleUtilities.IsDoublesEqual(vector.DotProduct(fv.LeftToRight), 0);
                        bool isHorizontal = DoubleUtilities.IsDoublesEqual(vector.DotProduct(fv.BottomToTop), 0);
                        bool isAngled = !isVertical && !isHorizontal;

                        // Vertical lines are turned to run bottom to top and all others left to
                        // right, so the start point used for sorting sits at a consistent end.
                        if (isVertical)
                        {
                            source.NailingCurves[i] = CurveUtils.MakeCurveGoDirection(source.NailingCurves[i], fv.BottomToTop);
                        }
                        else
                        {
                            source.NailingCurves[i] = CurveUtils.MakeCurveGoDirection(source.NailingCurves[i], fv.LeftToRight);
                        }
                        
                        // The offset type depends only on the source, so every curve of one source
                        // gets the same type.
                        var nailingOffsetType = DefineNailingSpacingByEgde(source);

                        if (isVertical)
                        {
                            orderedVerticalAndAngledCurves.Add(new NailingCurve(
                                source.NailingCurves[i], nailingOffsetType, source.HostPart, source));
                        }

                        if (isHorizontal)
                        {
                            orderedHorizontalAndAngledCurves.Add(new NailingCurve(
                                source.NailingCurves[i], nailingOffsetType, source.HostPart, source));
                        }

                        if (isAngled)
                        {
                            angledCurves.Add(new NailingCurve(
                                source.NailingCurves[i], nailingOffsetType, source.HostPart, source));
                        }
                    }
                }

                // Angled curves join the horizontal list and are sorted together with it; the
                // vertical list holds only vertical curves.
                orderedHorizontalAndAngledCurves.AddRange(angledCurves);
                orderedHorizontalAndAngledCurves = orderedHorizontalAndAngledCurves
                    .OrderBy(x => CurveUtils.GetEndPoint(x.C, 0), ltrComparer).ToList();
                orderedVerticalAndAngledCurves = orderedVerticalAndAngledCurves
                    .OrderBy(x => CurveUtils.GetEndPoint(x.C, 0), ltrComparer).ToList();

                // The output puts all horizontal and angled curves first, then the vertical ones.
                orderedCurves = new List<NailingCurve>();
                orderedCurves.AddRange(orderedHorizontalAndAngledCurves);
                orderedCurves.AddRange(orderedVerticalAndAngledCurves);

            }
            catch { }

            // If an exception happens before the lists are joined, an empty list is returned, but
            // any curves already reoriented stay changed in their sources.
            return orderedCurves;
        }

        /// <summary>
        /// Determines how curve offset will be calculated in respect of sheathing edge
        /// </summary>
        private static NailingLineOffsetType DefineNailingSpacingByEgde(PartNailingSource nailingSource)
        {
            // Defaults to interior spacing. Side edges and inner loop edges switch to exterior
            // spacing, while a missing EdgeInfo or any other edge position keeps interior.
            NailingLineOffsetType res = NailingLineOffsetType.NailingSpacingInterior;
            try
            {
                if (nailingSource.EdgeInfo != null)
                    switch (nailingSource.EdgeInfo.EdgePositionByProfile)
                    {
                        case PartEdgePosition.SideEdge:
                        case PartEdgePosition.InnerLoopEdge:
                            res = NailingLineOffsetType.NailingSpacingExterior;
                            break;
                    }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Finds which sheathing layer matches layerToCalculate, numbers it as
        /// PromptToDrawNailingLines does, and runs NailingAnalysis.Export with that layer's
        /// configuration. If no layer matches, the result is empty and currentLayerConfig stays
        /// null.
        /// </summary>
        private static List<PartNailingInfo> GetLayerPartsNailingInfos(List<HostObjectLayerConfigVM> sheetingLayersVm, 
            CompoundStructureLayerInfo layerToCalculate, FramingHost frameHost, out CurrentCncNailingConfiguration currentLayerConfig,
            CncNailingConfiguration cncNailingConfig = null, List<ElementId> filteredOutLayerPartsIds = null)
        {
            currentLayerConfig = null;
            var res = new List<PartNailingInfo>();
            try
            {

            // The split and reversal match PromptToDrawNailingLines, so a layer gets the same
            // number here as when it is drawn.
            var layersInsideCore = sheetingLayersVm
                .FindAll(x => x.IsExteriorFromCore || x.IsInCoreBoundary);
            layersInsideCore.Reverse();

            var layersOutsideCore = sheetingLayersVm
                .FindAll(x => !x.IsExteriorFromCore && !x.IsInCoreBoundary);


                if (cncNailingConfig == null)
                {
                    //No default configuration was initialized outside of the export / calculation process so new config will be created and applied for each layer 
                    cncNailingConfig = CncNailingSettingsConfigurationRepository.GetDefaultConfigStatic().CncNailingSettings;
                }
                
                // When several configurations are not passed in, the one default from above is
                // shared by both loops.
                for (int layerIndex = 0; layerIndex < layersInsideCore.Count; layerIndex++)
                {
                    // Every match runs a full NailingAnalysis. If a layer matches in both lists,
                    // the outside-core result and configuration replace the in-core ones.
                    if (LayerComparer.IsEqual( frameHost.Document, layersInsideCore[layerIndex], layerToCalculate))
                    {
                        currentLayerConfig = GetCncNailingConfig(cncNailingConfig, layerIndex + 1);
                        var nailingCalculator = new NailingAnalysis( currentLayerConfig);
                        res = nailingCalculator.Export(frameHost, layerToCalculate, sheetingLayersVm, filteredOutLayerPartsIds);
                    }
                }

                for (int layerIndex = 0; layerIndex < layersOutsideCore.Count; layerIndex++)
                {
                    if (LayerComparer.IsEqual( frameHost.Document, layersOutsideCore[layerIndex], layerToCalculate))
                    {
                        currentLayerConfig = GetCncNailingConfig(cncNailingConfig, layerIndex + 1);
                        var nailingCalculator = new NailingAnalysis(currentLayerConfig);
                        res = nailingCalculator.Export(frameHost, layerToCalculate, sheetingLayersVm, filteredOutLayerPartsIds);
                    }
                }
            }
            catch { }

            return res;
        }

        /// <summary>
        /// layerIndexFromCoreToOutside under index 1 should be set 
        /// </summary>
        public static CurrentCncNailingConfiguration GetCncNailingConfig(CncNailingConfiguration cncConfig, int layerIndexFromCoreToOutside)
        {
            // Wraps the configuration with the number as given; nothing checks that the numbering
            // starts at 1.
            return new CurrentCncNailingConfiguration(cncConfig, layerIndexFromCoreToOutside);
        }
    }

    /// <summary>
    /// Binds one nailing configuration to one sheathing layer number, so offsets and line positions
    /// can be read without passing the number each time.
    /// </summary>
    public class CurrentCncNailingConfiguration
    {
        public int SheathingLayerNumber { get { return _sheathingLayerNumber; } }
        private int _sheathingLayerNumber = 1;
        private CncNailingConfiguration _nailingConfiguration;
        public CncNailingConfiguration NailingConfiguration { get { return _nailingConfiguration; } }

        public CurrentCncNailingConfiguration(CncNailingConfiguration nailingConfiguration, int sheathingLayerNumber)
        {
            _nailingConfiguration = nailingConfiguration;
            _sheathingLayerNumber = sheathingLayerNumber;
        }

        /// <summary>
        /// Returns 0 when there is no configuration. Since Export treats a value of 1 as an on
        /// switch, a missing configuration leaves both stud line extensions off.
        /// </summary>
        public double GetOffset(NailingLineOffsetType offsetType)
        {
            if (_nailingConfiguration != null)
            {
                return _nailingConfiguration.GetOffset(offsetType, _sheathingLayerNumber);
            }
            return 0d;
        }

        /// <summary>
        /// Returns NailingLinePosition.None when there is no configuration; otherwise the position
        /// comes from the configuration for this layer number.
        /// </summary>
        public NailingLinePosition GetNailingLinePosition(NailingLineOffsetType offsetType)
        {
            if (_nailingConfiguration != null)
            {
                return _nailingConfiguration.GetNailingLinePosition(offsetType, _sheathingLayerNumber);
            }
            return NailingLinePosition.None;
        }
    }
}
