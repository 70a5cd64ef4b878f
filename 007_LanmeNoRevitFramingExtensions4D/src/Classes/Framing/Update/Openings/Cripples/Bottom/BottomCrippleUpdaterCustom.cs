/*
 * Builds, moves or removes the bottom cripple studs under an opening's sill from a custom
 * connection block. CreateUpdateBottomCrippleStuds picks the placement data, works out the
 * lengthened sill line and passes both to CreateUpdateBottomCrippleBySide. The placement data
 * comes from the top cripple layout when bottom cripples are aligned with top ones, and from the
 * bottom manager otherwise. CreateUpdateBottomCrippleBySide syncs the cripple manager's segments,
 * then asks the line provider for an insert line on each left segment and places one member per
 * block item, reusing existing family instances where present. Placed members are registered with
 * the overlay managers, which IsAllowedToPlace consults for later placements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{

    public class BottomCrippleUpdaterCustom : IBottomCrippleUpdater
    {
        private WallFramingManager _frameManager;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly Level _frameHostLevel;
        private readonly FramingServices.FramingHost _frameHost;
        private readonly CustomConnectionBase _block;
        private readonly string _openingUid;
        private readonly double _openingBottomOffset;
        /// <summary>
        /// These two are not readonly because CreateUpdateBottomCrippleStuds may switch them to the
        /// top cripple segments before the segments are synced.
        /// </summary>
        private List<VerticalFrameSegment> _verticalSegments;
        private bool _useVerticalSegments;
        /// <summary>
        /// Used only by GetInsertLine; CreateUpdateBottomCrippleBySide builds its own provider with
        /// the same opening UID and offset for the base insert line.
        /// </summary>
        private readonly BottomCrippleInsertLineProvider _topCrippleLineProvider;
        private Action<FamilyInstance, FramingBeam> _customRotate;
        private readonly SharedSegmentAndSill _openingSill;
        private readonly OpeningOverlayManager _overlayManagerSingleton;
        protected readonly CrippleStudManager _crippleStudsManager;
        private readonly FrameOpening _fOpening;
        protected readonly IProfileIntersectionProvider _intersectManager;
        protected readonly List<VerticalFrameSegment> TopCripplesFroBottomCrippleAlign;

        /// <summary>
        /// Replaces InsertLine on the passed object and returns that same object. The slope
        /// calculator receives the Y translation and the top and bottom profile segments the stud
        /// joins to.
        /// </summary>
        protected CrippleInsertLineData ReCalculateYTranslatedLine(CrippleInsertLineData line, XYZ yTranslation, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment joinsToTopSegment, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment joinsToBottomSegment)
        {
            line.InsertLine = _topBottomRotateBySlopeCalculator.ReCalculate(line.InsertLine, yTranslation, joinsToTopSegment, joinsToBottomSegment);
            return line;
        }

        // Храним как поле
        private readonly LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.RotateBySlopeAndPushToSideReCalculator _topBottomRotateBySlopeCalculator;

        /// <summary>
        /// Frame, host, level and document all come from frameManager, so it must already hold
        /// them. _topCrippleLineProvider is built last because GetLineProvider reads _frame, _doc,
        /// _openingSill, the overlay manager, _intersectManager and _fOpening, which must be
        /// assigned first.
        /// </summary>
        public BottomCrippleUpdaterCustom(WallFramingManager frameManager, OpeningOverlayManager overlayManagerSingleton, FrameOpening fOpening, IProfileIntersectionProvider intersectManager, SharedSegmentAndSill openingSill, CrippleStudManager crippleStudsManager, string openingUid, double openingBottomOffset, CustomConnectionBase block, List<VerticalFrameSegment> verticalSegments = null, bool useVerticalSegments = false, List<VerticalFrameSegment> topCripplesFroBottomCrippleAlign = null)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _frameHost = _frameManager.FrameHost;
            _frameHostLevel = _frameManager.FrameHostLevel;
            _doc = _frameHost.Document;
            TopCripplesFroBottomCrippleAlign = topCripplesFroBottomCrippleAlign;
            _topBottomRotateBySlopeCalculator = new RotateBySlopeAndPushToSideReCalculator(frameManager);
            _openingUid = openingUid;
            _openingBottomOffset = openingBottomOffset;
            _verticalSegments = verticalSegments;
            _useVerticalSegments = useVerticalSegments;
            _openingSill = openingSill;
            _overlayManagerSingleton = overlayManagerSingleton;
            _fOpening = fOpening;
            _crippleStudsManager = crippleStudsManager;
            _intersectManager = intersectManager;
            _block = block;
            _topCrippleLineProvider = GetLineProvider(_openingUid, _openingBottomOffset);
        }

        public void CreateUpdateBottomCrippleBySide(CripplePlacementData placementData, Line sillLine, bool updatingJoinedOpening = false)
        {
            var lineProvider = GetLineProvider(_openingUid, _openingBottomOffset);
            // Sync must run first: it reconciles the manager's segments with the calculator's
            // result for placementData, and the loop below walks LeftStuds.Segments afterwards.
            var syncWithNeeded =
                new CrippleSegmentSyncWithNeeded(
                    _crippleStudsManager,
                    new BottomCrippleSegmentsCalculator(_frame, lineProvider, sillLine, _useVerticalSegments, _verticalSegments),
                    _doc);
            syncWithNeeded.Sync(placementData);

            // When the side profile cripple is handled together with the main cripples, the right
            // segment is given one empty framing beam entry if it has none.
            if (CrippleUpdaterBase.IsSideProfileOpeningSideCrippleTogetherWithMainCripples(_fOpening))
            {
                var rightSegment = _crippleStudsManager.GetRightSegment();
                if (!rightSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Any())
                {
                    rightSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                }
            }

            try
            {
                _crippleStudsManager.Length = placementData.Length;
                foreach (var VerticalSegment in _crippleStudsManager.LeftStuds.Segments)
                {
                    if (VerticalSegment?.ProfileCurve == null)
                        continue;
                    // A segment with a locked beam is skipped, and the segments after it are still
                    // processed.
                    if (VerticalSegment.ProfileCurve.IsAnyBeamLocked(_doc)) continue;
                    // The UIDs are reset on each pass, with no bottom join and the top join on the
                    // sill's bottom segment; the provider's values override either one when they
                    // are non-null.
                    VerticalSegment.BottomUID = "";
                    VerticalSegment.TopUID = _openingSill.Sill.BottomSegment.UID;
                    var startPointOnOpeningProfile = VerticalSegment.ProfileCurve.GetEndPoint();
                    var originalStartPointOnOpeningProfile = startPointOnOpeningProfile;
                    // The provider takes the point by ref and may replace it, so the untouched
                    // copy taken above is the one translated for each item.
                    var insertLine0 = lineProvider.GetBottomCrippleInsertLine(ref startPointOnOpeningProfile);
                    if (insertLine0.TopUID != null) VerticalSegment.TopUID = insertLine0.TopUID;
                    if (insertLine0.BottomUID != null) VerticalSegment.BottomUID = insertLine0.BottomUID;
                    // The tag stays on the segment and is passed to both overlay managers when
                    // this segment's members are registered.
                    if (insertLine0.DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes)
                        VerticalSegment.TMP_TAG = "DoNotDeleteElementCreatedInThisPositionByOpeningProtectionBoxes";
                    var originalInsertLine = insertLine0;
                    var count = 0;
                    // Called with the block's total beam count before FramingBeams[count] is
                    // indexed, so the list is expected to hold one slot per block item.
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(VerticalSegment.ProfileCurve, _block.Definition.GetTotalBeamCount(), _doc);
                    // The block is analysed at the origin with zero spacing, so each item carries
                    // offsets relative to the base insert line.
                    var allItemsToPlace = GetItemsToPlace(_doc);
                    foreach (var item in allItemsToPlace)
                    {
                        var frameBeam = VerticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[count];
                        frameBeam.RemoveSetting("SideCutOutCripple");
                        var beam = frameBeam.GetBeam(_doc) as FamilyInstance;
                        // Проверяем, нужно ли удалять стойку согласно настройкам
                        if (DeleteStudService.DeleteStudIfHasDeleteSetting(frameBeam, _doc, VerticalSegment.ProfileCurve, true))
                        {
                            count++;
                            continue; // Стойка будет удалена, переходим к следующей
                        }

                        // Если стойка заблокирована - пропускаем
                        if (beam.IsBeamLocked())
                        {
                            count++;
                            continue;
                        }
                        // Placement runs in two stages: the X offset is applied here, and the
                        // X-to-Y offset is applied only after the join segments are known.
                        var translation = Transform.CreateTranslation(item.TranslationFromZeroXAxis);
                        var translatedLine = (CrippleInsertLineData)originalInsertLine.Transform(translation);
                        // The line is recomputed from the translated start point through
                        // _topCrippleLineProvider, which also yields the top and bottom profile
                        // segments the stud joins to.
                        translatedLine = (CrippleInsertLineData)GetInsertLine(VerticalSegment, translatedLine, translation.OfPoint(originalStartPointOnOpeningProfile), out var joinsToTopSegment, out var joinsToBottomSegment);
                        if (translatedLine == null)
                        {

                            // When no line exists at this position, the slot's elements are
                            // removed and the index still advances.
                            frameBeam?.RemoveAll(_doc);
                            count++;
                            continue;
                        }

                        translatedLine.InsertLine = MoveStudService.MoveStudLineIfHasSettings(translatedLine.InsertLine, frameBeam, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                        // Join references are taken from the line at its X position, before the Y
                        // offset is applied.
                        frameBeam.JoinstoOnEnd = translatedLine.JoinsOnEnd;
                        frameBeam.JoinstoOnStart = translatedLine.JoinsOnStart;
                        translatedLine = (CrippleInsertLineData)translatedLine.Transform(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis));
                        translatedLine = ReCalculateYTranslatedLine(translatedLine, item.TranslationFromXAxisToYAxis, joinsToTopSegment, joinsToBottomSegment);
                        // A member is kept only if the overlay manager accepts the line and symbol
                        // and the clear length beats the minimum; otherwise the slot's elements
                        // are removed.
                        if (IsAllowedToPlace(translatedLine, item.Symbol.Symbol) && IsCutLengthValid(VerticalSegment, translatedLine))
                        {
                            // An existing instance is moved and given the item's symbol. Otherwise
                            // a new one is created and the slot is replaced by a FramingBeam built
                            // from the new instance and the old entry.
                            if (beam != null)
                            {
                                UtilsWallPlus.AssignLocationCurve(beam, translatedLine.InsertLine, item.Symbol.Symbol, VerticalSegment.ProfileCurve.FramingBeamsMngr, _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                            }


                            else
                            {
                                beam = CreateBeam(item, translatedLine);
                                VerticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[count] = new FramingBeam(beam, frameBeam);

                            }

                            if (beam != null)
                            {
                                UpdateParameters(beam, item, VerticalSegment, joinsToTopSegment, joinsToBottomSegment, frameBeam);
                            }

                        }
                        else
                        {

                            frameBeam?.RemoveAll(_doc);
                            beam = null;
                        }
                        // This is reached only after a placement attempt; the delete-setting and
                        // lock checks above advance count before they continue.
                        count++;

                        if (beam != null)
                            _overlayManagerSingleton.Add(beam, StudType.BottomCripleStud, _openingUid, VerticalSegment.TMP_TAG);
                        if (beam != null)
                            OpeningUpdater.OverlayManagerSingelton.Add(beam, StudType.BottomCripleStud, _openingUid, VerticalSegment.TMP_TAG);
                    }
                    // Runs once per segment, after all of that segment's items are handled.
                    CustomJoinUpdaterUtils.SetBuildInPlaceParameter(VerticalSegment, _doc, _block);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Applies the shared stud parameter update first, then the top slope and flange taken from
        /// the opening sill; a null beam is ignored.
        /// </summary>
        public void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment joinsToTopSegment, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            if (beam != null)
            {
                StudCreatorUpdaterBase.UpdateParameters(_frameManager, beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
                OpeningUpdater.SetTopSlopeAndFlangeForBottomOpening(_openingSill, beam, fb, _frame);
            }
        }

        public BottomCrippleInsertLineProvider GetLineProvider(string openingUid, double openingBottomOffset)
        {
            return new BottomCrippleInsertLineProvider(_frame, _doc, _openingSill, _overlayManagerSingleton, _intersectManager, openingUid, _fOpening, openingBottomOffset);
        }

        /// <summary>
        /// Asks _topCrippleLineProvider for a fresh line at a copy of the start point, so the
        /// caller's point is not replaced. The top and bottom join segments are resolved from the
        /// returned UIDs.
        /// </summary>
        public IInsertLineData GetInsertLine(VerticalFrameSegment segment, IInsertLineData line, XYZ originalStartPointOnOpeningProfile, out LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment joinsToTopSegment, out LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment joinsToBottomSegment)
        {
            var sp = originalStartPointOnOpeningProfile;
            var cripple = _topCrippleLineProvider.GetBottomCrippleInsertLine(ref sp);
            if (cripple == null)
            {
                joinsToTopSegment = null;
                joinsToBottomSegment = null;
                return null;
            }
            joinsToTopSegment = _frameManager.Frame.FindTopProfileSegment(cripple.TopUID);
            joinsToBottomSegment = _frameManager.Frame.FindBottomProfileSegment(cripple.BottomUID);
            return cripple;
        }

        /// <summary>
        /// Analyses the block as a T join at the origin with zero joined spacing. It uses the
        /// current layer width and the host's left-to-right and normal directions.
        /// </summary>
        public List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            var IntersectPoint = XYZ.Zero;
            var joinedSpacing = 0.0;
            var analyzer = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), doc);

            return analyzer.AnalyzeT(IntersectPoint, _frameHost.Fv.LeftToRight, _frameHost.Fv.Normal,
                _frameHost.Fv.Normal, joinedSpacing);
        }

        public FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
            => BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol, _frameHostLevel, insertLine.InsertLine, _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false, _openingUid);



        /// <summary>
        /// Asks the shared overlay manager whether a bottom cripple with this line and symbol may
        /// be added for this opening.
        /// </summary>
        public bool IsAllowedToPlace(CrippleInsertLineData insertLine, FamilySymbol fs)
            => OpeningUpdater.OverlayManagerSingelton.CanAddElement(insertLine.InsertLine, fs, null, StudType.BottomCripleStud,
                _openingUid, _frame.Get180());

        /// <summary>
        /// The clear length is the line length minus half of each flange. Example: a 2.0 line with
        /// a 0.2 top flange and a 0.1 bottom flange gives 2.0 - 0.1 - 0.05 = 1.85, which must be
        /// strictly greater than the minimum for bottom cripples.
        /// </summary>
        public bool IsCutLengthValid(VerticalFrameSegment verticalSegment, CrippleInsertLineData insertLine)
            => insertLine.InsertLine.GetLength() - insertLine.TopFlange / 2 - insertLine.BottomFlange / 2 >
               _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.BottomCripleStud);

        public void CreateUpdateBottomCrippleStuds(bool headerFrameExists)
        {
            try
            {
                // Runs only when the opening has a bottom cripple manager; both branches use the
                // top cripple length calculation for the length.
                if (_fOpening?.BottomCrippleStudsManager != null)
                {
                    var length = LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top.TopCrippleUpdater.GetTopCrippleLength(_doc, _frame, _fOpening);
                    CripplePlacementData cripplePlacementData = null;

                    if (
                        _fOpening.BottomCrippleStudsManager.AlignBottomCripplesWithTopCripples
                        )
                    {
                        // With alignment on, placement comes from the top cripple manager. When
                        // top cripples are allowed and no vertical segments were supplied, the top
                        // cripple segments also become the segments to sync.
                        cripplePlacementData = _fOpening.TopCrippleStudsManager
                            .GetCripplePlacementData
                                (length, _frame, _doc, _fOpening, true);

                        if (!_useVerticalSegments && BottomCrippleUpdater.IsTopCripplesAllowed(_fOpening, headerFrameExists))
                        {
                            _verticalSegments = TopCripplesFroBottomCrippleAlign;
                            _useVerticalSegments = true;
                        }
                    }
                    else
                    {
                        cripplePlacementData = _fOpening.BottomCrippleStudsManager
                            .GetCripplePlacementData
                                (length, _frame, _doc, _fOpening, true);
                    }

                    // The sill line is lengthened for the cripple zone before the segment
                    // calculator uses it.
                    var newSillLine = CustomSillFramer.GetSillLine(_fOpening, _frame, _doc);
                    var lengthen = new LengthenCrippleZoneSpecialCase(_frameManager);
                    var newSill = lengthen.LengthenSillCrippleZone(newSillLine, _fOpening);
                    CreateUpdateBottomCrippleBySide(cripplePlacementData, newSill);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
