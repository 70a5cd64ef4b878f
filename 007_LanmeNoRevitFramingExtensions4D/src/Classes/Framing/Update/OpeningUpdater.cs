/*
 * Rebuilds the framing members around a framed host's openings: headers, top support headers,
 * sills, header and sill frames, trimmers, kings and top and bottom cripples. The updater-based
 * UpdateOpenings compares the host's openings with those stored on the frame, deletes vanished
 * ones, builds the added ones, then merges, refreshes and sorts the list and runs the main pass
 * again over all of them. The main pass has two phases: horizontal elements for every opening
 * (widest first), a document regeneration, then vertical elements with intersection checks on,
 * followed by a post pass that registers kings and trimmers, marks overlaps, removes duplicate top
 * support headers and numbers elements. The phases share static state: the overlay manager, the
 * stud segments used to align cripples, and a per-opening segment list reset before each opening.
 * A user cancel is checked between steps and makes the passes return true so callers stop.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;
using LanmeNo.BimCore;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.ProgressBar;
using LanmeNo.Repository;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame.CrippleRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Number;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;

using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.ApplicationServices;
using System.Windows.Forms;
using LanmeNo.Common;
using System.IO;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using System.Windows;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;

using LanmeNo.Revit.FramingExtensions4D.Classes;


using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Static and stateless apart from its public static fields, which carry data between the
    /// passes; OverlayManagerSingelton must be set by the main UpdateOpenings before any header
    /// frame, sill frame or sill intersection code that reads it runs.
    /// </summary>
    public static class OpeningUpdater
    {
        /// <summary>
        /// Either condition alone is enough: an opening whose top edge is not valid still gets top
        /// cripples when a header frame exists, e.g. IsTopValid false and headerFrameExists true
        /// gives true.
        /// </summary>
        public static bool IsTopCripplesAllowed(FrameOpening fOpening, bool headerFrameExists)
        {
            return fOpening.OpeningInfo.IsTopValid || headerFrameExists;
        }

        /// <summary>
        /// Same rule as the top case, for the bottom edge: a valid bottom edge or an existing sill
        /// frame allows bottom cripples and bottom trimmers.
        /// </summary>
        public static bool IsBottomCripplesAllowed(FrameOpening fOpening, bool sillFrameExists)
        {
            return fOpening.OpeningInfo.IsBottomValid || sillFrameExists;
        }

        /// <summary>
        /// Runs last in the vertical phase of CreateUpdate, after trimmers and kings. Top cripples
        /// are always handed to their factory, which gets headerFrameExists to decide itself;
        /// bottom cripples are built only when IsBottomCripplesAllowed holds and are deleted
        /// otherwise. Afterwards, for every header and sill ridge beam, all other members of the
        /// protection boxes that beam crosses are removed from the document.
        /// </summary>
        private static void CreateUpdateCripples(
            WallFramingManager frameManager,
            FramingHost frameHost,
            Document doc,
            FrameOpening fOpening, TotalFrame frame, IProfileIntersectionProvider intersectManager, bool headerFrameExists,
            bool sillFrameExists,
            FamilySymbol topCrippleSymbol)
        {
            // The header wrapper, top offset and the shared cripple alignment segments are fixed
            // at factory creation; _verticalSegmenstForCripples is null when auto alignment with
            // studs is off, so the factory then gets no segments.
            var factory = TopCrippleUpdaterFactory.Create(
                frameManager: frameManager,
                fOpening: fOpening,
                intersectManager: intersectManager,
                topCrippleSymbol: topCrippleSymbol,
                openingHeader: new SharedSegmentAndHeader(fOpening, doc, frame),
                topCrippleStudsManager: fOpening.TopCrippleStudsManager,
                openingUid: fOpening.OpeningInfo.OpeningUID,
                topOffset: fOpening.GetTopOffset(true),
                useVerticalSegments: frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value,
                verticalSegments: _verticalSegmenstForCripples
                );

             // headerFrameExists lets top cripples be placed under a header frame even when the
             // opening's own top edge is not valid.
             factory.CreateUpdateTopCripples(headerFrameExists);

            // Cancel check used throughout: it only returns when the progress window is shown and
            // the user stopped it; elements already created in the document stay as they are.
            if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;

            if (IsBottomCripplesAllowed(fOpening, sillFrameExists))
            {
                // Mirrors the top factory for the sill side, using the sill wrapper, the bottom
                // offset and the bottom cripple block's custom connection as the block.
                BottomCrippleUpdaterFactory.Create(
                        frameManager: frameManager,
                        fOpening: fOpening,
                        intersectManager: intersectManager,
                        openingSill: new SharedSegmentAndSill(fOpening, doc, frame),
                        bottomCrippleStudsManager: fOpening?.BottomCrippleStudsManager,
                        openingUid: fOpening.OpeningInfo.OpeningUID,
                        openingBottomOffset: fOpening.GetBottomOffset(true),
                        useVerticalSegments: frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value,
                        verticalSegments: _verticalSegmenstForCripples,
                        block: fOpening.OpeningSettings.BottomCrippleBlock.CustomConnection
                        ).CreateUpdateBottomCrippleStuds(headerFrameExists);
            }
            else
            {
                // When bottom cripples are no longer allowed, the studs from an earlier update are
                // removed so they do not remain below an opening that no longer takes them.
                FrameDeleter.Delete(fOpening.BottomCrippleStudsManager as TrimmerStudManager, doc);
            }

            try
            {
                // Boxes mark zones where cripples may not be added; they are computed once and
                // reused for both ridge loops below.
                var protectionBoxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantAddCripples(frame, frameHost); 
                // For each ridge beam of the header frame, every protection box that beam
                // intersects is collected and all of that box's members other than the beam are
                // deleted.
                foreach (FamilyInstance beam in fOpening.HeaderFrame.GetTopCrippleRidgeBeams(doc))
                {
                    var boxesIntersectingWithTheBeam = protectionBoxes.FindAll(protectionBox =>
                                      protectionBox.IsIntersecting(beam));
                    if (boxesIntersectingWithTheBeam.Any())
                    {
                        foreach (var box in boxesIntersectingWithTheBeam)
                        {
                            foreach (OrientedXYZBox member in box.members)
                            {
                                // Comparing UniqueId keeps the ridge beam itself when it is one of
                                // the box's own members.
                                if (member.ElemenUid != beam.UniqueId)
                                {
                                    frameHost.Document.DeleteElement(member.ElemenUid);
                                }
                            }
                        }
                    }
                }

                // Same clearing pass, run for the beams that the sill frame's
                // GetTopCrippleRidgeBeams returns.
                foreach (FamilyInstance beam in fOpening.SillFrame.GetTopCrippleRidgeBeams(doc))
                {
                    var boxesIntersectingWithTheBeam = protectionBoxes.FindAll(protectionBox =>
                                      protectionBox.IsIntersecting(beam));
                    if (boxesIntersectingWithTheBeam.Any())
                    {
                        foreach (var box in boxesIntersectingWithTheBeam)
                        {
                            foreach (OrientedXYZBox member in box.members)
                            {
                                if (member.ElemenUid != beam.UniqueId)
                                {
                                    frameHost.Document.DeleteElement(member.ElemenUid);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Replaced on every main UpdateOpenings call with a non-empty opening list and null before
        /// the first one; the vertical phase switches its intersector on, cripple ridge updaters
        /// and GetEndIntersectionWithSillFrameIfNeeded query it, and the post pass registers kings
        /// and trimmers in it.
        /// </summary>
        public static OpeningOverlayManager OverlayManagerSingelton;

        /// <summary>
        /// Returns the first symbol of the opening's top cripple block connection for the given
        /// layer width, falling back to fs when there is none.
        /// </summary>
        public static FamilySymbol GetTopCrippleSymbol(
            FrameOpening fOpening,
            FamilySymbol fs,
            Document doc,
            double currentLayerWidth,
            bool tryToPrioritizeTrimmerFamily = false)
        {
            FamilySymbol topCrippleSymbol = fs;

            // Any null link in the chain (no opening, settings, block, connection or definition)
            // yields null, which leaves the fallback symbol in place.
            var topStudConnection = fOpening?
                .OpeningSettings?
                .TopCrippleBlock?
                .CustomConnection?
                .Definition?
                .GetFirstSymbol(doc, currentLayerWidth);
            
            if (topStudConnection != null)
            {
                topCrippleSymbol = topStudConnection;
            }

            return topCrippleSymbol;
        }

        /// <summary>
        /// Same lookup as the top cripple case, reading the bottom cripple block instead; fs is
        /// returned when the chain gives no symbol.
        /// </summary>
        public static FamilySymbol GetBottomCrippleSymbol(FrameOpening fOpening,
            FamilySymbol fs, Document doc, double currentLayerWidth)
        {
            FamilySymbol topCrippleSymbol = fs;
            var topStudConnection = fOpening?
                .OpeningSettings?
                .BottomCrippleBlock?
                .CustomConnection?
                .Definition?
                .GetFirstSymbol(doc, currentLayerWidth);
            
            if (topStudConnection != null)
            {
                topCrippleSymbol = topStudConnection;
            }

            return topCrippleSymbol;
        }

        /// <summary>
        /// Stud segments that cripples are aligned with; set in the main UpdateOpenings only when
        /// AutoAllignCripplesWithStuds is on (null otherwise) and recomputed in PostOpeningsUpdate
        /// during frame creation once kings exist.
        /// </summary>
        public static List<VerticalFrameSegment> _verticalSegmenstForCripples = null;

        /// <summary>
        /// Collects the frame's left and right stud group segments into one list ordered along the
        /// frame's start-to-end direction.
        /// </summary>
        public static List<VerticalFrameSegment> GetVerticalSegments(
            Document doc,
            TotalFrame frame,
            WallFramingManager frameManager)
        {
            // Runs before the stud calculator is created, so the groups taken below come after
            // this recalculation of the frame's side segments and profile.
            frame.RecalculateDGR1(
                doc,
                frame.SideSegments,
                frameManager.FrameHostProfile,
                frame,
                frameManager.GetFirstStudData(doc));

            var studGroupCreator = StudsCalculatorFactory
                .Create(frameManager);

            // Both groups are read through out parameters and their segments appended left then
            // right; the sort below sets the final order.
            studGroupCreator.GetLeftRightStudGroups(out var leftGroup, out var rightGroup);

            var verticalFrameSegments = new List<VerticalFrameSegment>();
            verticalFrameSegments.AddRange(leftGroup.Segments);
            verticalFrameSegments.AddRange(rightGroup.Segments);


            // The comparer is built from the start-to-end direction, so the result is ordered
            // along the frame rather than grouped by side.
            VerticalFrameSegmentByDirectionComparer segmentComparer = new VerticalFrameSegmentByDirectionComparer(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), doc);
            verticalFrameSegments.Sort(segmentComparer);

            return verticalFrameSegments;
        }

        /// <summary>
        /// Returns true when the user cancels during either phase or the post pass, false
        /// otherwise, including for an empty list, which does nothing. isCreateFramePhase skips
        /// header and sill extension and enables the cripple realignment done in
        /// PostOpeningsUpdate.
        /// </summary>
        public static bool UpdateOpenings(
            FramingHost frameHost,
            Document doc,
            List<FrameOpening> frameOpenings,
            FamilySymbol fs, Autodesk.Revit.DB.Level l,
            TotalFrame frame,
            FramingUpdater updater,
            HostObjectProfileInLayer wallsProfile, WallFramingManager frameManager,
            bool isCreateFramePhase = false
            )
        {

            if (frameOpenings.Any())
            {
                // A fresh overlay manager per call, with intersection checks off for the
                // horizontal phase; CreateUpdateVerticalOpeningElements turns them on before
                // vertical members are placed.
                OverlayManagerSingelton = new OpeningOverlayManager(frame, doc)
                {
                    Intersector = { CheckIntersections = false },
                    FrameProfileWithOffsetsPolygon = FramePolygon.GetFramePolygon(updater),
                };

                // Segments are computed only when at least one opening is not joined; if computing
                // them throws, the field keeps whatever value it held from the previous call.
                if (frameOpenings.Any(x => !x.IsJoinedOpening()))
                {
                    try
                    {
                        _verticalSegmenstForCripples = frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value ? GetVerticalSegments(doc, frame, frameManager) : null;
                    }
                    catch { }
                }

                // Header and sill extension runs only when an existing frame is updated, not while
                // the frame is first created.
                if (!isCreateFramePhase)
                {
                    new ExtendOpeningUtils(
                        frameManager.Frame,
                        frameManager.FrameHostProfile.ProfilePlane,
                        frameOpenings,
                        frameManager.FrameHost, updater)
                        .ExtendHeaderSillIfNeeded(false);
                }


                // One provider built from the host profile and datum plane is shared by every
                // opening in both phases.
                var intersectionProvider = new ProfileIntersectionProvider(
                    frameManager.FrameHostProfile.Profile,
                    frameManager.DatumPlane);

                // Every opening is added to this manager in the loop below; its own
                // PostOpeningsUpdate runs after all openings have their kings and trimmers.
                var allOpeningsSideCutOutManager = new FramesCutOutOpeningManager(
                    frame,
                    frameManager.FrameHost,
                    doc,
                    intersectionProvider,
                    fs);


                // Lets the vertical phase reuse the updater that built a joined opening's
                // horizontal elements; each joined opening UID may appear once in the list, since
                // Dictionary.Add throws on a duplicate key.
                Dictionary<string, JoinedOpeningUpdater> joinedOpeningUidToJoinedOpeningUpdaterMap =
                  new Dictionary<string, JoinedOpeningUpdater>();

                // Widest openings are processed first; widths 1.2, 0.6 and 2.0 are handled in the
                // order 2.0, 1.2, 0.6.
                foreach (FrameOpening fOpening in frameOpenings.OrderByDescending(x => x.OpeningInfo.Width))
                {
                    allOpeningsSideCutOutManager.Add(fOpening);

                    // Reset before each opening so segments collected for one opening are not seen
                    // while the next is processed.
                    _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();

                    if (fOpening.IsJoinedOpening())
                    {
                        JoinedOpeningUpdater joinedOpeningUpdater = new JoinedOpeningUpdater(
                            frameHost,
                            l,
                            frame,
                            wallsProfile.GetCurrentLayerWidth(),
                            intersectionProvider,
                            frameHost.Fv,
                            fs,
                            frameManager);

                        joinedOpeningUidToJoinedOpeningUpdaterMap.Add(fOpening.JoinedOpening.OpeningUid,
                            joinedOpeningUpdater);

                        // Only horizontal members are built here; the same updater is called again
                        // with OnlyVerticalElements in the vertical phase.
                        joinedOpeningUpdater.CreateUpdate(fOpening.JoinedOpening, OpeningUpdateMode.OnlyHorizontalElements);
                    }
                    else
                    {
                        // Side cut-out openings are extended to the frame end before their members
                        // are built, so the rebuild below works on the extended opening.
                        bool openingIsSideCutOutOpening = fOpening.OpeningInfo
                            .HasProfileAndIsSideCutOutOpening(SideCutOutOpeningManager.IncludeTopBottomSideCutOpenings);

                        if (openingIsSideCutOutOpening)
                        {
                            new ExtendSideCutOutOpeningToFrameEndService(frameManager).ExtendIfNeeded(fOpening);
                        }

                        // A thin, long opening is one whose width exceeds its height times the
                        // configured ratio, with neither dimension zero, that is not a standard
                        // Revit opening, in a wood configuration. With a ratio of 3, width 3.0 and
                        // height 0.8 qualify because 3.0 > 2.4.
                        bool hasToDeleteHeaderAndSillInOpeningAndDeleteOnlyCripplesToMakeTotalFrameMoreClean =
                                     (fOpening.OpeningInfo.Width > fOpening.OpeningInfo.Height * GLOBAL_SETTINGS.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio) &&
                                     !DoubleUtilities.IsDoublesEqual(fOpening.OpeningInfo.Width, 0) &&
                                     !DoubleUtilities.IsDoublesEqual(fOpening.OpeningInfo.Height, 0) &&
                                     !fOpening.IsStandartRevitOpening(doc) &&
                                     frame.GetConfigurationType() == ConfigurationType.Wood;


                        if (hasToDeleteHeaderAndSillInOpeningAndDeleteOnlyCripplesToMakeTotalFrameMoreClean)
                        {
                            // Such openings keep only their cripples; other existing opening
                            // elements are cleared before the rebuild below.
                            FrameOpeningSettingsApplier.ClearOpeningElementsExceptCripples(fOpening, doc, frame);
                        }

                        // Horizontal phase: createHeaders true and createKings false, so only
                        // headers, sills and their frames are built now.
                        CreateUpdateOpening(
                            frameHost,
                            doc,
                            fOpening,
                            fs, l, frame, wallsProfile, frameManager, intersectionProvider, true, false
                            );
                    }

                    // Returning true tells the caller the user cancelled and that later steps must
                    // not run.
                    if ((Progress.IsShown && Progress.WasTerminatedByUser)) return true;
                }

                // Regenerated so the horizontal members just created have current geometry before
                // vertical members are placed against them.
                DocumentRefreshUtils.RegenerateDocument(doc);
                // A true result means the user cancelled in the vertical phase, so the method
                // stops before the post pass.
                var proceed = CreateUpdateVerticalOpeningElements
                    (frameHost,
                    doc,
                    frameOpenings,
                    fs,
                    l,
                    frame,
                    wallsProfile,
                    frameManager,
                    intersectionProvider,
                    joinedOpeningUidToJoinedOpeningUpdaterMap);

                if (proceed)
                    return true;

                // The callback reruns the whole vertical phase; PostOpeningsUpdate invokes it only
                // during frame creation, after the cripple alignment segments are recomputed.
                var needBreak = PostOpeningsUpdate(doc, frameOpenings, allOpeningsSideCutOutManager, frame, frameManager,
                    isCreateFramePhase,
                    () =>
                    {
                        CreateUpdateVerticalOpeningElements
                        (frameHost,
                        doc,
                        frameOpenings,
                        fs,
                        l,
                        frame,
                        wallsProfile,
                        frameManager,
                        intersectionProvider,
                        joinedOpeningUidToJoinedOpeningUpdaterMap);
                    });


                if (needBreak) return true;



            }
            // Reached for an empty list or after all phases finished without a cancel.
            return false;
        }

        /// <summary>
        /// Second phase: walks the openings in list order (not width order), building trimmers,
        /// kings and cripples for normal openings and vertical elements for joined ones through
        /// their stored updaters. Returns true on cancel.
        /// </summary>
        private static bool CreateUpdateVerticalOpeningElements
            (FramingHost frameHost,
            Document doc,
            List<FrameOpening> frameOpenings,
            FamilySymbol fs,
            Autodesk.Revit.DB.Level l,
            TotalFrame frame,
            HostObjectProfileInLayer wallsProfile,
            WallFramingManager frameManager,
            ProfileIntersectionProvider intersectionProvider,
            Dictionary<string, JoinedOpeningUpdater> joinedOpeningUidToJoinedOpeningUpdaterMap)
        {
            // Intersection checks are switched on and the intersector initialised once, before any
            // vertical member of this phase is placed.
            OverlayManagerSingelton.Intersector.CheckIntersections = true;
            OverlayManagerSingelton.Intersector.Init();
            foreach (FrameOpening fOpening in frameOpenings)
            {
                _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();

                // Vertical mode of CreateUpdateOpening: headers are not rebuilt (createHeaders
                // false) and kings, trimmers and cripples are (createKings true).
                if (!fOpening.IsJoinedOpening())
                {
                    {
                        CreateUpdateOpening(
                              frameHost,
                                doc,
                                fOpening,
                              fs, l, frame, wallsProfile, frameManager, intersectionProvider, false, true);
                    }
                }

                var currentOpeningIsJoined = fOpening.IsJoinedOpening();

                if (currentOpeningIsJoined)
                {
                    // The map was filled for every joined opening of this list in the horizontal
                    // phase; an opening whose joined UID is missing from it would make the indexer
                    // throw.
                    joinedOpeningUidToJoinedOpeningUpdaterMap[fOpening.JoinedOpening.OpeningUid].CreateUpdate(
                        fOpening.JoinedOpening, OpeningUpdateMode.OnlyVerticalElements);
                }

                if ((Progress.IsShown && Progress.WasTerminatedByUser)) return true;
            }

            return false;
        }

        /// <summary>
        /// Runs after both phases: optionally realigns cripples during frame creation, registers
        /// king and trimmer beams with the overlay manager, runs the side cut-out post step, marks
        /// intersecting kings, removes duplicate top support headers and numbers each opening's
        /// elements. Returns true only on cancel.
        /// </summary>
        private static bool PostOpeningsUpdate(
            Document doc,
            List<FrameOpening> frameOpenings,
            FramesCutOutOpeningManager allOpeningsSideCutOutManager,
            TotalFrame frame,
            WallFramingManager frameManager,
            bool isCreateFramePhase,
            Action reupdateCripples)
        {
            // Realignment happens only while creating the frame, with at least one non-joined
            // opening, auto alignment on and an alignment type that depends on kings: segments are
            // recomputed now that kings exist and the vertical phase is rerun so cripples follow
            // them.
            if (isCreateFramePhase)
            {
                if (frameOpenings.Any(x => !x.IsJoinedOpening()))
                {
                    if (frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value &&
                        frame.CommonWallFrameInfo.ToolsSettings.StudsBetweenOpeningOptions.AlignmentType.IsKingsDependent())
                    {
                        _verticalSegmenstForCripples = GetVerticalSegments(
                            doc,
                            frame,
                            frameManager);

                        reupdateCripples?.Invoke();
                    }



                }
            }

            // Regenerated so the king and trimmer beams read below reflect the changes made by the
            // phases and any rerun.
            DocumentRefreshUtils.RegenerateDocument(doc);
            
            foreach (FrameOpening fOpening in frameOpenings)
            {
                // Joined openings are registered under the joined opening's UID so all parts of
                // the join share one identifier in the overlay manager.
                string openingUID = fOpening.OpeningInfo.OpeningUID;
                if (fOpening.IsJoinedOpening())
                {
                    openingUID = fOpening.JoinedOpening.OpeningUid;
                }

                // Openings without a king or trimmer manager are skipped for that kind of stud.
                if (fOpening.KingStudsManager != null)
                {
                    foreach (FamilyInstance beam in fOpening.GetKingBeams(doc))
                    {
                        // Kings and trimmers both go through AddKing; only the StudType passed
                        // tells them apart.
                        OverlayManagerSingelton.AddKing(beam, StudType.KingStud, openingUID);
                    }
                }

                if (fOpening.TrimmerStudsManager != null)
                {
                    foreach (FamilyInstance beam in fOpening.GetTrimerBeams(doc))
                    {
                        OverlayManagerSingelton.AddKing(beam, StudType.TrimmerStud, openingUID);
                    }
                }



                if ((Progress.IsShown && Progress.WasTerminatedByUser)) return true;
            }

            // Run after every opening's kings and trimmers are registered, since it works over all
            // openings added in the horizontal phase.
            allOpeningsSideCutOutManager.PostOpeningsUpdate();

          
            // Called once, after all kings and trimmers of every opening are known, so overlaps
            // between different openings can be found.
            OverlayManagerSingelton.MarkOutIntersectingKings();


            #region DeleteDuplicateBeams

            try
            {
                // Collects every top support header beam of the frame with its location curve,
                // fetched once per beam for the pairwise comparison below.
                var elementsToDelete = frame.GetBeams(doc, new List<StudType>() { StudType.TopSupportHeaderStud });
                var elementsToDeletePairs = elementsToDelete
                    .Select(x => new { Beam = x, LocationCurve = x.GetLocationCurveCurve() })
                    .ToList();

                // Compares each beam with every earlier one; when curves match within 0.0001 the
                // later beam is deleted and the earliest copy kept. With A, B, C where C equals A:
                // i=2 finds A at j=0 and deletes C, then i=1 compares B with A. A deleted beam is
                // never used as a reference, because j only looks at lower indices.
                for (int i = elementsToDeletePairs.Count - 1; i > 0; i--)
                {
                    for (int j = i - 1; j >= 0; j--)
                    {
                        if (elementsToDeletePairs[i].LocationCurve.IsCurvesEqual(elementsToDeletePairs[j].LocationCurve, 0.0001))
                        {
                            doc.DeleteElement(elementsToDeletePairs[i].Beam);
                            break;
                        }
                    }
                }
            }
            catch { }
            #endregion
            // Numbering runs last, after duplicates are removed, so deleted beams do not receive
            // numbers.
            frameOpenings.ForEach(fOpening =>
            {
                MostInsideOpeningElementsNumbering modelNumbering = new MostInsideOpeningElementsNumbering(fOpening, doc);
                modelNumbering.Number();
            });

            return false;
        }

        /// <summary>
        /// Wraps CreateUpdate for one opening. In vertical mode it then sets start and end data and
        /// lets the deleted-elements manager repair horizontal elements, rebuilding trimmers when
        /// that repair changed something. An exception ends the work for this opening without
        /// reaching the caller.
        /// </summary>
        private static void CreateUpdateOpening(
            FramingHost frameHost,
            Document doc,
            FrameOpening fOpening,
            FamilySymbol fs,
            Autodesk.Revit.DB.Level l,
            TotalFrame frame,
            HostObjectProfileInLayer wallsProfile,
            WallFramingManager frameManager,
            ProfileIntersectionProvider profileIntersectionProvider,
            bool createHeaders = true,
            bool createKings = true
            )
        {
            try
            {
                // Read once and passed on, so the bottom cripple symbol and the top cripple symbol
                // for the cripples use this width.
                double coreLayerWidth = wallsProfile.GetCurrentLayerWidth();
                if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;

                // Created before CreateUpdate because KingUpdater receives it;
                // FixHorizontalElements is called on the same instance after kings are built.
                var deletedElementManager =
                    DeletedVerticalOpeningElementsManagerFactory.Create(frameManager, fOpening);

                CreateUpdate(
                    frameHost, doc, fOpening, fs, l, frame, coreLayerWidth, profileIntersectionProvider, frameManager, deletedElementManager,
                    createHeaders: createHeaders, createKings: createKings);

                if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;

                if (createKings)
                {
                    // Start and end data are set only after kings and trimmers exist, so the kings
                    // and trimmers just created are covered.
                    var startEndDataSetter = new StartEndDataSetter(frame,null);
                    startEndDataSetter.SetStartEndData(fOpening, frameHost.Document);


                    try
                    {
                        var fixedHorizontalElements = deletedElementManager.FixHorizontalElements();

                        // Trimmers are rebuilt only when the repair reported a change and the left
                        // or right custom trimmer type connects to the top plate where the trimmer
                        // meets the support header at its end points.
                        bool shouldRunAgain = fixedHorizontalElements &&
                                              (fOpening.OpeningSettings.CustomTrimmerType.CustomTypeLeft.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints ||
                                               fOpening.OpeningSettings.CustomTrimmerType.CustomTypeRight.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints);
                        
                        if (shouldRunAgain)
                        {
                            new TrimmerUpdater(frameManager, frameHost, frame, l, profileIntersectionProvider).CreateUpdateTrimmerStuds(fOpening);
                            // The rebuilt trimmers are new members, so their start and end data
                            // are set again.
                            startEndDataSetter.SetForTrimmers(fOpening, doc);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds one opening's members in a fixed order: top support header and header, header
        /// frame and its cripple ridges, sill, sill frame and its ridges, regeneration, then
        /// trimmers, kings, bottom and top trimmers and finally cripples. createHeaders and
        /// createKings select the horizontal and vertical halves.
        /// </summary>
        private static void CreateUpdate(
            FramingHost frameHost,
            Document doc,
            FrameOpening fOpening,
            FamilySymbol fs,
            Autodesk.Revit.DB.Level l,
            TotalFrame frame,
            double coreLayerWidth,
            IProfileIntersectionProvider intersectManager,
            WallFramingManager frameManager,
            IDeletedVerticalOpeningElementsManager deletedElementManager,
            bool createHeaders = true,
            bool createKings = true
            )
        {
            // Both flags are decided once from the frame vector and drive the header frame, sill
            // frame, trimmer and cripple branches below.
            var headerExists = FrameOpeningUtils.DoesHeaderFrameExists(fOpening, frame.CommonWallFrameInfo.FrameV);
            var sillFrameExists = FrameOpeningUtils.DoesSillFrameExists(fOpening, frame.CommonWallFrameInfo.FrameV);

            var slopedSillHeaderManager = new SlopedSillHeaderManager(sillFrameExists, headerExists, fOpening);
            // PreUpdate runs before any member is changed; the finally block makes PostUpdate run
            // even when a cancel check returns early or a step throws.
            slopedSillHeaderManager.PreUpdate();
            try
            {
                if (createHeaders)
                {
                    // A valid top edge gets a top support header and then, depending on the sloped
                    // sill/header manager, a regular header or the removal of header beams; an
                    // invalid one has both headers deleted.
                    if (fOpening.OpeningInfo.IsTopValid)
                    {
                        try
                        {
                            // The top segment's curve is passed cast to Line; a curve of another
                            // kind arrives as null.
                            var topHeaderManager = new TopSupportHeaderManager(frameManager, fOpening.OpeningInfo.IsTopValid,
                                fOpening.OpeningHeader.TopSegment.ProfileCurve.GetCurve() as Line);

                            topHeaderManager.CalaculateHeaderPosition(
                                new SharedSegmentAndHeaderSimple(
                                    new SharedSegmentAndHeader(fOpening, doc, frame),
                                    doc,
                                    frame)
                                );

                            // The top support header is framed first, with a default OffsetInfo.
                            CustomHeaderFramer headerFramer = new CustomHeaderFramer(frameManager, StudType.TopSupportHeaderStud);
                            headerFramer.CreateUpdateOpeningHeader(
                                fOpening,
                                new SharedSegmentAndHeaderSimple(
                                    new SharedSegmentAndHeader(fOpening, doc, frame),
                                    doc, frame),
                                new OffsetInfo());


                            // When the sloped manager does not allow header changes, a regular
                            // header is built with recalculated offsets; when it does, existing
                            // header beams are deleted and the segment gets a new beams manager.
                            if (!slopedSillHeaderManager.IsHeaderChagesAllowed())
                            {
                                headerFramer = new CustomHeaderFramer(frameManager, StudType.HeaderStud);
                                headerFramer.CreateUpdateOpeningHeader(fOpening,
                                    new SharedSegmentAndHeader(fOpening, doc, frame),
                                    fOpening.GetOffsetInfoWithRecalculations());
                            }
                            else
                            {
                                fOpening.OpeningHeader.GetAllBeams(doc, true).DeleteElements(doc);
                                fOpening.OpeningHeader.TopSegment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(true);
                            }



                        }
                        catch { }
                    }
                    else
                    {
                        // Without a valid top edge, both the header and the top support header
                        // left from an earlier update are removed.
                        FrameDeleter.Delete(fOpening.OpeningHeader, doc);
                        FrameDeleter.Delete(fOpening.TopSupportHeader, doc);
                    }

                    if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;

                    // A header frame gets a ridge block: a custom connection named "Ridge" with
                    // one standard join item on ExternalSide1, typed by the top cripple symbol.
                    if (headerExists)
                    {
                        ComplexHeaderUpdater complexHeaderUpdater = new ComplexHeaderUpdater(fOpening, frameManager);
                        // This symbol uses the frame's current layer width, while the sill frame
                        // branch and the cripples use the coreLayerWidth argument.
                        FamilySymbol topCrippleSymbol = GetTopCrippleSymbol(fOpening, fs, doc, frame.GetCurrentLayerWidth());
                        RidgeBlock ridgeBlock = null;
                        try
                        {
                            var topStudConnection = new CustomConnectionBase();
                            topStudConnection.Definition.ConfigurationName = "Ridge";
                            var itm = MigrateTJoinsToCustom.CreateStandard();
                            itm.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                            itm.JoinItemDefinition.Count = 1;
                            itm.TypeDefinition = new SerializedTypeByDepth(topCrippleSymbol);
                            topStudConnection.Definition.Items.Add(itm);

                            // If building the connection throws, ridgeBlock stays null and the
                            // profile and ridge updaters below receive null.
                            ridgeBlock = new RidgeBlock()
                            {
                                Block = topStudConnection
                            };
                        }
                        catch
                        {

                        }
                        HeaderFrameManager headerFrameManager = new HeaderFrameManager(frameManager, fOpening);
                        // The header frame profile is formed while the ridge item is still
                        // positioned on ExternalSide1.
                        headerFrameManager.FormHeaderFrameProfile(fOpening, complexHeaderUpdater, ridgeBlock);

                        try
                        {
                            // After the profile is formed, the item switches to the standard
                            // position before cripple ridges are created; with a null ridgeBlock
                            // the resulting exception is caught and nothing changes.
                            ridgeBlock.Block.Definition.Items[0].JoinItemDefinition.Position = JoinItemPossition.Standart;
                        }
                        catch
                        {

                        }
                        CrippleRidgeUpdater crippleRidgeUpdater = new CrippleRidgeUpdater(frameManager, fOpening,
                            complexHeaderUpdater, OverlayManagerSingelton, topCrippleSymbol, ridgeBlock);
                        // Ridge cripples are created with the shared overlay manager, so
                        // OverlayManagerSingelton must already be set by the main UpdateOpenings.
                        crippleRidgeUpdater.CreateUpdateCrippleRidges();
                    }
                    else if (fOpening.HeaderFrame != null)
                    {
                        // With no header frame left, each single header frame from an earlier
                        // update is deleted.
                        foreach (OpeningHeaderFrame headerFrame in fOpening.HeaderFrame.GetSingleHeaderFrames())
                        {
                            FrameDeleter.Delete(headerFrame, doc);
                        }
                    }

                    // Same choice as for the header: a valid bottom edge gets a sill unless the
                    // sloped manager allows sill changes, in which case sill beams are deleted and
                    // the segment gets a new beams manager.
                    if (fOpening.OpeningInfo.IsBottomValid)
                    {
                        if (!slopedSillHeaderManager.IsSillChagesAllowed())
                        {
                            var bottomFramer = new CustomSillFramer(frameManager);
                            bottomFramer.CreateUpdateOpeningSill(fOpening, fOpening.GetOffsetInfoWithRecalculations());
                        }
                        else
                        {
                            fOpening.OpeningSill.GetAllBeams(doc, true).DeleteElements(doc);
                            fOpening.OpeningSill.BottomSegment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(true);
                        }
                    }
                    else
                    {
                        FrameDeleter.Delete(fOpening.OpeningSill, doc);
                    }

                    // Sill frame counterpart of the header frame branch, with the ridge block
                    // typed by the bottom cripple symbol and the same ExternalSide1-then-standard
                    // sequence.
                    if (sillFrameExists)
                    {
                        ComplexSillUpdater complexSillUpdater = new ComplexSillUpdater(fOpening, frameManager);
                        FamilySymbol bottomCrippleSymbol = GetBottomCrippleSymbol(fOpening, fs, doc, coreLayerWidth);
                        RidgeBlock ridgeBlock = null;
                        try
                        {
                            var topStudConnection = new CustomConnectionBase();
                            topStudConnection.Definition.ConfigurationName = "Ridge";
                            var itm = MigrateTJoinsToCustom.CreateStandard();
                            itm.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                            itm.JoinItemDefinition.Count = 1;
                            itm.TypeDefinition = new SerializedTypeByDepth(bottomCrippleSymbol);
                            topStudConnection.Definition.Items.Add(itm);

                            ridgeBlock = new RidgeBlock()
                            {
                                Block = topStudConnection
                            };
                        }
                        catch
                        {

                        }
                        var sillFrameManager = new SillFrameManager(frameManager, fOpening);
                        sillFrameManager.FormHeaderFrameProfile(fOpening, complexSillUpdater, ridgeBlock);

                        try
                        {
                            ridgeBlock.Block.Definition.Items[0].JoinItemDefinition.Position = JoinItemPossition.Standart;
                        }
                        catch { }

                        SillCrippleRidgeUpdater sillCrippleRidgeUpdater = new SillCrippleRidgeUpdater(frameManager, fOpening,
                            complexSillUpdater, OverlayManagerSingelton, bottomCrippleSymbol, ridgeBlock);
                        sillCrippleRidgeUpdater.CreateUpdateCrippleRidges();
                    }
                    else if (fOpening.SillFrame != null)
                    {
                        foreach (OpeningHeaderFrame sillFrame in fOpening.SillFrame.GetSingleHeaderFrames())
                        {
                            FrameDeleter.Delete(sillFrame, doc);
                        }
                    }
                    // Regenerated once after all horizontal changes, so vertical members built
                    // below or in the later vertical call see them.
                    DocumentRefreshUtils.RegenerateDocument(doc);
                }

                if (createKings)
                {
                    if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;

                    // Trimmers are built before kings; KingUpdater also receives the
                    // deleted-elements manager that CreateUpdateOpening queries afterwards.
                    TrimmerUpdater trimmerUpdater = new TrimmerUpdater(frameManager, frameHost, frame, l, intersectManager);
                    trimmerUpdater.CreateUpdateTrimmerStuds(fOpening);

                    if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;

                    KingUpdater kingUpdater = new KingUpdater(frameHost, frame, fOpening, l, intersectManager, frameManager, deletedElementManager);
                    kingUpdater.CreateUpdateKingStuds(fOpening);

                    if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;

                    // Bottom trimmers follow the same allowance rule as bottom cripples and are
                    // deleted when it fails.
                    if (IsBottomCripplesAllowed(fOpening, sillFrameExists))
                    {
                        BottomTrimmerUpdaterFactory.Create(
                                frameManager,
                                frameHost,
                                doc,
                                frame,
                                fOpening,
                                l,
                                intersectManager
                                ).Update();

                        if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;
                    }
                    else
                    {
                        FrameDeleter.Delete(fOpening.BottomTrimmerStudsManager as TrimmerStudManager, doc);
                    }

                    // Top trimmers follow the top cripple allowance: a valid top edge or an
                    // existing header frame.
                    if (IsTopCripplesAllowed(fOpening, headerExists))
                    {
                        TopTrimmerUpdaterFactory.Create(
                            frameManager,
                            frameHost,
                            doc,
                            frame,
                            fOpening,
                            l,
                            intersectManager)
                            .Update();

                        if ((Progress.IsShown && Progress.WasTerminatedByUser)) return;

                    }
                    else
                    {
                        FrameDeleter.Delete(fOpening.TopTrimmerStudsManager as TrimmerStudManager, doc);
                    }
                    // Cripples come last, after all trimmers and kings of this opening exist; the
                    // top cripple symbol is resolved with coreLayerWidth.
                    CreateUpdateCripples(frameManager, frameHost, doc, fOpening, frame, intersectManager, headerExists,
                        sillFrameExists, GetTopCrippleSymbol(fOpening, fs, doc, coreLayerWidth));
                }
            }
            finally
            {
                slopedSillHeaderManager.PostUpdate();
            }
        }

        /// <summary>
        /// Sets how a bottom member meets the sill side. With an end join it takes its top slope
        /// from the joined element as a brace; without one its top slope is set without TCA and,
        /// when a sill is given, its top flange and end settings follow the lowest sill beam. Any
        /// exception is swallowed.
        /// </summary>
        public static void SetTopSlopeAndFlangeForBottomOpening(SharedSegmentAndSill openingSill, Element beam, FramingBeam fb, TotalFrame frame)
        {
            try
            {
                if (fb?.JoinstoOnEnd != null)
                {
                    var supportElement = fb.JoinstoOnEnd.Element as FamilyInstance;
                    BraceUpdater.SetBracingTopSlope(
                            beam,
                            supportElement,
                            frame
                        );
                }
                else
                {
                    beam.SetTopSlope(setTCA: false);


                    if (openingSill != null)
                    {
                        // The lowest sill beam is the reference element; when it is null the
                        // flange is set to 0 instead of the computed offset.
                        FamilyInstance elementOnEnd = openingSill.Sill.GetMostBottomSillBeam(beam.Document);
                        // Offset is read for index 0, the first bottom trimmer position.
                        openingSill.GetTopOffsetForBottomTrimmer(0,
                            out var topOffset);

                        if (elementOnEnd != null)
                        {
                            beam.SetTopFlange(topOffset);
                        }
                        else
                        {
                            beam.SetTopFlange(0);
                        }

                        // Each end setting runs in its own try so one failing call does not skip
                        // the rest.
                        try
                        {
                            beam.SetEndTF(elementOnEnd);
                        }
                        catch
                        {

                        }
                        try
                        {
                            beam.SetEndOffset(elementOnEnd);
                        }
                        catch
                        {

                        }
                        try
                        {
                            beam.SetEndCutOffset(elementOnEnd);
                        }
                        catch
                        {

                        }
                        try
                        {
                            beam.SetEndExtension(elementOnEnd);
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Top counterpart of SetTopSlopeAndFlangeForBottomOpening: a start join makes the member
        /// take its bottom slope from the joined element; otherwise the bottom slope is set without
        /// TCA and, when setFlanges is true, the bottom flange and start settings follow the
        /// header's last beam.
        /// </summary>
        public static void SetTopSlopeAndFlangeForTopOpening(SharedSegmentAndHeader openingHeader, Element beam, FramingBeam fb,
        TotalFrame frame, bool setFlanges = true)
        {
            try
            {
                if (fb?.JoinstoOnStart != null)
                {
                    var supportElement = fb.JoinstoOnStart.Element as FamilyInstance;

                    BraceUpdater.SetBracingBottomSlope(
                            beam,
                            supportElement,
                            frame
                        );
                }
                else
                {
                    // The offset comes from the header for index 0 and is applied as the bottom
                    // flange regardless of whether a header beam exists.
                    openingHeader.GetBottomOffsetForTopTrimmer(0, out var topOffset);
                    beam.SetBottomSlope(setTCA: false);
                    if (setFlanges)
                    {
                        // LastOrDefault gives null when the header has no beams; the start setters
                        // then receive null inside their own try blocks.
                        FamilyInstance elementOnStart = openingHeader.Header.GetAllBeams(beam.Document, true).LastOrDefault();

                        beam.SetBottomFlange(topOffset);
                        try
                        {
                            beam.SetStartTF(elementOnStart);
                        }
                        catch
                        {
                        }
                        try
                        {
                            beam.SetStartOffset(elementOnStart);
                        }
                        catch
                        {
                        }
                        try
                        {
                            beam.SetStartCutOffset(elementOnStart);
                        }
                        catch
                        {
                        }
                        try
                        {
                            beam.SetStartExtension(elementOnStart);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Cleared before every opening in both the horizontal and the vertical phase, so it holds
        /// segments for the opening currently being processed.
        /// </summary>
        public static List<VerticalFrameSegment> _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();

        /// <summary>
        /// Moves the end point of a bottom vertical member onto what lies below it: the sill frame,
        /// an element found by the overlay intersector, or the opening's bottom curve. The chosen
        /// join is stored on framingBeam.JoinstoOnEnd, and the result carries the point and whether
        /// the sill is extended to the sill frame.
        /// </summary>
        public static InersectionResult GetEndIntersectionWithSillFrameIfNeeded(Document doc, FrameOpening fOpening, XYZ end,
            FrameVectorBase fv, FramingBeam framingBeam, SharedSegmentAndSill sill, string openingUid, TotalFrame frame)
        {
            bool sillIsExtendedToSillFrame = false;
            if (fOpening != null)
            {
                // The sill frame is tried only for sills of type S0Y0X or when the bottom edge is
                // not valid.
                if (fOpening.OpeningSill.SillType == OpeningSillType.S0Y0X ||
                    !fOpening.OpeningInfo.IsBottomValid)
                {
                    if (fOpening.SillFrame != null)
                    {
                        var result = fOpening.SillFrame.GetIntersection(fOpening, fv, doc, end, false, frame);
                        if (result != null)
                        {
                            end = result.Point;
                            framingBeam.JoinstoOnEnd = result;

                            if (result.AdditionalData != null)
                            {
                                // AdditionalData is parsed from its string form; text other than a
                                // bool leaves the flag false.
                                bool.TryParse(result.AdditionalData.ToString(), out sillIsExtendedToSillFrame);
                            }
                        }
                    }
                }
            }

            // && binds tighter than ||, so the test is (opening present and sill sloped as a
            // single line) or (sill segment not parallel to LeftToRight). The second part is
            // checked even when fOpening is null, using the sill argument; a horizontal sill on a
            // non-sloped opening skips the block.
            if (fOpening != null && fOpening.OpeningInfo.IsSillSlopedAndSingleLine(fv) || 
                !VectorUtils.IsVectorsEqualAnySide(fv.LeftToRight, sill.Sill.BottomSegment.ProfileCurve.GetVector()))
            {
                // Searches from the end along BottomToTop for a bottom cripple element of this
                // opening; needs the overlay manager created by the main UpdateOpenings.
                var pAndE = OverlayManagerSingelton.Intersector.IntersectWithElement(
                        end,
                        fv.BottomToTop,
                        fv.Normal,
                        openingUid,
                        StudType.BottomCripleStud);

                if (pAndE != null)
                {
                    end = pAndE.Point;
                    framingBeam.JoinstoOnEnd = pAndE;
                }
                else if (!sill.Sill.GetAllBeams(doc, true).Any() && fOpening != null)
                {

                    // When nothing was hit and the sill has no beams, the end is moved to where an
                    // unbound vertical line through it meets the opening's bottom curve with
                    // offsets; the join is cleared because the point lies on a curve, not an
                    // element.
                    var sillCurve = fOpening
                        .OpeningInfo
                        .GetBottomCurveWithBothOpeningOffsets(fv, fOpening, true, true,
                        true);


                    Line line = LineUtils.NewLineUnbound(end, fv.BottomToTop);
                    var curvesIntersection = sillCurve.GetCurvesIntersectionPoint(line);

                    if (curvesIntersection != null)
                    {
                        end = curvesIntersection;
                        framingBeam.JoinstoOnEnd = null;
                    }
                }
            }

            // If no branch applied, the original end is returned with the flag false.
            return new InersectionResult(end, sillIsExtendedToSillFrame);
        }

        /// <summary>
        /// Classifies openings by IsEqualOpenings: matched frame openings are kept (with their
        /// existing managers), refreshed from the host's version and listed for update; unmatched
        /// host openings are to be added; unmatched frame openings are to be deleted. The out lists
        /// are created before the try, so callers get non-null lists even if classification stops
        /// partway.
        /// </summary>
        public static void GetOpeningChanges(
            List<FrameOpening> wallOpenings,
            List<FrameOpening> currentFrameOpenings,
            out List<FrameOpening> openingsToDelete,
            out List<FrameOpening> openingsToAdd,
            out List<FrameOpening> openingsToUpdate,
            Document doc,
            FramingHost frameHost,
            TotalFrame totalWallFrame,
            FrameDatumPlane profilePlane)
        {
            // Joined openings are recalculated first, so matching below compares the recalculated
            // versions.
            FrameOpeningUtils.RecalculateJoinedOpenings(wallOpenings, totalWallFrame, frameHost, profilePlane);

            openingsToDelete = new List<FrameOpening>();
            openingsToAdd = new List<FrameOpening>();
            openingsToUpdate = new List<FrameOpening>();
            try
            {
                foreach (FrameOpening wallOpening in wallOpenings)
                {
                    // Null host openings are skipped and never reach any list.
                    if (wallOpening != null)
                    {
                        FrameOpening existingOpening = null;
                        try
                        {
                            // The first equal opening wins; an exception here leaves no match, so
                            // the host opening is listed for adding.
                            existingOpening = currentFrameOpenings.Find(x => x.IsEqualOpenings(wallOpening));
                        }
                        catch { }
                        if (existingOpening != null)
                        {
                            existingOpening.OpeningInfo.IsBottomValid = wallOpening.OpeningInfo.IsBottomValid;
                            existingOpening.OpeningInfo.IsTopValid = wallOpening.OpeningInfo.IsTopValid;
                            existingOpening.OpeningInfo.ProfileOfOpening = wallOpening.OpeningInfo.ProfileOfOpening;
                            existingOpening.OpeningInfo.ExtendeOutline = wallOpening.OpeningInfo.ExtendeOutline;
                            existingOpening.OpeningInfo.IsOpeningFromProfile = wallOpening.OpeningInfo.IsOpeningFromProfile;

                            if (existingOpening.IsJoinedOpening())
                            {
                                try
                                {
                                    // Each joined part takes the profile of the host part with the
                                    // same UID; a part with no match makes Find return null, and
                                    // the resulting exception stops copying for the remaining
                                    // parts.
                                    for (int i = 0; i < existingOpening.JoinedOpening.OpeningsInJoin.Count; i++)
                                    {
                                        existingOpening.JoinedOpening.OpeningsInJoin[i].OpeningInfo.ProfileOfOpening =
                                            wallOpening.JoinedOpening.OpeningsInJoin.Find(x =>
                                                x.OpeningInfo.OpeningUID == existingOpening.JoinedOpening
                                                    .OpeningsInJoin[i].OpeningInfo.OpeningUID).OpeningInfo
                                            .ProfileOfOpening;
                                    }
                                }
                                catch { }
                            }

                            openingsToUpdate.Add(existingOpening);
                        }
                        else
                        {
                            openingsToAdd.Add(wallOpening);
                        }
                    }
                }

                foreach (FrameOpening frameOpening in currentFrameOpenings)
                {
                    FrameOpening matchOpening = null;
                    try
                    {
                        // An exception here leaves matchOpening null, so the frame opening is
                        // listed for deletion.
                        matchOpening = wallOpenings.Find(x => x.IsEqualOpenings(frameOpening));
                    }
                    catch { }
                    if (matchOpening == null)
                    {
                        openingsToDelete.Add(frameOpening);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        ///     Задает BracingIndex и добавляет нужные паарметры
        /// </summary>
        /// <param name="row"></param>
        /// <param name="beam"></param>
        /// <param name="rowCount"></param>
        /// <param name="builInPlaceRowNumber"></param>
        /// <param name="isTrimmer"></param>
        /// <param name="applyBuildInPlace"></param>
        public static void SetSpacingType(int row, Element beam, int rowCount, int builInPlaceRowNumber, bool isTrimmer = false,
        bool applyBuildInPlace = false)
        {
            // Chooses which side gets a zero-spacing brace insert by row: with the condition below
            // met, row 0 gets Right and rows 1 and 2 get Left; any other row, or a failed
            // condition, gets None and both flags false.
            NoggingZeroSpacingType spacingToApply = NoggingZeroSpacingType.None;

            // Plain members need at least one row and trimmers at least two; a trimmer with
            // rowCount 1 on row 0 therefore gets None.
            bool noggingModuleHeightIsEqualToFrameModuleHeight = rowCount > 0;
            if (isTrimmer)
            {
                noggingModuleHeightIsEqualToFrameModuleHeight = rowCount > 1;
            }

            if (noggingModuleHeightIsEqualToFrameModuleHeight)
            {
                if (row == 0)
                {
                    spacingToApply = NoggingZeroSpacingType.Right;
                }

                if (row == 1)
                {
                    spacingToApply = NoggingZeroSpacingType.Left;
                }

                if (row == 2)
                {
                    spacingToApply = NoggingZeroSpacingType.Left;
                }
            }

            switch (spacingToApply)
            {
                case NoggingZeroSpacingType.None:
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                    break;
                case NoggingZeroSpacingType.Left:
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                    break;
                case NoggingZeroSpacingType.Right:
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    break;
            }

            // Rows are zero-based here but stored one-based, so row 0 is written as 1.
            beam.SetRowNumber(row + 1);

            if (applyBuildInPlace)
            {
                // Only the row whose one-based number equals builInPlaceRowNumber is built in
                // place; e.g. row 1 with builInPlaceRowNumber 2 gives true, every other row false.
                beam.SetBuildInPlace(row + 1 == builInPlaceRowNumber);
            }
        }

        /// <summary>
        /// Synchronises the frame's openings with the host: removed openings are deleted, added
        /// ones are built, then the merged list is refreshed, sorted and passed through the main
        /// update again. Added openings are therefore processed twice, first alone and then with
        /// the rest.
        /// </summary>
        public static void UpdateOpenings(FramingUpdater updater)
        {
            try
            {
                TotalFrame frame = updater._frame;
                WallFramingManager frameManager = updater._frameManager;

                if (frame.FrameOpenings != null)
                {
                    Document docHost = frameManager.FrameHost.Document;
                    List<FrameOpening> openingsToDelete;
                    List<FrameOpening> openingsToAdd;
                    List<FrameOpening> openingsToUpdate;

                    // The host's current openings are compared with those already stored on the
                    // frame.
                    GetOpeningChanges(frameManager.FrameHostOpenings.ToList(), frame.FrameOpenings, out openingsToDelete, out openingsToAdd, out openingsToUpdate, docHost, frameManager.FrameHost, frame, frameManager.FrameHostProfile.ProfilePlane);
                    // Removed openings are deleted before anything is built, so their members do
                    // not take part in the passes below.
                    FrameDeleter.Delete(openingsToDelete, updater.Doc);
                    // A true result means the user cancelled while building the added openings, so
                    // the frame list is left unchanged.
                    if (UpdateOpenings(frameManager.FrameHost,
                        docHost,
                        openingsToAdd,
                        frameManager.FramingSymbols.VerticalStudSymbol.Symbol,
                        frameManager.FrameHostLevel,
                        frame, updater,
                        frameManager.FrameHostProfile,
                        updater._frameManager))
                    {
                        return;
                    }

                    // The frame list becomes the updated openings followed by the added ones,
                    // before refresh and sorting.
                    openingsToUpdate.AddRange(openingsToAdd);
                    frame.FrameOpenings = openingsToUpdate;

                    foreach (FrameOpening frameOpening in frame.FrameOpenings)
                    {
                        RefreshOpeningInfo(frameOpening, docHost, frame, frameManager);
                    }
                    // Sorted along the datum plane's BottomToTop direction before the second pass.
                    frame.FrameOpenings = FrameOpeningUtils.SortFrameOpenings(frame.FrameOpenings, frameManager.DatumPlane.BottomToTop);

                    // The result of this second pass is not checked, since nothing follows it.
                    UpdateOpenings(frameManager.FrameHost,
                        docHost,
                        frame.FrameOpenings,
                        frameManager.FramingSymbols.VerticalStudSymbol.Symbol,
                        frameManager.FrameHostLevel, frame, updater, frameManager.FrameHostProfile, updater._frameManager);
                }
            }
            catch { }
        }

        public static void RefreshOpeningInfo(FrameOpening fOpening, Document doc, TotalFrame totalWallFrame, WallFramingManager wallFramingMngr)
        {
            //Если начали создавать или обновлять фрейму, то присваеиваем всем окнам определенному расположенияю попадающим в фрейму значения для
            //конкретного я вляющегося фрагментом фрейма из будущей конфигурацию окна
            fOpening.UpdateInfo(doc, totalWallFrame, wallFramingMngr.FrameHostProfile, fOpening.OpeningInfo.ProfileOfOpening);

            // Only joined openings set to follow the wall link have their settings reapplied from
            // the wall type's configuration.
            if (fOpening.IsJoinedOpening() && fOpening.JoinedOpening.UpdateOpeningByWallLink)
            {
                try
                {
                    var wallTypeDefinition = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                        HostObjectUtilities.GetHostObjectType(wallFramingMngr.FrameHost.ParentHost), null);
                    // Looks up the configuration for the frame's main layer in the wall type link;
                    // null leaves the opening's settings unchanged.
                    var layerConfigInWallLinkConfig = wallTypeDefinition.FindInConfig(doc, totalWallFrame.LayerInfo.MainLayer);

                    if (layerConfigInWallLinkConfig != null)
                    {
                        FrameConfigurationInfo referenceOpeningConfig = WallPlusConfigRepository.GetConfigurationsRepository().GetConfiguration(layerConfigInWallLinkConfig);

                        if (referenceOpeningConfig != null)
                        {
                            // The validity check runs against the global caches before settings
                            // are applied; its result is not used.
                            referenceOpeningConfig.IsAllTypesValid(doc, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalDetailsStatic);

                            // Settings are applied to each single part of the joined opening
                            // separately.
                            foreach (FrameOpening openingPart in fOpening.GetSingleFrameOpenings(false))
                            {
                                FrameDefaultUtilities.ApplySettingsToOpening(openingPart, wallFramingMngr.FrameHost, totalWallFrame, referenceOpeningConfig);

                            }

                        }
                    }
                }
                catch { }
            }
        }

    }
}
