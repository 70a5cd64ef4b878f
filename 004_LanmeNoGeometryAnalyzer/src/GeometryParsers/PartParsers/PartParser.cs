/*
 * Turns a Revit part into a parsed sheet in two stages, geometry first and cuts second. The
 * geometry stage works on a clone of the element's PositionVectors, which may be adjusted and then
 * given a transform, and from it extracts visible solids and faces. It then derives bounding
 * planes, a profile contour, bounding faces and four corner points, returning null at the first
 * piece it cannot find. The cut stage passes the bounding planes to the start-plane callback and
 * gathers hosted cutting elements as detail cuts. It then adds cuts found from faces, contour and
 * apertures, merges cuts sharing planes, and hands the sheet to the chained cuts parser.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.PartProfileProvider;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts.CltPanelsConnectionDovetailMortises;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.HelperClasses;
using LanmeNo.GeometryAnalyzer.Models;
using Autodesk.Revit.DB;
using System;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.CollectionExtensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;

/// <summary>
/// Keeps no per-part state in its own fields; each call writes its results into the args object and
/// the returned sheet.
/// </summary>
public class PartParser : IPartParser {
    private DocumentContainer _docH;
    private IPartProfileByVectorsProvider _partProfileByVectorsProvider;
    private ISolidExtractor _solidsExtractor;
    private IValueProvider<List<Solid>, List<FaceInfo>> _facesCollector;
    private IBoundingPlanesParser _boundaryPlanesParser;
    private IValueProvider<Element, IBoundingFacesParser> _boundaryFacesParserProvider;
    /// <summary>
    /// Invoked with the part's bounding planes at the start of ParseCuts, before any cut is
    /// collected.
    /// </summary>
    private Action<BoundingPlanes> _setStartPlaneFunc { get; set; }
    private IChainedCutsParser _cutsParser { get; set; }
    private ICutsPrecollector _initialCutsCollector;
    private ICuttingDetailFacesParser _cuttingDetailFacesParser;
    private IPositionVectorsAppliedTransformCalculator _positionVectorsAppliedTransformCalculator;
    private IPositionVectorsAdjuster _positionVectorsAdjuster;

    private PartParser(
        DocumentContainer docH, 
        ISolidExtractor solidsExtractor,
        IValueProvider<List<Solid>, List<FaceInfo>> facesCollector,
        IBoundingPlanesParser boundaryPlanesParser,
        IValueProvider<Element, IBoundingFacesParser> boundaryFacesParserProvider,
        Action<BoundingPlanes> setStartPlaneFunc,
        ICutsPrecollector initialCutsCollector,
        IChainedCutsParser cutsParser,
        ICuttingDetailFacesParser cuttingDetailFacesParser,
        IPositionVectorsAppliedTransformCalculator positionVectorsAppliedTransformCalculator
    ) {
        _docH = docH;
        // The only collaborator built here rather than injected; it is given the same document
        // container.
        _partProfileByVectorsProvider = new PartProfileByVectorsProvider(_docH);
        _solidsExtractor = solidsExtractor;
        _facesCollector = facesCollector;
        _boundaryPlanesParser = boundaryPlanesParser;
        _boundaryFacesParserProvider = boundaryFacesParserProvider;
        _setStartPlaneFunc = setStartPlaneFunc;
        _initialCutsCollector = initialCutsCollector;
        _cutsParser = cutsParser;
        _cuttingDetailFacesParser = cuttingDetailFacesParser;
        _positionVectorsAppliedTransformCalculator = positionVectorsAppliedTransformCalculator;
    }

    /// <summary>
    /// Mirrors the private constructor; the adjuster is not among the arguments and is attached
    /// afterwards through SetPositionVectorsAdjuster.
    /// </summary>
    public static PartParser Create(
        DocumentContainer docH, 
        ISolidExtractor solidsExtractor,
        IValueProvider<List<Solid>, List<FaceInfo>> facesCollector,
        IBoundingPlanesParser boundaryPlanesParser,
        IValueProvider<Element, IBoundingFacesParser> boundaryFacesParserProvider,
        Action<BoundingPlanes> setStartPlaneFunc,
        ICutsPrecollector initialCutsCollector,
        IChainedCutsParser cutsParser,
        ICuttingDetailFacesParser cuttingDetailFacesParser,
        IPositionVectorsAppliedTransformCalculator positionVectorsAppliedTransformCalculator
    ) {
        return new PartParser(
            docH, 
            solidsExtractor, 
            facesCollector,
            boundaryPlanesParser,
            boundaryFacesParserProvider,
            setStartPlaneFunc,
            initialCutsCollector,
            cutsParser,
            cuttingDetailFacesParser,
            positionVectorsAppliedTransformCalculator
        );
    }
    
    /// <summary>
    /// Returns this so the call can be chained after Create; while unset, ParseGeometry skips the
    /// adjust step.
    /// </summary>
    public PartParser SetPositionVectorsAdjuster(IPositionVectorsAdjuster positionVectorsAdjuster) {
        _positionVectorsAdjuster = positionVectorsAdjuster;
        return this;
    }

    /// <summary>
    /// Cuts are never parsed when geometry yields null, and an exception in either stage makes the
    /// whole result null rather than a partial sheet.
    /// </summary>
    public IParsedSheat Provide(PartParserArgs partParserArgs) {
        try {
            var parsedResult = ParseGeometry(partParserArgs);
            if (parsedResult == null) return null;
            parsedResult = ParseCuts(parsedResult, partParserArgs);
            return parsedResult;
        }
        catch (Exception e) {
        }
        return null;
    }

    private IParsedSheat ParseGeometry(PartParserArgs partParserArgs) {
        try {
            var part = partParserArgs.P;
            var vectors = partParserArgs.PV;
            // The adjuster and the transform calculator work on this clone, and the sheet later
            // stores the args' vectors and this clone as separate properties.
            var pv = vectors.Clone();
            if (_positionVectorsAdjuster != null) {
                pv = _positionVectorsAdjuster.Adjust(pv);
            }
            // Runs before solids are extracted, because extraction and every later transform step
            // read pv.AppliedTransform.
            _positionVectorsAppliedTransformCalculator?.ApplyTransform(pv);
            var allSolids = _solidsExtractor.Get(part, pv.AppliedTransform, SolidUtilities.GetVisibleSolids);
            var allFaces = _facesCollector.Provide(allSolids);
            // Without faces there is nothing to bound, so the part is dropped.
            if (allFaces.IsEmpty()) return null;
            var bp = _boundaryPlanesParser.Parse(pv, allFaces);
            if (bp == null) return null;
            // Written back into the args because the profile provider on the next line receives
            // only the args.
            partParserArgs.BP = bp;
            var profileContour = _partProfileByVectorsProvider.Provide(partParserArgs);
            if (profileContour == null) return null;
            // Moves the contour into the same transformed space as the extracted solids; the
            // identity check skips the work when no transform was applied.
            if (pv.AppliedTransform != Transform.Identity) {
                profileContour.ApplyTransform(pv.AppliedTransform);
            }
            var transformedDatumPlane = partParserArgs.DatumPlane.Copy();
            if (pv.AppliedTransform != Transform.Identity) {
                transformedDatumPlane = transformedDatumPlane.ApplyTransform(pv.AppliedTransform);
            }
            var boundaryFaces = CollectPartBoundingFaces(
                part, 
                profileContour, 
                pv, 
                bp, 
                allFaces,
                partParserArgs.FrameVectorsFliped);
            // An empty corner list drops the part; otherwise the first four entries are stored on
            // the bounding planes.
            var cornerPoints = CalculateCornerPoints(bp, transformedDatumPlane, partParserArgs.PV);
            if (cornerPoints.IsEmpty()) return null;
            bp.BLP = cornerPoints[0];
            bp.TLP = cornerPoints[1];
            bp.TRP = cornerPoints[2];
            bp.BRP = cornerPoints[3];
            

            // BP and BpByElementPv are set to the same object here, and JoinedSolid is the first
            // extracted solid, or null if there is none.
            return new ParsedSheat(partParserArgs.P) {
                ElementPv = partParserArgs.PV,
                PV = pv,
                Faces = allFaces,
                BP = bp,
                BpByElementPv = bp,
                BF = boundaryFaces,
                ProfileContour = profileContour,
                JoinedSolid = allSolids.FirstOrDefault(),
            };
        }
        catch (Exception e) {
        }

        return null;
    }

    private IParsedSheat ParseCuts(IParsedSheat sheat, PartParserArgs partParserArgs) {
        _setStartPlaneFunc.Invoke(sheat.BP);
        // Order matters here: CollectInitialCutsByGeometry reads InitialCutouts to look up the
        // detail faces and to take them out of the faces it inspects, so hosted detail cuts must
        // be added first.
        sheat.InitialCutouts.AddRange(CollectHostedElementsAsCommands(sheat));
        sheat.InitialCutouts.AddRange(CollectInitialCutsByGeometry(sheat, partParserArgs));
        // With no initial cutouts the chained parser is skipped and Cuts keeps whatever value the
        // sheet already had.
        if (sheat.InitialCutouts.IsEmpty()) {
            return sheat;
        }

        // A null from the chained parser becomes an empty list, so Cuts is non-null once this line
        // runs.
        sheat.Cuts = _cutsParser.AnalyzeElementForCuts(sheat) ?? new List<ICut>();
        return sheat;
    }

    private List<XYZ> CalculateCornerPoints(BoundingPlanes bp, Plane datumPlane, PositionVectors pv) {
        // Each corner is found by pairing one left or right vector with one top or bottom vector
        // against the same datum plane.
        var trC = CutParsingHelperUtils.FindCorner(bp, pv.Right, pv.Top, datumPlane);
        var brC = CutParsingHelperUtils.FindCorner(bp, pv.Right, pv.Bottom, datumPlane);
        var tlC = CutParsingHelperUtils.FindCorner(bp, pv.Left, pv.Top, datumPlane);
        var blC = CutParsingHelperUtils.FindCorner(bp, pv.Left, pv.Bottom, datumPlane);
            
        return new List<XYZ>() { blC, tlC, trC, brC};
    }

    private BoundingFaces CollectPartBoundingFaces(
        Part part, 
        ProfileByVectors profileContour, 
        PositionVectors pv, 
        BoundingPlanes bp, 
        List<FaceInfo> allFacesCur, 
        bool frameVectorsFliped) {
        // Only faces on a side plane go to the bounding-faces parser, which the provider chooses
        // for this particular part.
        var sidePlanesFacesCur = allFacesCur.FindAll(x => bp.FaceIsOnSidePlane(x));
        var faces = _boundaryFacesParserProvider.Provide(part).Parse(pv, bp, sidePlanesFacesCur);
        // The outer contour and any inner loops are inflated together into one solid, as thick as
        // the distance from table side to top side, so that its faces follow the panel outline
        // including openings; the direction is reversed when the frame vectors are flipped.
        var allProfileCurves = new List<List<Curve>> { profileContour.ContourLoopStartingFromLeftSide };
        if (!profileContour.InnerClosedLoops.IsNullOrEmptyIList()) {
            allProfileCurves.AddRange(profileContour.InnerClosedLoops);
        }
        var rawSolid = SolidUtilities.GetInflatedSolid(
            allProfileCurves,
            !frameVectorsFliped ? pv.TableSide : pv.TableSide.Negate(),
            bp.TableSide.DistanceTo(bp.TopSide),
            false);
        var solidFaces = _facesCollector.Provide(new List<Solid>() { rawSolid });
        // Part faces lying on any face of that solid, within 0.0001, count as outline faces; faces
        // the parser already classified are removed, so no face is added twice.
        var undefinedSideFaces = allFacesCur.FindAll(fi => solidFaces.Any(f => f.F.IsOnFace(fi.F, false, 0.0001)));
        undefinedSideFaces.RemoveAll(x => faces.AllBoundingFaces.Any(bf => bf.GUID == x.GUID));
        // The parser may leave this list null, so it is created before appending.
        if (faces.UndefinedSideBoundingFaces == null) faces.UndefinedSideBoundingFaces = new List<FaceInfo>();
        faces.UndefinedSideBoundingFaces.AddRange(undefinedSideFaces);
        return faces;
    }

    /// <summary>
    /// Each hosted or cutting element is tested against the detail kinds in a fixed order and takes
    /// only the first kind it matches; elements matching none are skipped. The mortise kind also
    /// requires the element to be hosted by or nested in this part. On an exception the cuts found
    /// so far are returned.
    /// </summary>
    private List<CutInfo> CollectHostedElementsAsCommands(IParsedSheat parsedSheat) {
        var voids = new List<CutInfo>();
        try {
            var hElements = GetHostedElements(parsedSheat.E);
            if (!hElements.IsNullOrEmptyIList()) {
                foreach (var hostedElement in hElements) {
                    if (SlotCutParserByDetail.IsSlotCutElement(hostedElement)) {
                        voids.Add(new CutInfo() {
                            CuttingElement = hostedElement,
                            Type = CutType.SlotByDetail,
                        });
                    }
                    else if (DrillCutByDetailParser.IsDrillElement(hostedElement)) {
                        voids.Add(new CutInfo() {
                            CuttingElement = hostedElement,
                            Type = CutType.DrillByDetail,
                        });
                    }
                    else if (DovetailMortiseOnSideByDetailCutParser.IsDovetailMortiseOnSideCutElement(hostedElement)) {
                        voids.Add(new CutInfo() {
                            CuttingElement = hostedElement,
                            Type = CutType.DovetailMortiseOnSideByDetail,
                        });
                    }
                    else if (DovetailMortiseAlongSideByDetailCutParser.IsDovetailMortiseAlongSideCutElement(hostedElement)) {
                        voids.Add(new CutInfo() {
                            CuttingElement = hostedElement,
                            Type = CutType.DovetailMortiseAlongSideByDetail,
                        });
                    }
                    else if (MortiseByMortiseDetailCutParser.IsMortiseElement(hostedElement as FamilyInstance) && CutsByDetailsHelperUtils.IsHostedOrNested(parsedSheat.E, hostedElement)) {
                        voids.Add(new CutInfo() {
                            CuttingElement = hostedElement,
                            Type = CutType.RoundedTenonMortise,
                        });
                    }
                }
            }
        }
        catch (Exception e) {
        }

        return voids;
    }

    private List<CutInfo> CollectInitialCutsByGeometry(IParsedSheat parsedSheat, PartParserArgs partParserArgs) {
        try {
            // A new list holding the same faces, so faces can be removed here without changing the
            // sheet's Faces.
            var facesForCuts = parsedSheat.Faces.Select(x => x).ToList();
            var facesInCutsByDetails = new List<FaceInfo>();
            if (!parsedSheat.InitialCutouts.IsNullOrEmptyIList()) {
                foreach (var cutInfo in parsedSheat.InitialCutouts) {
                    // Rip cuts and entries without a cutting element are not looked up for detail
                    // faces.
                    if (cutInfo.CuttingElement != null && cutInfo.Type != CutType.LongitudinalRipCut) {
                        var element = cutInfo.CuttingElement;
                        // For a detail nested inside a hosted family, the faces are read from its
                        // parent family instance, its SuperComponent.
                        if (CutsByDetailsHelperUtils.IsNestedInsideHosted(parsedSheat.E, cutInfo.CuttingElement)) {
                            element = (cutInfo.CuttingElement as FamilyInstance).SuperComponent;
                        }
                        var faces = _cuttingDetailFacesParser.AnalyzeDetailForFaces(parsedSheat, element, parsedSheat.PV.AppliedTransform);
                        if (!faces.IsNullOrEmptyIList()) {
                            cutInfo.CutFaces = faces;
                            facesInCutsByDetails.AddRange(faces);
                        }
                    }
                }

                // Detail faces accepted by CheckIfFacePlaneCutIsClean at tolerance 0.00985 stay in
                // facesForCuts; all other detail faces are taken out, so the geometric collector
                // does not report them again as separate cuts.
                if (!facesInCutsByDetails.IsNullOrEmptyIList()) {
                    facesInCutsByDetails.RemoveAll(x => CutInfo.CheckIfFacePlaneCutIsClean(x, facesForCuts, 0.00985));
                    facesForCuts.RemoveAll(x => facesInCutsByDetails.Any(fi => fi.GUID == x.GUID));
                }
            }

            var cutsCur = _initialCutsCollector.CollectPossibleCuts(parsedSheat, facesForCuts) ??
                 new List<CutInfo>();
            // Start and end cuts whose first face normal is parallel, in either direction, to
            // BP.Right are discarded; this reads CutFaces[0], so every such cut needs at least one
            // face.
            cutsCur.RemoveAll(ic =>
                (ic.Type == CutType.StartCut || ic.Type == CutType.EndCut) &&
                ic.CutFaces[0].N.AreEqualInAnyDirection(parsedSheat.BP.Right, 0.0001));
            // Each flag in the args turns on one extra source of cuts; the first two read the same
            // filtered facesForCuts.
            if (partParserArgs.TrimPanelContour) {
                cutsCur.AddRange(CollectPartContourCuts(parsedSheat, facesForCuts));
            }

            if (partParserArgs.AnalyzePanelContourForCuts) {
                cutsCur.AddRange(CollectPartContourCutouts(parsedSheat, facesForCuts));
            }

            if (partParserArgs.ParseAperturesAsPockets) {
                var pocket = ParseAperturesAsPockets(parsedSheat);
                if (pocket != null) {
                    cutsCur.Add(pocket);
                }
            }

            // Every cut, including those from the injected collector, is pointed back at this
            // sheet before merging.
            cutsCur.ForEach(x => x.HostSolidData = parsedSheat);
            cutsCur = ConnectCutsOnSamePlane(parsedSheat, cutsCur);
            return cutsCur;
        }
        catch (Exception e) {
        }

        return new List<CutInfo>();
    }

    private CutInfo ParseAperturesAsPockets(IParsedSheat parsedSheat) {
        // Only the first rectangular inner loop yields a pocket, which carries no faces or
        // position; later apertures are not returned, and the result is null when no loop is
        // rectangular.
        foreach (var innerClosedLoop in parsedSheat.ProfileContour.InnerClosedLoops) {
            var ca = new CurveArray();
            foreach (var curve in innerClosedLoop) {
                ca.Append(curve);
            }

            if (ca.IsRectangular()) {
                return new CutInfo() {
                    HostSolidData = parsedSheat,
                    Type = CutType.AperturePocket,
                };
            }
        }

        return null;
    }

    private List<CutInfo> CollectPartContourCutouts(IParsedSheat parsedSheat, List<FaceInfo> facesForCuts) {
        var boundaryCuts = new List<CutInfo>();
        try {
            if (!facesForCuts.IsNullOrEmptyIList()) {
                // Clean cut faces are handled by CollectPartContourCuts, so this method takes the
                // remaining bounding faces that are neither clean nor on the top or table side.
                var cleanCutFaces =
                    CutInfo.FindCleanCutFaces(
                        facesForCuts,
                        parsedSheat.Faces,
                        parsedSheat.BP);

                // Joined faces are grouped so that each group becomes one cutout.
                var facesCutBoundary =
                    FaceInfo.GroupByJoinedFaces(facesForCuts
                        .FindAll(x => parsedSheat.BF.AllBoundingFaces.Any(cf => cf.GUID == x.GUID))
                        .FindAll(x => !cleanCutFaces.Any(cf => cf.GUID == x.GUID))
                        .FindAll(x => !parsedSheat.BF.TopSideFaces.Any(cf => cf.GUID == x.GUID))
                        .FindAll(x => !parsedSheat.BF.TableSideFaces.Any(cf => cf.GUID == x.GUID)));
                    
                if (!facesCutBoundary.IsNullOrEmptyIList()) {
                    foreach (var facesCut in facesCutBoundary) {
                        var cutInfo = new CutInfo() {
                            HostSolidData = parsedSheat,
                        };
                        cutInfo.CutFaces = facesCut;
                        // Groups whose position resolves to None are dropped; the main face is the
                        // largest-area bounding face at that position, or null if that position
                        // has no faces.
                        var faceCutPosition = CutInfo.GetCutPosition(cutInfo);
                        if (faceCutPosition != CutPosition.None) {
                            cutInfo.Position = faceCutPosition;
                            cutInfo.MainFace = parsedSheat.BF.GetFacesByPosition(faceCutPosition)?.OrderBy(x => x.F.Area)
                                .LastOrDefault();
                            boundaryCuts.Add(cutInfo);
                        }
                    }
                }
            }
        } catch {
            
        }
        return boundaryCuts;
    }

    /// <summary>
    /// Splits clean cut faces into two kinds. A face whose plane meets the table-side plane along a
    /// line parallel to BP.Right becomes an along-side cut; every other clean face becomes a start
    /// or end cut.
    /// </summary>
    private List<CutInfo> CollectPartContourCuts(IParsedSheat parsedSheat, List<FaceInfo> facesForCuts) {
        var boundaryCuts = new List<CutInfo>();
        try {
            var cleanCutFaces =
                CutInfo.FindCleanCutFaces(
                    facesForCuts,
                    parsedSheat.Faces,
                    parsedSheat.BP);
            if (!cleanCutFaces.IsNullOrEmptyIList()) {
                var alongsideCutFaces = cleanCutFaces.FindAll(fi =>
                    fi.PlaneByCenter.Intersect(parsedSheat.BP.TableSide).Direction.AreEqualInAnyDirection(
                        parsedSheat.BP.Right, 0.0001));
                if (!alongsideCutFaces.IsNullOrEmptyIList()) {
                    cleanCutFaces.RemoveAll(x => alongsideCutFaces.Any(along => along.GUID == x.GUID));
                    alongsideCutFaces.ForEach(fi => { boundaryCuts.Add(CreateAlongSideCut(parsedSheat.BP, fi)); });
                }

                if (!cleanCutFaces.IsNullOrEmptyIList()) {
                    cleanCutFaces.ForEach(fi => { boundaryCuts.Add(CreateCleanCut(parsedSheat.BP, fi)); });
                }
            }
        } catch {
            
        }

        return boundaryCuts;
    }

    private CutInfo CreateAlongSideCut(BoundingPlanes bp, FaceInfo fi) {
        // The normal is projected onto the table side, so only its in-plane direction decides the
        // side.
        var projectedDir = fi.N.GetVectorOnPlane(bp.TableSide);
        return new CutInfo() {
            MainFace = fi,
            Position = bp.FindPositionByNormal(projectedDir),
            CutFaces = new List<FaceInfo>() { fi },
            Type = CutType.AlongSideCut
        };
    }

    private CutInfo CreateCleanCut(BoundingPlanes bp, FaceInfo fi) {
        var projectedDir = fi.N.GetVectorOnPlane(bp.TableSide);
        // Angle from the fence-side normal to the projected normal, measured about the top-side
        // normal, in the range 0 to 2π. Example: 0.5π gives StartCut on the left, 1.5π gives
        // EndCut on the right, and exactly π still counts as a start cut.
        var angle = bp.FenceSide.Normal.AngleOnPlaneTo(projectedDir, bp.TopSide.Normal);
        var result = new CutInfo();
        result.MainFace = fi;
        result.CutFaces = new List<FaceInfo>() { fi };
        if (angle.IsLessOrEqual(Math.PI)) {
            result.Type = CutType.StartCut;
            result.Position = CutPosition.Left;
        }
        else {
            result.Type = CutType.EndCut;
            result.Position = CutPosition.Right;
        }

        return result;
    }

    /// <summary>
    /// Greedy grouping: each cut not yet used leads a group and pulls in every unused cut with the
    /// same face count whose faces all match the leader's faces plane for plane and pass the
    /// centre-to-centre intersection test. Only the leader is returned, with the members' faces
    /// added to CutFacesOnSamePlanes. Example: for cuts A, B and C where B shares A's planes, the
    /// result is A, carrying B's faces, followed by C.
    /// </summary>
    private List<CutInfo> ConnectCutsOnSamePlane(IParsedSheat parsedSheat, List<CutInfo> initialCuts) {
        try {
            var connectedCutsPerCut = new List<List<CutInfo>>();
            List<int> usedIdxs = new List<int>();
            for (int i = 0; i < initialCuts.Count; i++) {
                // usedIdxs records every leader and member, so each cut ends up in exactly one
                // group.
                if (usedIdxs.Any(x => x == i)) {
                    continue;
                }
                usedIdxs.Add(i);
                var curCuts = new List<CutInfo>() { initialCuts[i] };
                for (int j = 0; j < initialCuts.Count; j++) {
                    if (!usedIdxs.Any(x => x == j) && 
                        initialCuts[i].CutFaces.Count == initialCuts[j].CutFaces.Count && 
                        initialCuts[i].CutFaces.All(x =>
                            initialCuts[j].CutFaces.Any(y =>
                                x.PlaneByCenter.IsTheSamePlane(y.PlaneByCenter)))) {
                        var isToSunison = true;
                        foreach (var faceInfo in initialCuts[i].CutFaces) {
                            var faceToCoin = initialCuts[j].CutFaces.Find(x =>
                                x.PlaneByCenter.IsTheSamePlane(faceInfo.PlaneByCenter));
                            if (faceToCoin != null) {
                                // A face pair whose connecting line hits the checked faces, or a
                                // face with no plane match, stops the merge with this candidate.
                                isToSunison = !CutParsingHelperUtils.IsIntersectingFaces(
                                    LineUtils.NewLineBound(faceInfo.C, faceToCoin.C),
                                    parsedSheat.Faces.FindAll(x =>
                                        x.GUID != faceInfo.GUID && x.GUID != faceToCoin.GUID));
                            }
                            else {
                                isToSunison = false;
                            }

                            if (!isToSunison) {
                                break;
                            }
                        }

                        if (isToSunison) {
                            usedIdxs.Add(j);
                            curCuts.Add(initialCuts[j]);
                        }
                    }
                }

                connectedCutsPerCut.Add(curCuts);
            }

            var reconstructedCuts = new List<CutInfo>();
            foreach (var cuts in connectedCutsPerCut) {
                for (int j = 1; j < cuts.Count; j++) {
                    cuts[0].CutFacesOnSamePlanes.AddRange(cuts[j].AllFaces);
                }

                reconstructedCuts.Add(cuts[0]);
            }

            return reconstructedCuts;
        }
        catch (Exception e) {
        }

        // On any exception the unmerged list is returned unchanged.
        return initialCuts;
    }

    /// <summary>
    /// Combines hosted elements with solid and void cutting elements, skipping any whose UniqueId
    /// is already in the list, so an element found by more than one query appears only once.
    /// </summary>
    public static List<Element> GetHostedElements(Element host) {
        var elements = host.GetHostedElements(false);
        elements.AddRange(host.GetSolidCuttingElements().FindAll(x => !elements.Any(e => e.UniqueId == x.UniqueId)));
        elements.AddRange(host.GetInstanceVoidCuttingElements().FindAll(x => !elements.Any(e => e.UniqueId == x.UniqueId)));
        return elements;
    }
}
