/*
 * Writes CNC marking positions into the "CNC Part Position" parameter of wooden framing members.
 * The work is grouped per host. WriteCncPositionsForMarking takes host/frame groups, either from
 * the current selection or from the whole project. It keeps only wood frames and gathers each
 * frame's non-empty wooden beams, clearing their parameter on the way. For every frame it builds a
 * FrameModelNew from the injected parser factory and collectors, then collects connected and
 * intersecting beams, marking info and top-plate markings. WriteCncPartPositionParameter then
 * turns each beam's cached markings into a text value. Cancellation and the progress window's
 * visibility are checked between steps; the global frame host type is switched for the run and
 * restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.FrameModel;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators.PositionVectorsByFrameCorrection;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Utils;
using LanmeNo.ProgressBar;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using FramingWallFrame = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame;
using Wall = Autodesk.Revit.DB.Wall;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class FramingCncMarking
    {
        /// <summary>
        /// Decides which progress message is shown and which global frame host type is set during a
        /// run.
        /// </summary>
        private readonly HostType _hostType;
        private readonly List<Type> _validFrameHostTypes;
        /// <summary>
        /// Builds a beam parser for each frame from its vectors, bounding planes and a
        /// position-vector adjuster.
        /// </summary>
        private readonly IFactory<IBeamParserWithMarkingCollector, IBeamParserWithMarkingCollectorProviderArgs> _beamParserProvider;
        private readonly IConnectedParsedBeamsCollector _connectedParsedBeamsCollector;
        private readonly IConnectedParsedBeamsCollector _intersectingBeamsCollector;
        /// <summary>
        /// Passed to every FrameModelNew and used when markings are collected for the top plates.
        /// </summary>
        private readonly IMarkingInfoCollector _topPlatesExternalIntersectionsMarkingsProvider;
        private readonly UIDocument _uiDoc;

        /// <summary>
        /// Builds a fully wired marker through FramingCNCMarkingProviderV2 from the given UI
        /// document's application.
        /// </summary>
        public static FramingCncMarking GetCncMarker(UIDocument uiDoc)
        {
            return new FramingCNCMarkingProviderV2(new DocumentContainer(uiDoc.Application, false, true))
                .Provide();
        }
        
        public FramingCncMarking(UIDocument uiDoc, HostType hostType, IFactory<IBeamParserWithMarkingCollector, IBeamParserWithMarkingCollectorProviderArgs> beamParserProvider, IConnectedParsedBeamsCollector connectedParsedBeamsCollector, IConnectedParsedBeamsCollector intersectingBeamsCollector, IMarkingInfoCollector topPlatesExternalIntersectionsMarkingsProvider)
        {
            this._uiDoc = uiDoc;
            this._hostType = hostType;
            this._validFrameHostTypes = ValidFrameHostTypes.GetValidFrameHostTypes();
            this._beamParserProvider = beamParserProvider;
            this._connectedParsedBeamsCollector = connectedParsedBeamsCollector;
            this._intersectingBeamsCollector = intersectingBeamsCollector;
            this._topPlatesExternalIntersectionsMarkingsProvider = topPlatesExternalIntersectionsMarkingsProvider;
        }

        /// <summary>
        /// Uses GetFrames, so the current selection decides the scope and an empty selection means
        /// the whole project.
        /// </summary>
        public Autodesk.Revit.UI.Result WriteCncPositionsForMarking()
        {
            return this.WriteCncPositionsForMarking(this.GetFrames());
        }

        public Autodesk.Revit.UI.Result WriteCncPositionsForMarking(
            List<Selection.WallAndFrames> allFrames,
            bool closeProgressOnExit = true)
        {
            var result = Autodesk.Revit.UI.Result.Succeeded;
            // The global host type is saved here and restored in finally, so code that runs after
            // this call sees the value it had before.
            var tempFrameHostType = GLOBAL_STATE.FRAME_HOST_TYPE;
            
            try
            {
                GLOBAL_STATE.InitFrameHostType(this._hostType);
                
                // A window opened by a caller is reused; pass closeProgressOnExit as false to keep
                // it open after this run.
                if (!ProgressUtilities.IsShown())
                {
                    ProgressUtilities.Show(FramingLocalizationUtils.GetString("messageMarkingFrames"));
                    Progress.ShowCancelButton();
                }

                // If the window is still not shown after the attempt to open it, the run ends as
                // Cancelled before any frame is touched.
                if (!ProgressUtilities.IsShown())
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                if (ProgressUtilities.WasTerminatedByUser())
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                // Incremented inside each format call, so the message shows a 1-based position,
                // e.g. the third of ten hosts as 3 and 10.
                var count = 0;

                foreach (var wallFrame in allFrames)
                {
                    if (!ProgressUtilities.IsShown())
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }

                    if (ProgressUtilities.WasTerminatedByUser())
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }

                    if (!wallFrame.IsNull())
                    {
                        // Wall and any host type not listed share the wall message; Floor and
                        // Ceiling share the floor message.
                        switch (this._hostType)
                        {
                            case HostType.Wall:
                            default:
                                Progress.SetStatus(
                                    $"{FramingLocalizationUtils.GetString("labelWritePossitionForCncMark")}" +
                                    Environment.NewLine +
                                    string.Format(FramingLocalizationUtils.GetString("messageMarkingWallFrames"),
                                        ++count, allFrames.Count, wallFrame.FrameHost.ParentHost.Id.IntOrLong(),
                                        wallFrame.FrameHost.DirectFrameHost.GetMark()));
                                break;
                            case HostType.Floor:
                            case HostType.Ceiling:
                                Progress.SetStatus(
                                    $"{FramingLocalizationUtils.GetString("labelWritePossitionForCncMark")}" +
                                    Environment.NewLine +
                                    string.Format(FramingLocalizationUtils.GetString("messageMarkingWallFramesFloor"),
                                        ++count, allFrames.Count, wallFrame.FrameHost.ParentHost.Id.IntOrLong(),
                                        wallFrame.FrameHost.DirectFrameHost.GetMark()));
                                break;
                            case HostType.Roof:
                                Progress.SetStatus(
                                    $"{FramingLocalizationUtils.GetString("labelWritePossitionForCncMark")}" +
                                    Environment.NewLine +
                                    string.Format(FramingLocalizationUtils.GetString("messageMarkingWallFramesRoof"),
                                        ++count, allFrames.Count, wallFrame.FrameHost.ParentHost.Id.IntOrLong(),
                                        wallFrame.FrameHost.DirectFrameHost.GetMark()));
                                break;
                        }

                        // A frame is kept only when both its common framing settings give wood as
                        // the material and its configuration type is Wood.
                        var frames = wallFrame.Frames.FindAll(x =>
                            x.DefaultFrameInfo.DefaultCommonFramingSettings.GetStrMaterialType() ==
                            StructuralMaterialType.Wood);
                        frames.RemoveAll(x => x.GetConfigurationType() != ConfigurationType.Wood);

                        if (!frames.IsNullOrEmptyIList())
                        {
                            foreach (var wallFrame1 in frames)
                            {
                                if (!ProgressUtilities.IsShown())
                                {
                                    return Autodesk.Revit.UI.Result.Cancelled;
                                }

                                if (ProgressUtilities.WasTerminatedByUser())
                                {
                                    return Autodesk.Revit.UI.Result.Cancelled;
                                }

                                // An exception in one frame skips only that frame; the remaining
                                // frames and hosts are still processed.
                                try
                                {
                                    // This also clears the parameter on the frame's wooden beams,
                                    // so a frame that later yields no markings ends up with empty
                                    // values.
                                    var frameBeams = GetFrameWoodenNonEmptyMembers(this._uiDoc.Document, wallFrame1);

                                    if (!frameBeams.IsNullOrEmptyIList())
                                    {
                                        // Vectors come from the direct frame host, and the
                                        // bounding planes are derived from these beams together
                                        // with those vectors.
                                        var frameVectors =
                                            new FrameVectors(new FramingHost(wallFrame.FrameHost.DirectFrameHost));
                                        var boundingPlanes = BoundingPlanesUtils
                                            .CreateBoundingPlanes(frameBeams, frameVectors);

                                        var frame = new FrameModelNew(this._beamParserProvider
                                                .Construct(new IBeamParserWithMarkingCollectorProviderArgs(
                                                    frameVectors, boundingPlanes,
                                                    new BeamPositionVectorsByFrameRightAdjuster())),
                                            this._connectedParsedBeamsCollector,
                                            this._intersectingBeamsCollector,
                                            this._topPlatesExternalIntersectionsMarkingsProvider,
                                            wallFrame.FrameHost.DirectFrameHost);

                                        // If the frame model cannot be generated from the beams,
                                        // the frame is skipped with no markings written.
                                        if (frame.GenerateFrame(frameBeams))
                                        {
                                            if (!ProgressUtilities.IsShown())
                                            {
                                                return Autodesk.Revit.UI.Result.Cancelled;
                                            }

                                            if (ProgressUtilities.WasTerminatedByUser())
                                            {
                                                return Autodesk.Revit.UI.Result.Cancelled;
                                            }

                                            // Both collections must run before the check below,
                                            // which reads ConnectedBeams and IntersectingBeams on
                                            // each beam.
                                            frame.CollectConnectedFrameBeams();
                                            frame.CollectIntersectingFrameBeams();

                                            // Markings are only collected when at least one beam
                                            // touches or crosses another beam.
                                            if (frame.FrameBeams.Any(x =>
                                                    !x.ConnectedBeams.IsNullOrEmptyIList() ||
                                                    !x.IntersectingBeams.IsNullOrEmptyIList()))
                                            {
                                                frame.CollectMarkingInfo();

                                                if (!ProgressUtilities.IsShown())
                                                {
                                                    return Autodesk.Revit.UI.Result.Cancelled;
                                                }

                                                if (ProgressUtilities.WasTerminatedByUser())
                                                {
                                                    return Autodesk.Revit.UI.Result.Cancelled;
                                                }

                                                // The topmost plates of this frame are passed so
                                                // that markings from external intersections with
                                                // them are added.
                                                frame.CollectMarkingInfoForTopPlates(
                                                    TotalFrameUtils.GetAllTopMostPlates(this._uiDoc.Document,
                                                        wallFrame1));

                                                if (!ProgressUtilities.IsShown())
                                                {
                                                    return Autodesk.Revit.UI.Result.Cancelled;
                                                }

                                                if (ProgressUtilities.WasTerminatedByUser())
                                                {
                                                    return Autodesk.Revit.UI.Result.Cancelled;
                                                }

                                                // Writes the collected markings; the cancellation
                                                // checks that follow run only when at least one
                                                // parameter write reported success.
                                                if (WriteCncPartPositionParameter(frame))
                                                {
                                                    if (!ProgressUtilities.IsShown())
                                                    {
                                                        return Autodesk.Revit.UI.Result.Cancelled;
                                                    }

                                                    if (ProgressUtilities.WasTerminatedByUser())
                                                    {
                                                        return Autodesk.Revit.UI.Result.Cancelled;
                                                    }

                                                    result = Autodesk.Revit.UI.Result.Succeeded;
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }

                                if (!ProgressUtilities.IsShown())
                                {
                                    return Autodesk.Revit.UI.Result.Cancelled;
                                }

                                if (ProgressUtilities.WasTerminatedByUser())
                                {
                                    return Autodesk.Revit.UI.Result.Cancelled;
                                }
                            }
                        }
                    }

                    if (!ProgressUtilities.IsShown())
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }

                    if (ProgressUtilities.WasTerminatedByUser())
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Lets a caller that runs several marking passes keep a single progress window
                // open.
                if (closeProgressOnExit)
                {
                    ProgressUtilities.Hide(true);
                }

                GLOBAL_STATE.FRAME_HOST_TYPE = tempFrameHostType;
            }

            return result;
        }
        
        /// <summary>
        /// Tries the current selection first, with the flags as passed; an empty result falls back
        /// to every framed host in the project.
        /// </summary>
        private List<Selection.WallAndFrames> GetFrames()
        {
            var result = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(this._uiDoc.Document, this._uiDoc, string.Empty,
                false, false, false, false, true, true);

            if (result.IsNullOrEmptyIList())
            {
                ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrameStuds"));
                result = AllProjectFrames.GetAllProjectFramesGroupedByHost(this._uiDoc.Document);
            }
            else
            {
                // The selection is cleared once it has been turned into frames.
                SelectionUtils.ClearSelection(this._uiDoc);
            }

            return result;
        }

        /// <summary>
        /// For each beam with a cached "Markings" list, every mark is reduced to its reference side
        /// and its signed distance from the beam's Left plane. Pairs are dropped when
        /// IsDoublesEqual finds the same side and an equal distance. The rest are grouped by side
        /// in ascending order, with distances sorted ascending. Example: (2, 300), (1, 600), (1,
        /// 150) becomes "1;150;600; 2;300", with the distances converted to display strings.
        /// </summary>
        public static bool WriteCncPartPositionParameter(FrameModelNew frame)
        {
            var success = false;

            try
            {
                if (!frame.IsNull() && !frame.FrameBeams.IsNullOrEmptyIList())
                {
                    foreach (var beam in frame.FrameBeams)
                    {
                        // Beams with no cached properties or no "Markings" entry are left as they
                        // are.
                        if (beam.AdditionalCachedProperties?.ContainsKey("Markings") ?? false)
                        {
                            var markingsInfo =
                                beam.AdditionalCachedProperties["Markings"] as List<MarkingInfo>;

                            // An empty markings list writes nothing, so the beam keeps the value
                            // cleared earlier.
                            if (markingsInfo?.Count != 0)
                            {
                                var infoPerBeamSide = new List<Tuple<int, double>>();

                                foreach (var mark in markingsInfo)
                                {
                                    var refSide =
                                        CutParsingHelperUtils.GetRederenceSide(mark.Position, false);
                                    var dist = PlaneUtils.GetDistanceToPlaneWithRegardOfPlaneNormal(
                                        mark.Point, beam.BP.Left, 1);

                                    if (!infoPerBeamSide.Any(x =>
                                            refSide == x.Item1 && DoubleUtilities.IsDoublesEqual(x.Item2, dist)))
                                    {
                                        infoPerBeamSide.Add(new Tuple<int, double>(refSide, dist));
                                    }
                                }

                                // Grouping by side and ordering by key puts each side in one
                                // segment, lowest side number first.
                                var markList = infoPerBeamSide.GroupBy(x => x.Item1).OrderBy(x => x.Key);
                                var toRet = new List<string>();

                                foreach (var item in markList)
                                {
                                    var distancesList = item.ToList().Select(x => x.Item2).ToList()
                                        .OrderBy(x => x)
                                        .ToList();
                                    var result = new List<object>() { item.Key };

                                    // Distances are in internal API units and are converted to the
                                    // document's display length format before joining.
                                    distancesList.ForEach(x =>
                                        result.Add(MyUnit.ConvertLengthFromApiToVisibleStringValue(
                                            x, beam.E.Document)));

                                    // Inside a segment the side and its distances are joined with
                                    // ";" and no space; segments are separated by "; ".
                                    toRet.Add(string.Join(";", result));
                                }

                                var value = string.Join("; ", toRet);
                                // success holds the outcome of the last beam written, so an
                                // earlier failed write is not reflected in it.
                                success = beam.E.SetParameterValue("CNC Part Position", value);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return success;
        }

        /// <summary>
        /// Returns the frame's beams that pass the non-empty wood selection filter. Each of them
        /// has its "CNC Part Position" reset to an empty string first.
        /// </summary>
        internal static List<FamilyInstance> GetFrameWoodenNonEmptyMembers(Document doc, FramingWallFrame totalWallFrame)
        {
            ISelectionFilter beamSelectionFilter =
                BeamSelection.NonEmptyBeamSelectionFilter(StructuralMaterialType.Wood);
            var collection = totalWallFrame.GetAllFrameBeams(doc);

            collection.RemoveAll(x => !beamSelectionFilter.AllowElement(x));

            foreach (var id in collection)
            {
                // Clearing happens before the build-in-place exclusion, so excluded beams also
                // lose any old positions.
                id.SetParameterValue("CNC Part Position", string.Empty);
            }

            // When the global setting is on, build-in-place beams are removed from the result and
            // receive no new markings.
            if (GLOBAL_SETTINGS.ExcludeBuildInPlaceElementsForCncMarking)
            {
                collection.RemoveAll(BeamCreator.IsBuildInPlace);
            }

            return collection;
        }
    }
}
