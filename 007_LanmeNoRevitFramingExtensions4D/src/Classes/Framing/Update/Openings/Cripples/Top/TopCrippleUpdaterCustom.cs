/*
 * Creates or updates the short studs above one opening from a configured custom connection block.
 * CreateUpdateTopCripples either deletes the opening's top cripples or runs
 * CreateUpdateTopCrippleStuds. That method builds placement data, optionally aligns the cripples
 * first, and then calls CreateUpdateTopCrippleBySide. CreateUpdateTopCrippleBySide syncs the stud
 * manager's segments to the placement data. For each segment it places every analysed block item:
 * it shifts a base insert line, recomputes the joins and checks overlap and minimum length before
 * creating, moving or removing the beam. Each placed beam is registered with the shared overlay
 * manager, so later placements are tested against it, and the base lines are appended to a list
 * that the bottom cripples use for alignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// Block-driven top cripple updater; the factory returns it whenever the stud manager is not
    /// set to diagonal placing.
    /// </summary>
    public class TopCrippleUpdaterCustom : ITopCrippleUpdater
    {
        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly Level _frameHostLevel;
        private readonly Framing.FramingServices.FramingHost _frameHost;

        protected readonly CustomConnectionBase _block;
        protected readonly string _openingUid;
        protected readonly double _topOffset;
        protected readonly List<VerticalFrameSegment> _verticalSegments;
        protected readonly bool _useVerticalSegments;
        /// <summary>
        /// Built once in the constructor from the constructor's opening uid and top offset, and
        /// used by GetInsertLine; CreateUpdateTopCrippleBySide builds its own fresh provider on
        /// each call.
        /// </summary>
        private readonly TopCrippleInsertLineProvider _topCrippleLineProvider;
        private Action<FamilyInstance, FramingBeam> _customRotate;
        private readonly SharedSegmentAndHeader _openingHeader;
        private readonly OpeningOverlayManager _overlayManagerSingleton;


        protected readonly CrippleStudManager _topCrippleStudsManager;
        private readonly FrameOpening _fOpening;
        protected readonly IProfileIntersectionProvider _intersectManager;
        /// <summary>
        /// Receives the base insert line of every processed top cripple;
        /// CreateUpdateTopCrippleStuds appends to it, so it must be supplied whenever that path
        /// runs.
        /// </summary>
        protected readonly List<VerticalFrameSegment> TopCripplesFroBottomCrippleAlign;
        private readonly Studs.RotateBySlopeAndPushToSideReCalculator _topBottomRotateBySlopeCalculator;


        /// <summary>
        /// Mutates the given line data in place and returns the same instance; the slope calculator
        /// rebuilds the insert line from the Y translation and the profile segments that the
        /// cripple joins at top and bottom.
        /// </summary>
        protected CrippleInsertLineData ReCalculateYTranslatedLine(CrippleInsertLineData line, XYZ yTranslation, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
        {
            line.InsertLine = _topBottomRotateBySlopeCalculator.ReCalculate(line.InsertLine,
                yTranslation,joinsToTopSegment,joinsToBottomSegment);

            return line;
        }



        /// <summary>
        /// Frame, host, level and document are all read from frameManager, so it must already be
        /// initialised; the line provider is created last because it depends on fields assigned
        /// above.
        /// </summary>
        public TopCrippleUpdaterCustom(WallFramingManager frameManager, OpeningOverlayManager overlayManagerSingleton,
            FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager,
            SharedSegmentAndHeader openingHeader,
            CrippleStudManager topCrippleStudsManager,
           string openingUid, double topOffset, CustomConnectionBase block, List<VerticalFrameSegment> verticalSegments = null,
           bool useVerticalSegments = false, List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign = null,
            SerializedTypeByDepth topBottomTrimmerSymbol = null)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _frameHost = _frameManager.FrameHost;
            _frameHostLevel = _frameManager.FrameHostLevel;
            _doc = _frameHost.Document;
          _topBottomRotateBySlopeCalculator = new Studs.RotateBySlopeAndPushToSideReCalculator(frameManager);
            TopCripplesFroBottomCrippleAlign = topCripplesFroBottomCrippleAlign;
            _openingUid = openingUid;
            _topOffset = topOffset;
            _verticalSegments = verticalSegments;
            _useVerticalSegments = useVerticalSegments;
            _openingHeader = openingHeader;
            _overlayManagerSingleton = overlayManagerSingleton;

            _fOpening = fOpening;
            _topCrippleStudsManager = topCrippleStudsManager;

            _intersectManager = intersectManager;
            _block = block;
           
            _topCrippleLineProvider = GetLineProvider(_openingUid,_topOffset);
        }





        /// <summary>
        /// Returns one vertical segment per processed left segment, holding the untranslated base
        /// line; a segment with a locked beam is skipped, and any exception is swallowed, returning
        /// whatever was collected before it.
        /// </summary>
        public virtual List<VerticalFrameSegment> CreateUpdateTopCrippleBySide
            (CripplePlacementData placementData)
        {

            TopCrippleInsertLineProvider lineProvider = GetLineProvider(_openingUid,_topOffset);

            // Adds or removes cripple segments so their count and positions match the placement
            // data before any of them is iterated.
            var sync = new CrippleSegmentSyncWithNeeded(_topCrippleStudsManager,
                new TopCrippleSegmentsCalculator(_frame, lineProvider,
                    _useVerticalSegments, _verticalSegments), _doc);
            sync.Sync(placementData);

            // When side-profile side cripples are framed together with the main cripples, the
            // right segment gets at least one empty beam slot so it is never left without one.
            if (CrippleUpdaterBase.IsSideProfileOpeningSideCrippleTogetherWithMainCripples(_fOpening))
            {
                var rightSegment = _topCrippleStudsManager.GetRightSegment();
                if (!rightSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Any())
                {
                    rightSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                }
             
            }

            List<VerticalFrameSegment> updated = new List<VerticalFrameSegment>();
            try
            {
                {
                    _topCrippleStudsManager.Length = placementData.Length;
                    foreach (VerticalFrameSegment segment in _topCrippleStudsManager.LeftStuds.Segments)
                    {
                        if (segment?.ProfileCurve == null)
                        {
                            continue;
                        }

                        // A segment with a locked beam keeps its current beams; the later
                        // segments are still processed.
                        if (segment.ProfileCurve.IsAnyBeamLocked(_doc))
                        {
                            continue;
                        }


                        // The cripple always starts on the header's top segment; the top UID is
                        // cleared and refilled only if the provider finds a top element.
                        segment.TopUID = "";
                        segment.BottomUID = _openingHeader.Header.TopSegment.UID;


                        // The provider may reassign the ref argument, so the untouched start point
                        // is kept separately; later it is shifted per item and fed to
                        // GetInsertLine.
                        XYZ originalStartPoint = segment.ProfileCurve.GetStartPoint();
                        XYZ originalStartPointOnProfile = originalStartPoint;
                        CrippleInsertLineData lineData =
                            lineProvider.GetTopCrippleInsertLineData(ref originalStartPoint);

                        if (lineData.TopUID != null)
                        {
                            segment.TopUID = lineData.TopUID;
                        }


                        // Every block item is positioned relative to this base line, which is also
                        // the value added to the result list.
                        CrippleInsertLineData lineDataZero = lineData;
                        // Pairs the current block item with the framing beam slot at the same
                        // position.
                        int itemIndex = 0;


                        // Resizes the segment's beam slots to the block's total beam count so each
                        // analysed item has a slot to index.
                        segment.ProfileCurve.RemoveAddSegmentFramingBeams(_block.Definition.GetTotalBeamCount(),_doc);
                        foreach (var item in GetItemsToPlace(_doc))
                        {
                            FramingBeam fb = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[itemIndex];
                            fb.RemoveSetting("SideCutOutCripple");
                            var beam = fb.GetBeam(_doc) as FamilyInstance;
                            

                            // A stud carrying a delete setting is removed and its item skipped.
                            if (DeleteStudService.DeleteStudIfHasDeleteSetting(fb, _doc,segment.ProfileCurve, true))
                            {
                                itemIndex++;
                                continue; 
                            }

                            // A locked beam is left exactly where it is.
                            if (BeamCreator.IsBeamLocked(beam))
                            {
                                itemIndex++;
                                continue;
                            }

                            Transform transFromZeroX = Transform.CreateTranslation(item.TranslationFromZeroXAxis);
                            CrippleInsertLineData lineMovedByItemTranslationFromZeroXAxis =
                                lineDataZero.Transform(transFromZeroX) as CrippleInsertLineData;



                            ProfileSegment joinsToTopSegment;
                            ProfileSegment joinsToBottomSegment;
                            // Recomputes the line data from the item-shifted start point and
                            // returns the profile segments found at the top and bottom joins.
                            lineMovedByItemTranslationFromZeroXAxis = GetInsertLine(segment,
                                    lineMovedByItemTranslationFromZeroXAxis,
                                    transFromZeroX.OfPoint(originalStartPointOnProfile),
                                    out joinsToTopSegment,out joinsToBottomSegment)
                                as CrippleInsertLineData;

                            // No usable line means the slot's beams are removed and the next item
                            // is tried.
                            if (lineMovedByItemTranslationFromZeroXAxis == null)
                            {
                                fb?.RemoveAll(_doc);
                                itemIndex++;
                                continue;
                            }

                            // Applies any per-beam move setting along the wall's left-to-right
                            // direction, after GetInsertLine, which recomputes the line.
                            lineMovedByItemTranslationFromZeroXAxis.InsertLine =
                                MoveStudService.MoveStudLineIfHasSettings(
                                    lineMovedByItemTranslationFromZeroXAxis.InsertLine,
                                    fb, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                            // Join targets are stored on the framing beam before the Y shift, so
                            // they reflect the line at the item's in-plane position.
                            fb.JoinstoOnEnd = lineMovedByItemTranslationFromZeroXAxis.TopIntersectCustom;
                            fb.JoinstoOnStart = lineMovedByItemTranslationFromZeroXAxis.JoinsOnStart;

                            // Moves the line by the item's X-to-Y offset and then recomputes it
                            // for slope and side push against the join segments.
                            lineMovedByItemTranslationFromZeroXAxis = lineMovedByItemTranslationFromZeroXAxis
                                   .Transform(
                                       Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as
                                   CrippleInsertLineData;

                            
                            lineMovedByItemTranslationFromZeroXAxis = ReCalculateYTranslatedLine(lineMovedByItemTranslationFromZeroXAxis, 
                                item.TranslationFromXAxisToYAxis, 
                                joinsToTopSegment,
                                 joinsToBottomSegment);


                            // The beam is kept only if its direction, header, overlap and
                            // cut-length checks all pass; otherwise the slot's beams are removed.
                            if (IsAllowedToPlace(lineMovedByItemTranslationFromZeroXAxis, item.Symbol.Symbol) &&
                                IsCutLengthValid(segment,lineMovedByItemTranslationFromZeroXAxis))
                            {
                                // An existing beam is moved to the new line; otherwise a new beam
                                // is created and the slot is replaced by a framing beam built from
                                // it and the old slot.
                                if (beam != null)
                                {
                                    beam.AssignLocationCurve(lineMovedByItemTranslationFromZeroXAxis.InsertLine, item.Symbol.Symbol,
                                        segment.ProfileCurve.FramingBeamsMngr,
                                        _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);

                                }
                                else
                                {
                                    beam = CreateBeam(item, lineMovedByItemTranslationFromZeroXAxis);
                                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[itemIndex] = new FramingBeam(beam, fb, "");
                                }

                                if (beam != null)
                                {
                    
                                    UpdateParameters(beam, item, segment, joinsToTopSegment,joinsToBottomSegment, fb);
                                }
                            }
                            else
                            {
                                fb?.RemoveAll(_doc);
                                beam = null;
                            }

                            itemIndex++;

                            if (beam != null)
                            {
                                // Registering the beam lets later overlap checks, including those
                                // for this opening's other items, see it.
                                _overlayManagerSingleton.Add(beam, StudType.TopCrippleStud, _openingUid, segment.TMP_TAG);
                            }
                        }

                        updated.Add(new VerticalFrameSegment(lineDataZero.InsertLine, 0, FrameSide.Undefined));



                        // Written after all items of the segment are processed.
                        CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, _block);
                    }
                }
            }
            catch
            {
            }

            return updated;
        }


        /// <summary>
        /// First applies the parameters shared with ordinary studs, then sets the top slope and
        /// flange that come from the opening header.
        /// </summary>
        public void UpdateParameters(FamilyInstance beam,
            CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment,
            FramingBeam fb)
        {
            if (beam != null)
            {

                Studs.StudCreatorUpdaterBase.UpdateParameters(_frameManager,beam, item, segment, joinsToTopSegment,
                      joinsToBottomSegment, fb, false);

                OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(_openingHeader, beam, fb,_frame, true);
            }

        }


        /// <summary>
        /// Each call builds a new provider for the given uid and offset from the current frame,
        /// header and overlay state.
        /// </summary>
        public TopCrippleInsertLineProvider GetLineProvider(
            string openingUid, double topOffset)
        {
            return new TopCrippleInsertLineProvider(_frame, _doc, _openingHeader,
              _overlayManagerSingleton,
              _intersectManager, openingUid,
            _fOpening,
                 topOffset);
        }


        /// <summary>
        /// Takes the line only from the start point through the constructor-built provider and
        /// resolves the top and bottom profile segments by the UIDs that the provider returns.
        /// </summary>
        public IInsertLineData GetInsertLine
            (VerticalFrameSegment segment, IInsertLineData line, XYZ originalStartPointOnOpeningProfile,
            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            XYZ startPoint = originalStartPointOnOpeningProfile;
            CrippleInsertLineData crippleInsertLineData =
                _topCrippleLineProvider.GetTopCrippleInsertLineData(ref startPoint);
            joinsToTopSegment = _frameManager.Frame.FindTopProfileSegment(crippleInsertLineData.TopUID);
            joinsToBottomSegment = _frameManager.Frame.FindBottomProfileSegment(crippleInsertLineData.BottomUID);
            return crippleInsertLineData;


        }



  
        /// <summary>
        /// Analyses the block at the origin with no rotation, so each returned item carries offsets
        /// relative to zero that CreateUpdateTopCrippleBySide later applies to the real insert
        /// line.
        /// </summary>
        public List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            XYZ start = XYZ.Zero;
            double zRotation = 0;

            var analyzer = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), doc, null, null,
                _frame.GetIFamilySymbolAndDimensionDataProvider());

            return analyzer.AnalyzeT(start, _frameHost.Fv.LeftToRight, _frameHost.Fv.Normal, _frameHost.Fv.Normal,
                zRotation);

        }



   

        public FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            return BeamCreator.CreateBeam(_frame.GetCreateBeamData(),
                _frameHost.UniqueId,
                _doc, item.Symbol.Symbol,
                _frameHostLevel,
                insertLine.InsertLine,
                _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value,
                false, _openingUid, false);

        }



        /// <summary>
        /// All three conditions must hold: the line points bottom-to-top in the wall frame, a
        /// header exists (taken as true if the check throws), and the overlay manager allows the
        /// element at that position.
        /// </summary>
        public bool IsAllowedToPlace(CrippleInsertLineData insertLine, FamilySymbol fs)
        {
            bool hasHeader = true;
            try
            {
                hasHeader = _openingHeader.Header.HeaderExists(_doc);
            }
            catch
            {
                // ignored
            }

            return insertLine.InsertLine.Direction.IsAlmostEqualTo(_frame.CommonWallFrameInfo.FrameV.BottomToTop)
                   && hasHeader
                   &&
                   _overlayManagerSingleton.CanAddElement(insertLine.InsertLine, fs,
                        insertLine.TopIntersectCustom,
                        StudType.TopCrippleStud,
                        _openingUid,
                        _frame.Get180());
        }



        /// <summary>
        /// Subtracts half of each end flange from the line length and requires the result to
        /// strictly exceed the configured minimum; e.g. length 10, top flange 1, bottom flange 0.5
        /// gives 9.25.
        /// </summary>
        public bool IsCutLengthValid(VerticalFrameSegment verticalSegment, CrippleInsertLineData insertLine)
        {
            return insertLine.InsertLine.GetLength() - insertLine.TopFlange / 2 - insertLine.BottomFlange / 2 >
                      _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.TopCrippleStud);
        }



        /// <summary>
        /// When top cripples are not allowed for this opening and header state, every existing top
        /// cripple of the opening is deleted.
        /// </summary>
        public void CreateUpdateTopCripples(bool headerFrameExists)
        {
            if (OpeningUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists))
            {
                CreateUpdateTopCrippleStuds();
            }
            else
            {
                FrameDeleter.Delete(_fOpening.TopCrippleStudsManager, _doc);
            }
        }

        void CreateUpdateTopCrippleStuds()
        {
            try
            {
                if (_fOpening?.TopCrippleStudsManager == null)
                {
                    return;
                }

                var topCripples = _fOpening.TopCrippleStudsManager;
          

                // An opening above forces non-diagonal placing.
                if (_overlayManagerSingleton.IsAnyOpeningAbove(_fOpening))
                {
                    topCripples.DiagonalPlacingCripple = false;
                }

                double topCrippleLength = TopCrippleUpdater.GetTopCrippleLength(_doc, _frame, _fOpening);
                CripplePlacementData placementData =
                    topCripples.GetCripplePlacementData(topCrippleLength,
                        _frame,
                        _doc,
                        _fOpening, false, false);
                // Cripples aligned with studs use the placement data directly.
                if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value)
                {
                    var verticalSegments = CreateUpdateTopCrippleBySide(placementData);
                    TopCripplesFroBottomCrippleAlign.AddRange(verticalSegments);
                }
                else
                {

                    // Free alignment to the nearest left stud changes the manager, so placement
                    // data is recomputed afterwards.
                    if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud)
                    {
                        var alligner = new Framing.Update.Openings.Allign.OpeningCripplesFreeAlligner(_frame, _doc);
                        alligner.Allign(topCripples, _fOpening);

                        placementData = topCripples.GetCripplePlacementData(topCrippleLength, _frame, _doc, _fOpening,
                            false, false);
                    }
                    else if (topCripples.SpacingType == CrippleSpacingType.OffsetFromStart)
                    {
                        topCripples.SpacingType = CrippleSpacingType.Centered;
                    }

                    var verticalSegments = CreateUpdateTopCrippleBySide(placementData);
                    TopCripplesFroBottomCrippleAlign.AddRange(verticalSegments);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
