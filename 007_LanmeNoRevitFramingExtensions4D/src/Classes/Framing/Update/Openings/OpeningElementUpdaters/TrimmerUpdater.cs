/*
 * Rebuilds the trimmer studs on both sides of one wall opening. CreateUpdateTrimmerStuds first
 * stores the opening's sloped header and sill data in _slopedHeaderSillData, then updates the main
 * trimmer layer left side and right side, then deletes every beam of the child layers. For each
 * side, CreateUpdateTrimmerBySide sets the segment's beam slots, asks CustomJoinAnalyzer for the
 * placed join items, and for each item computes a start and an end point and clips them against
 * header, sill and other framing. It then deletes, moves or creates the beam in slot n and writes
 * its parameters. The sloped data must be set before CreateUpdateTrimmerBySide runs, because that
 * method reads its header and sill flags.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class TrimmerUpdater
    {
        private readonly FramingExtensions4D.Classes.Framing.FramingServices.FramingHost _frameHost;
        private readonly Document _doc;
        private readonly TotalFrame _frame;
        private readonly Level _frameHostLevel;
        private readonly IProfileIntersectionProvider _intersectManager;
        /// <summary>
        /// Replaced for each opening by SetSlopedData; the empty instance made in the constructor
        /// only serves until then.
        /// </summary>
        private SlopedHeaderSillData _slopedHeaderSillData;
        private readonly WallFramingManager _frameManager;

        public TrimmerUpdater(WallFramingManager frameManager, FramingHost frameHost, TotalFrame frame, Level frameHostLevel, IProfileIntersectionProvider intersectManager)
        {
            _frameManager = frameManager;
            _frameHost = frameHost;
            _doc = frameHost.Document;
            _frame = frame;
            _frameHostLevel = frameHostLevel;
            _intersectManager = intersectManager;
            _slopedHeaderSillData = new SlopedHeaderSillData();
        }

        /// <summary>
        /// Returns without changes when the opening or its trimmer manager is null; any exception
        /// raised during the update is caught here and not rethrown.
        /// </summary>
        public void CreateUpdateTrimmerStuds(DataClasses.Opening.FrameOpening fOpening)
        {
            try
            {
                if (fOpening == null)
                    return;
                if (fOpening.TrimmerStudsManager == null)
                    return;
                // Recomputed for every opening, so the header and sill existence and slope flags
                // used by both sides belong to this opening.
                SetSlopedData(SlopedHeaderSillData.GetSlopedData(fOpening, _frameHost.Fv));
                var leftOffset = fOpening.OpeningInfo.OffsetInfo.LeftOffset;
                var rightOffset = fOpening.OpeningInfo.OffsetInfo.RightOffset;
                UpdateSingleTrimmerLayer(fOpening, fOpening.TrimmerStudsManager, leftOffset, rightOffset);
                // Only the top-level manager is updated; every beam of each child layer is
                // deleted, so afterwards the opening's trimmers come from that single layer.
                if (fOpening.TrimmerStudsManager.Children != null)
                    foreach (var child in fOpening.TrimmerStudsManager.Children)
                        child.GetAllBeams(_frameHost.Document).DeleteElements(_frameHost.Document);
            }
            catch
            {
            }
        }
        /// <summary>
        /// CreateUpdateTrimmerBySide is public and reads these flags, so a caller that invokes it
        /// directly must set them first; otherwise the data of the last opening, or the
        /// constructor's default, applies.
        /// </summary>
        public void SetSlopedData(SlopedHeaderSillData slopedData)
        {
          _slopedHeaderSillData = slopedData;
        }

        #region TrimmerStud TrimmerCreation      
        
        /// <summary>
        /// Runs the same per-side routine twice, left then right, each time with its own segment,
        /// push vector and offset, and with header, sill and offset objects built anew for the
        /// right side instead of reusing the left side's ones.
        /// </summary>
        private void UpdateSingleTrimmerLayer(DataClasses.Opening.FrameOpening fOpening, SingleTrimmerStudManager trimmerLayerManager, double leftOffset, double rightOffset)
        {          
            //left
            var segment = trimmerLayerManager.GetLeftSegment();
            // The left push vector is the reverse of the wall's start-to-end direction, so the
            // left trimmers are shifted toward the wall start by leftOffset.
            var pushVector = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate();
            var openingHeader = new DataClasses.Opening.SharedSegmentAndHeader(fOpening, _doc, _frame);
            var openingSill = new DataClasses.Opening.SharedSegmentAndSill(fOpening, _doc, _frame);
            var openingOffsets = fOpening.GetOffsetInfoWithRecalculations();
            
            CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeLeft, trimmerLayerManager, segment,
                openingHeader, openingSill, pushVector, leftOffset, fOpening.OpeningInfo.OpeningUID, openingOffsets);

            //right
            segment = trimmerLayerManager.GetRightSegment();
            // The right push vector reverses the end-to-start direction, so these trimmers are
            // shifted toward the wall end by rightOffset.
            pushVector = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ().Negate();
            openingHeader = new DataClasses.Opening.SharedSegmentAndHeader(fOpening, _doc, _frame);
            openingSill = new DataClasses.Opening.SharedSegmentAndSill(fOpening, _doc, _frame);
            openingOffsets = fOpening.GetOffsetInfoWithRecalculations();
            CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeRight, trimmerLayerManager, segment,
                openingHeader, openingSill, pushVector, rightOffset, fOpening.OpeningInfo.OpeningUID, openingOffsets);
        }
        /// <summary>
        /// Updates every trimmer beam of one segment in the order of the join items returned by the
        /// analyzer; the counter n ties each item to FramingBeams[n] and is the index passed to the
        /// point setters. Returns early when the segment or its profile curve is null, and an
        /// exception ends the side without being rethrown.
        /// </summary>
        public void CreateUpdateTrimmerBySide(CustomTrimmerConnection customConnection, SingleTrimmerStudManager trimmerLayerManager, VerticalFrameSegment segment,
          SharedSegmentAndHeader openingHeader, SharedSegmentAndSill openingSill, XYZ pushVector, double offset, string openingUid, OpeningOffsets openingOffsets)
        {
            try
            {
                if (segment?.ProfileCurve == null)
                {
                    return;
                }

                // The loop below indexes FramingBeams[n] for each analyzed item, so the beam slots
                // are set to the definition's total beam count before it starts.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, customConnection.Definition.GetTotalBeamCount(), _doc);             

                var fv = _frame.CommonWallFrameInfo.FrameV;
                var v = fv.BottomToTop;
                var data = new OpeningTrimmerCalculationData()
                {
                    Header = openingHeader,
                    Sill = openingSill,
                    Offsets = openingOffsets,
                    Fv = _frame.CommonWallFrameInfo.FrameV,
                };

                //инициализация начала для тримера
                TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(
                  customConnection.Definition.Items.FirstOrDefault().JoinItemDefinition.TrimmerData.TrimmerType,
                  segment, data, _frameHost.Document, out var pStart, out var pEnd, -1);
                // n counts analyzed items and selects the beam slot; the initial point call above
                // passes -1 instead of an item index.
                int n = 0;
                // p0, the first start pushed off by the offset, is the anchor for the join
                // analysis; pStart and pEnd are overwritten for each item inside the loop.
                pStart = pStart + pushVector * offset;
                var p0 = pStart;
              
                var customJoinAnalyzer = new CustomJoinAnalyzer(
                    customConnection,
                    _frameManager);

                var socketAnalyzedItems = customJoinAnalyzer.AnalyzeEnd(p0,
                    pushVector,
                    _frame.CommonWallFrameInfo.FrameV.Normal,
                    -1
                    );
                
                foreach (var item in socketAnalyzedItems)
                {
                    TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(
                   item.Item.JoinItemDefinition.TrimmerData.TrimmerType,
                   segment, data, _doc, out pStart, out pEnd, n);

                    // Each item starts from its own initial points, then gets the side offset and
                    // its X-axis translation from the join pattern; e.g. an offset of 0.5 on the
                    // left side moves both points 0.5 toward the wall start before the item shift
                    // is added.
                    var start = pStart.Add(pushVector * offset).Add(item.TranslationFromZeroXAxis);
                    var end = pEnd.Add(pushVector * offset).Add(item.TranslationFromZeroXAxis);



                    // Keeps the start as it was before clipping, because the intersection step
                    // below receives this unclipped start as well as the clipped one.
                    var start0 = start;

                    TrimmerStartEndDataSetter.GetStartEndPointsForTrimmer(item.Item.JoinItemDefinition.TrimmerData.TrimmerType, _doc,
                        segment, _frame, v, _intersectManager, ref start,
                        ref end, out var bottomBeamIsBrokenSeparately,
                        out var topBeamIsBrokenSeparately,
                        out var bottomTrimmerFlange, out var topTrimmerFlange, openingUid, n, data);

                    // Header and sill existence are taken from the shared sloped data, not from
                    // openingHeader or openingSill.
                    bool headerFrameExists = _slopedHeaderSillData.HeaderFrameExists;
                    bool sillFrameExists = _slopedHeaderSillData.SillFrameExists;

                    TrimmerStartEndDataSetter.GetStartEndPointForTrimmerIntersectsToOtherElements(
                      item.Item.JoinItemDefinition.TrimmerData.TrimmerType,
                      segment, openingUid, v, n, headerFrameExists, sillFrameExists, _slopedHeaderSillData.StandartHeaderIsSloped, _slopedHeaderSillData.StandartSillIsSloped,
                      ref start, ref end, start0, openingHeader, _doc, _frame,
                      customConnection
                        .ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints
                    );

                    // The Y-axis translation is added only after both clipping steps, so clipping
                    // works on the points before this row shift and the shift is applied to the
                    // final ends.
                    start = start.Add(item.TranslationFromXAxisToYAxis);
                    end = end.Add(item.TranslationFromXAxisToYAxis);

                    var curveLine = LineUtils.NewLineBound(start, end);
                    var intendedBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[n].GetBeam(_doc);
                    // A locked beam in slot n is left as it is; n still advances, so later items
                    // keep their own slots.
                    if (!BeamCreator.IsBeamLocked(intendedBeam))
                    {
                        // DissallowJoins is passed as the flip flag to both the move and the
                        // create call.
                        bool flipBeam = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                        // The usable length is the line length minus half of each flange; e.g. a
                        // line of 2.5 with flanges 0.1 and 0.2 gives 2.5 - 0.05 - 0.1 = 2.35, and
                        // the beam is deleted when that falls below the minimal trimmer distance
                        // from the tool settings.
                        if (curveLine.GetLength() - bottomTrimmerFlange / 2 - topTrimmerFlange / 2 <
                            _frame.CommonWallFrameInfo.ToolsSettings
                                .GetMinimalDistanceWithDeleteSetting(
                                    StudType.TrimmerStud)) //too short - delete trimmer
                        {
                            DocumentUtils.DeleteElement(intendedBeam);
                            intendedBeam = null;
                        }
                        else if (!BeamCreator.IsBeamLocked(intendedBeam))
                        {
                            // An existing beam is moved and given the item's symbol in place;
                            // otherwise a new beam is created and wrapped in a FramingBeam built
                            // from the old slot, so slot n keeps its data but points at the new
                            // element.
                            if (intendedBeam != null)
                                UtilsWallPlus.AssignLocationCurve(intendedBeam, curveLine, item.Symbol.Symbol,
                                    segment.ProfileCurve.FramingBeamsMngr, flipBeam);
                            else
                            {
                                intendedBeam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc,
                                    item.Symbol.Symbol, _frameHostLevel,
                                    curveLine, flipBeam, false, openingUid);
                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[n] = new FramingBeam(intendedBeam,
                                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[n]);
                            }

                            if (intendedBeam != null)
                            {
                                // Common parameters, rotation, row and the 180-degree case are set
                                // before flanges and slope, and the rotation result reverseAxes is
                                // reused for the slope and the slot setting below.
                                BeamCreator.SetCenterAndOtherCommonParameters(intendedBeam, _frame.GetCreateBeamData(), false);
                                var beamInf = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[n];
                                bool reverseAxes = BeamRotator.RotateOpeningVertical(_frameManager,
                                    intendedBeam as FamilyInstance, beamInf, item.Item.JoinItemDefinition, segment.Side);

                                CustomJoinUpdaterUtils.SetRowParameter(intendedBeam, item);
                                BeamCreator.SetRotatedParametersSpecialCase180(intendedBeam, item);

                                // For a sill-to-header trimmer the start join is set to the
                                // top-most sill beam or, depending on the global setting, to the
                                // bottom-most one; when no such beam exists the earlier start join
                                // stays.
                                if (item.Item.JoinItemDefinition.TrimmerData.TrimmerType ==
                                    TrimmerType.SplittedSillToHeader)
                                {
                                    if (TrimmerTypeUtils.TrimmerConnectsToClosestElementsWhenSplitedSillHeader)
                                    {
                                        var mostHeaderSillBeam = openingSill.Sill.GetMostTopSillBeam(_doc);
                                        if (mostHeaderSillBeam != null)
                                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[n].JoinstoOnStart =
                                                new PointAndElement(XYZ.Zero, mostHeaderSillBeam);
                                    }
                                    else
                                    {
                                        var mostBottomSillBeam = openingSill.Sill.GetMostBottomSillBeam(_doc, true);
                                        if (mostBottomSillBeam != null)
                                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[n].JoinstoOnStart =
                                                new PointAndElement(XYZ.Zero, mostBottomSillBeam);
                                    }
                                }       

                                BeamCreator.SetBottomFlange(intendedBeam, bottomTrimmerFlange);
                                BeamCreator.SetTopFlange(intendedBeam, topTrimmerFlange);

                                // The slope is taken from the bottom when the top beam is broken
                                // separately, or when nothing is joined at the start and the
                                // trimmer type connects to the bottom frame by default;
                                // setSlopeFromTop mirrors this with the bottom beam and the end
                                // join. beamInf is the same object whose start join may have just
                                // been set above, so that join counts here.
                                bool setSlopeFromBottom = (topBeamIsBrokenSeparately ||
                                                           (beamInf.JoinstoOnStart == null &&
                                                            TrimmerTypeUtils.IsTrimmerByDefaultConnectingToBottomFrame(item.Item
                                                                .JoinItemDefinition.TrimmerData.TrimmerType)));
                                bool setSlopeFromTop = (bottomBeamIsBrokenSeparately || (beamInf.JoinstoOnEnd == null &&
                                                                                         TrimmerTypeUtils
                                                                                             .IsTrimmerByDefaultConnectingToTopFrame(
                                                                                                 item.Item.JoinItemDefinition
                                                                                                     .TrimmerData.TrimmerType)));

                                BeamCreator.SetRoofSlope(intendedBeam, segment, _frame,
                                    item.Item?.JoinItemDefinition?.ExtendEnds,
                                    setSlopeFromBottom, setSlopeFromTop,
                                    reverseAxesIfSlope:reverseAxes
                                );

                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[n].SetSetting("setTopBottomSlopeWithMinusSign",
                                    reverseAxes);

                                OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(openingHeader, intendedBeam,
                                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[n], _frame, false);

                                OpeningUpdater.OverlayManagerSingelton.Add(intendedBeam, StudType.TrimmerStud, openingUid);
                                if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
                                {
                                    VerticalFrameSegment.SetSideParameterToBeam(intendedBeam, segment.Side);
                                }
                            }
                        }
                    }

                    n++;
                }

                // Runs once per side after all items, including items skipped as locked or deleted
                // as too short.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, customConnection);
            }
            catch
            {
            }
        }

        
       
        #endregion
    }
}
