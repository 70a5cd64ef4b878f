/*
 * Produces nailing curves that fix a sheathing layer to the framed layer beneath it. Provide
 * checks its arguments, builds NailingData from the layer under, then chooses a strategy by the
 * nailing type given to the constructor: contour nailing for StudsToFrameLayer and whole-layer
 * nailing through NailingAnalysisEngine for every other type. The resulting part infos are
 * filtered, optionally extended along opening headers or rotated top plates, and turned into
 * sorted NailingCurve lists. Contour nailing keeps a part edge only where its projection sits on
 * the beams below, then moves it inward and shortens it by the configured offsets. Exceptions are
 * swallowed: Provide then returns null, and a failing part is skipped.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.CncWood.BuisnessLogic.Frame.CncFrameAnalysis.Implementations.NailingLines
{
    /// <summary>
    /// One instance always nails the same way, because the nailing type is fixed at construction.
    /// </summary>
    public class NailingToBeamsProvider : INailingLinesProvider
    {
        /// <summary>
        /// Read only for the application's ShortCurveTolerance, which is the lower length limit for
        /// contour lines.
        /// </summary>
        private DocumentContainer _docH;
        private readonly SheatNailingType _nailingType;

        public NailingToBeamsProvider(DocumentContainer docH, SheatNailingType nailingType)
        {
            _docH = docH;
            _nailingType = nailingType;
        }

        /// <summary>
        /// Returns null when host, layer or layer config is missing, when NailingData cannot be
        /// built, when no parts are nailed, or on any exception. The emptiness check runs before
        /// filtering, so filters that remove everything still yield a result with an empty
        /// NailCurves list.
        /// </summary>
        public NailingLinesProviderResult Provide(NailingLinesProviderArgs item)
        {
            try
            {
            if (item?.Host == null) return null;
            if (item?.Layer == null) return null;
            if (item?.CurrentLayerConfig == null) return null;

            NailingData? nailingData = NailingData.InitNailingByFramedLayerUnder(item);
            if (nailingData is null) return null;

            List<PartNailingInfo>? nailedLayerParts = null;
            switch (_nailingType)
            {
                case SheatNailingType.StudsToFrameLayer:
                    nailedLayerParts = CalculateByPartContoursNailing(item?.Host, nailingData);
                    break;
                default:
                    nailedLayerParts = CalculateCompleteLayerNailing(item?.Host, nailingData);
                    break;
            }
            if (nailedLayerParts.IsEmpty()) return null;

            if (item.NailingElementsFiltering is not null
                and not EmptyFilter<Element>)
            {
                foreach (var nailedLayerPart in nailedLayerParts)
                {
                    // A source is removed when its element belongs to the filter, so the filter
                    // names targets to exclude. A part can be left with no sources and still stays
                    // in the list.
                    nailedLayerPart.PartNailingSources?.RemoveAll(x => item.NailingElementsFiltering.Belongs(x.Element));
                }
            }

            if (item.Config.NailingPartsFiltering is not null
                and not EmptyFilter<Element>)
            {
                // Parts are filtered through item.Config rather than CurrentLayerConfig. A
                // matching part is dropped whole.
                nailedLayerParts.RemoveAll(x => item.Config.NailingPartsFiltering.Belongs(x.PartInfo.Part));
            }

            // The OpeningHeaderLengthen offset acts as an on/off switch. A value of 1 enables the
            // header extension, while 0 or 1.5 leaves the lines unchanged.
            if (nailingData.LayerToNailTo.OpeningHeadersForNailing.IsNotEmpty() &&
                item.CurrentLayerConfig.GetOffset(NailingLineOffsetType.OpeningHeaderLengthen).IsDoubleEqual(1))
            {
                nailedLayerParts = CncNailingCalculator.ExtendStudNailingLineToGoByHeader(nailedLayerParts,
                    nailingData.LayerToNailTo.OpeningHeadersForNailing);
            }

            // Only WallSheat25mm nailing extends lines to rotated top plates. It also needs the
            // predicate, at least one top plate, and the RotatedTopPlateLengthen switch set to 1.
            if (_nailingType == SheatNailingType.WallSheat25mm &&
                item.IsRotatedBeamPredicate is not null &&
                nailingData.LayerToNailTo.TopPlates.IsNotEmpty() &&
                item.CurrentLayerConfig.GetOffset(NailingLineOffsetType.RotatedTopPlateLengthen).IsDoubleEqual(1))
            {
                var rotatedTopPlates = nailingData.LayerToNailTo.TopPlates
                    .FindAll(item.IsRotatedBeamPredicate);

                nailedLayerParts = CncNailingCalculator.ExtendStudNailingLineToGoByRotatedTopPlate(
                    nailedLayerParts, rotatedTopPlates);
            }

            List<NailingCurve> nailCurves = new ();
            foreach (var nailedLayerPart in nailedLayerParts)
            {
                // Curves are sorted within each part using the frame vectors, and the parts keep
                // their list order.
                nailCurves.AddRange(CncNailingCalculator.GetNailingCurvesSorted(nailedLayerPart, item.Host.FrameVectors));
            }

            return new NailingLinesProviderResult {AppliedCncNailingConfiguration = item.CurrentLayerConfig, NailCurves = nailCurves};
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Nails every part against every beam in one Export call, using the normal of the nailed
        /// layer's ExternalFromCoreP plane.
        /// </summary>
        private List<PartNailingInfo>? CalculateCompleteLayerNailing(IParsedHost frame, NailingData data)
        {
            return new NailingAnalysisEngine(
                    data.Configuration, 
                    frame.FrameVectors,
                    data.DistanceBetween,
                    data.LayerToNail.ExternalFromCoreP.Normal,
                    data.ValidBeamsUnderPartFilter)
                .Export(data.Parts, data.Beams);
        }

        /// <summary>
        /// normal points along the NailingPlane normal. normalBack points the opposite way and is
        /// used to extrude each part back towards the beams.
        /// </summary>
        private List<PartNailingInfo>? CalculateByPartContoursNailing(IParsedHost frame, NailingData nailingData)
        {
            var fv = frame.FrameVectors;
            XYZ normal = nailingData.NailingPlane.Normal;
            XYZ normalBack = normal.Negate();

            var parts = PartsAnalysisInfoBuilder.Create(fv)
                .SetAnalysisNormal(nailingData.NailToPlane.Normal)
                .Build(nailingData.Parts, true);

            if (parts.IsEmpty())
            {
                return null;
            }

            var result = new List<PartNailingInfo>();
            foreach (var partInfo in parts)
            {
                try
                {
                    // A part with the boolean "CNC Complete Nailing" parameter set is nailed whole
                    // by its own engine run, using the NailingPlane normal, and then skips the
                    // contour logic.
                    if (partInfo.Part.GetParameterValueAsBooleanNotNullable("CNC Complete Nailing"))
                    {
                        var analysisEngine = new NailingAnalysisEngine(
                                    nailingData.Configuration,
                                    fv,
                                    nailingData.DistanceBetween,
                                    normal,
                                    nailingData.ValidBeamsUnderPartFilter);

                        List<PartNailingInfo> currentElements = analysisEngine.Export(
                            new List<PartAnalysisInfo> { partInfo }, nailingData.Beams);

                        if (currentElements.IsNullOrEmptyIList())
                        {
                            continue;
                        }
                            
                        result.AddRange(currentElements);

                        continue;
                    }

                    // Beams are collected by extruding the part along normalBack over
                    // DistanceBetween.
                    var beams = UnderPartBeamsLookup
                        .ForPartInfo(partInfo)
                        .SetExtrusionData(normalBack, nailingData.DistanceBetween)
                        .FindUnderPartBeams(nailingData.Beams)
                        .ToList();

                    // A part with no beams beneath it is skipped, and the other parts are still
                    // nailed.
                    if (beams.IsNullOrEmptyIList())
                    {
                        continue;
                    }

                    // beamSources lets CalculateInitialLine match an edge to a parallel beam, and
                    // allBeamsSolids builds the union used for trimming.
                    var beamSources = new List<PartNailingSource>();
                    var allBeamsSolids = new List<Solid>();
                    foreach (var beam in beams)
                    {
                        var beamSolids = beam.GetVisibleNotEmptySolids(Transform.Identity);
                        if (beamSolids.IsNullOrEmptyIList()) continue;

                        allBeamsSolids.AddRange(beamSolids);
                        // A beam whose source cannot be created still adds its solids to the
                        // union, because they were added before this block.
                        try
                        {
                            var beamSource = PartNailingSource.Create(beam, normal, partInfo)
                                ?.GenerateInflatedBeamSolid(normal, 1.0);

                            if (beamSource is not null)
                            {
                                beamSources.Add(beamSource);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    
                    if (allBeamsSolids.IsNullOrEmptyIList())
                    {
                        continue;
                    }
                    
                    // Folds the solids left to right. For A, B and C the result is (A ∪ B) ∪ C.
                    var unionSolid = allBeamsSolids[0];
                    for (var i = 1; i < allBeamsSolids.Count; i++)
                    {
                        unionSolid = BooleanOperationsUtils.ExecuteBooleanOperation(
                            unionSolid, allBeamsSolids[i], BooleanOperationsType.Union);
                    }

                    var frontFaces = unionSolid.GetSolidFaces();

                    if (frontFaces.IsNullOrEmptyIList()) continue;
                    // Only the planar beam faces whose normal equals the nailing normal remain,
                    // which are the faces turned towards the sheathing.
                    frontFaces.RemoveAll(x =>
                        x is CylindricalFace ||
                        !x.GetNormal().IsVectorsEqual(normal));

                    if (frontFaces.IsNullOrEmptyIList()) continue;

                    var nailingPlane = nailingData.NailingPlane;
                    var nailingToPlane = nailingData.NailToPlane;
                    // Clips no longer than the NailsOutOfEdges offset are skipped.
                    var stepBack = nailingData.Configuration.GetOffset(NailingLineOffsetType.NailsOutOfEdges);
                    var nailingSources = new List<PartNailingSource>();

                    // Covers the outer contour and any inner contours, so opening edges are nailed
                    // too.
                    var profileModels = partInfo.GetOutterAndInnerModels();

                    foreach (var profileModel in profileModels)
                    {
                        foreach (var partEdge in profileModel.GetAllEdges())
                        {
                            // The part edge is projected onto NailToPlane, where the beam front
                            // faces lie.
                            Curve? edgeOnBack = ProjectionUtils.CurveProjectionOnPlane(partEdge.EdgeCurve, nailingToPlane);
                            if (edgeOnBack is null) continue;
                            // Requiring exactly one merged piece skips an edge that lies over no
                            // beam or spans a gap. For example, an edge crossing two studs with a
                            // space between them trims into two pieces and gets no line.
                            var attachedCurves = unionSolid.TrimCurveBySolid(edgeOnBack, SolidCurveIntersectionMode.CurveSegmentsInside)
                                .ConnectConnectedParallelCurves()?.ToList();

                            if (attachedCurves.IsNullOrEmptyIList() || attachedCurves.Count != 1)
                            {
                                continue;
                            }

                            // The whole projected edge is tried first, and if it is accepted it
                            // becomes the only line for that edge.
                            var initLine = CalculateInitialLine(
                                nailingData.Configuration, frontFaces, partEdge, edgeOnBack, partInfo, profileModel, fv,
                                beamSources, _docH.Doc.Application.ShortCurveTolerance);

                            if (initLine != null)
                            {
                                // The line is moved from the beam plane up to the sheathing's
                                // NailingPlane.
                                var frontCurves = new List<Curve> { ProjectionUtils.CurveProjectionOnPlane(initLine, nailingPlane) };

                                nailingSources.Add(PartNailingSource.Create(frontCurves, partInfo, null));
                                continue;
                            }

                            // Because attachedCurves holds exactly one curve here, this loop tries
                            // only the trimmed piece as a fallback.
                            foreach (var clip in attachedCurves)
                            {
                                if (clip.ApproximateLength <= stepBack)
                                    continue;

                                // The piece must lie on one of the beam front faces.
                                if (frontFaces.Any(frontF => frontF.IsOnFaceByNumberOfPoints(clip))
                                    is false)
                                {
                                    continue;
                                }

                                initLine = CalculateInitialLine(
                                    nailingData.Configuration, frontFaces, partEdge, clip, partInfo, profileModel, fv,
                                    beamSources, _docH.Doc.Application.ShortCurveTolerance);

                                if (initLine == null)
                                    continue;

                                var frontCurves = new List<Curve> {ProjectionUtils.CurveProjectionOnPlane(initLine, nailingPlane)};

                                nailingSources.Add(PartNailingSource.Create(frontCurves, partInfo, null));
                            }
                        }
                    }

                    if (nailingSources.IsNotEmpty())
                    {
                        result.Add(new PartNailingInfo(partInfo, nailingSources));
                    }
                }
                catch
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Moves a curve inward by the offset from GetOffsetFromEdge, rejects it if it is too
        /// short, and shortens its ends. It then requires the curve to lie on a beam front face and
        /// its projection to lie on the part's front face. Returns null on any rejection or
        /// exception.
        /// </summary>
        private Curve? CalculateInitialLine(
            CurrentCncNailingConfiguration currentLayerConfig,
            List<Face> frameNailingFaces,
            PartEdgeInfo partEdge,
            Curve edgeOnBack,
            PartAnalysisInfo partInfo,
            PartProfileModel profileModel,
            FrameVectors fv,
            List<PartNailingSource> partNailingSources,
            double shortCurveTolerance)
        {
            try
            {
                var legLength = currentLayerConfig.GetOffset(NailingLineOffsetType.LinkedLegNailsOut);
                var wallLengthen = currentLayerConfig.GetOffset(NailingLineOffsetType.VerticalEdgeElongation);
                var myLegLength = currentLayerConfig.GetOffset(NailingLineOffsetType.NailsOutOfEdges);

                // The inward direction is computed from the part edge and the part front face, not
                // from edgeOnBack.
                var vectorFrompartEdgeToInsidePart = VectorFrompartEdgeToInsidePart(
                    shortCurveTolerance, profileModel, partEdge, partEdge.EdgeCurve, partInfo.PartFrontFace);

                // Picks the first source whose element curve is parallel to the edge in either
                // direction, within 0.0001, and whose left-right bounds contain the edge midpoint.
                var beamSource = partNailingSources.Find(x =>
                    x.ElementLcCurve.Direction()
                        .AreEqualInAnyDirection(partEdge.EdgeCurve.Direction(), 0.0001) &&
                    x.IsInLeftRightBoundaries(partEdge.EdgeCurve.MiddlePoint()));

                var offsetFromEdge = GetOffsetFromEdge(
                    fv, partEdge, currentLayerConfig, beamSource, vectorFrompartEdgeToInsidePart);

                var offsetedCurve = edgeOnBack.CreateTransformed(
                    Transform.CreateTranslation(vectorFrompartEdgeToInsidePart * offsetFromEdge));
                
                // Both checks subtract LinkedLegNailsOut twice, even for vertical curves that are
                // later shortened by VerticalEdgeElongation. For example, a length of 1.0 with a
                // leg of 0.1 leaves 0.8, which must exceed both the tolerance and NailsOutOfEdges.
                if (offsetedCurve.ApproximateLength - (legLength * 2) <= shortCurveTolerance)
                    return null;

                if (offsetedCurve.ApproximateLength - (legLength * 2) <= myLegLength)
                    return null;

                // Curves parallel to BottomToTop get VerticalEdgeElongation at each end, and all
                // others get LinkedLegNailsOut. Both values are passed negated.
                if (fv.BottomToTop.AreEqualInAnyDirection(offsetedCurve.Direction(), 0.0001))
                {
                    offsetedCurve = offsetedCurve.LenthenCurve(-wallLengthen, -wallLengthen);
                }
                else
                {
                    offsetedCurve = offsetedCurve.LenthenCurve(-legLength, -legLength);
                }

                if (frameNailingFaces
                    .Any(frontF => frontF.IsOnFaceByNumberOfPoints(offsetedCurve))
                        is false)
                    return null;
                
                // The curve is projected onto the part's face plane, so it must also fall on the
                // sheathing itself.
                if ((partInfo.PartFrontFace.IsOnFaceByNumberOfPoints(
                        ProjectionUtils.CurveProjectionOnPlane(offsetedCurve, partInfo.GetFacePlane())))
                    is false)
                    return null;

                return offsetedCurve;
            }
            catch
            {
            }

            return null;
        }

        /// <summary> Vector to move nailing edge inside part
        /// </summary>
        public static XYZ VectorFrompartEdgeToInsidePart(
            double shortCurveTolerance,
            PartProfileModel profileModel,
            PartEdgeInfo partEdge,
            Curve edgeOnBack,
            Face backFace)
        {
            // Checks the engine's vector by stepping ShortCurveTolerance from the curve midpoint,
            // since Evaluate(0.5, true) is the normalized midpoint. If that point is off the face,
            // the vector is reversed. For example, with a tolerance of 0.003, a test point 0.003
            // outside the face flips the direction.
            var vectorFrompartEdgeToInsidePart = NailingAnalysisEngine.VectorFromPartEdgeToInsidePart(
                profileModel, partEdge, backFace);

            var point = edgeOnBack.Evaluate(0.5, true) + vectorFrompartEdgeToInsidePart * shortCurveTolerance;

            if (PointUtils.IsPointOnFace(backFace, point, 0.0001) is false)
            {
                vectorFrompartEdgeToInsidePart = vectorFrompartEdgeToInsidePart.Negate();
            }

            return vectorFrompartEdgeToInsidePart;
        }

        /// <summary>
        /// Precedence runs as follows: Has2x8 edges use LinkedLegNailsOut, then edges with a
        /// matching beam use the engine's side offset. All other edges use FromTopEdge, or
        /// FromBottomEdge for bottom edges, so left and right edges also take FromTopEdge.
        /// </summary>
        public double GetOffsetFromEdge(
            FrameVectors fv, PartEdgeInfo partEdge, CurrentCncNailingConfiguration currentLayerConfig,
            PartNailingSource? beamSource, XYZ vectorFrompartEdgeToInsidePart)
        {
            if (partEdge.EdgeType == PartEdgeType.Has2x8)
            {
                return currentLayerConfig.GetOffset(NailingLineOffsetType.LinkedLegNailsOut);
            }

            if (beamSource != null)
            {
                return NailingAnalysisEngine.GetAppropriateSideOffsetNr1(
                    fv, partEdge, beamSource, currentLayerConfig, vectorFrompartEdgeToInsidePart);
            }

            var offsetFromEdge = currentLayerConfig.GetOffset(NailingLineOffsetType.FromTopEdge);
            if (partEdge.Position == EdgePosition.Bottom)
            {
                offsetFromEdge = currentLayerConfig.GetOffset(NailingLineOffsetType.FromBottomEdge);
            }

            // Only left edges use HeaderEdgeElongation, and every other position uses
            // WallEdgeElongation.
            var wallLengthen = currentLayerConfig.GetOffset(NailingLineOffsetType.WallEdgeElongation);
            if (partEdge.Position == EdgePosition.Left)
            {
                wallLengthen = currentLayerConfig.GetOffset(NailingLineOffsetType.HeaderEdgeElongation);
            }

            return NailingAnalysisEngine.GetAppropriateSideOffset(
                fv ,partEdge.EdgeCurve, offsetFromEdge, wallLengthen);
        }
    }
}
