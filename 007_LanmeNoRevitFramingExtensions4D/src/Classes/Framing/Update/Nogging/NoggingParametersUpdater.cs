/*
 * Configures a nogging family instance that has just been placed in a framing host, and removes
 * elements that conflict with it. The updater is built once for a framing manager. Its constructor
 * gathers the vertical segments only when studs are being split. UpdateSetParametersValues is the
 * entry point: it applies the placement direction, the siding offsets and the values stored on the
 * segment, and removes the original unsplit stud. It then either runs the full sequence (common
 * parameters, nogging parameters, joined-element copies, flanges and end data, slopes, row number,
 * clash deletion, FM flags) or removes the segment's beams when the nogging clashes with frame-end
 * boxes. The generic classes at the end hold a left item and a right item bounded by two opposite
 * planes, and merge neighbours that are close by or overlapping.
 */
#nullable enable
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingRules;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.ElementUtils;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Sets up nogging's parameters
    /// </summary>
    public class NoggingParametersUpdater
    {
        private readonly Document _doc;        //document
        private readonly TotalFrame _frame;      //total framing of the wall 
        private readonly NoggingInfo _noggingInfo;  //user preferences for placing noggings
        private readonly bool _isCutOpenings;        //is opening nailing surface exists
        private readonly FamilySymbol _verticalSymbol;    //local studs symbol
        private readonly WallFramingManager _frameManager;   //framingmanager
        /// <summary>
        /// fix some cases with splited studs that script is duplicating initial stud
        /// </summary>
        private readonly List<VerticalFrameSegment>? _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide;

        /// <summary>
        /// deal with elements intersected already by other unplaced studs because of secondary stud option
        /// </summary>
        private readonly List<OrientedBoundingBoxFromElements> _protectionBoxesCantSecondartyVerticalStud;

        /// <summary>
        /// Returns the same list reference the constructor received;
        /// DeleteOtherElementsIntersectedWithThisBeam searches this list for boxes that the current
        /// beam intersects.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> ProtectionBoxesCantSecondartyVerticalStud
        {
            get { return _protectionBoxesCantSecondartyVerticalStud; }
        }

        /// <summary>
        /// list of parameters to copy from vertical nogging
        /// </summary>
        private List<Tuple<string, string>>? _parametersToCopyFromVertical;
        /// <summary>
        /// Cached from the nogging info in the constructor; it chooses between the siding,
        /// vertical-nogging and FM-flag branches in the methods below.
        /// </summary>
        private readonly StudType _studType;

        /// <summary>
        /// Stores the framing context. The vertical segment list is filled only when
        /// NoggingsUpdater.IsSplitingStuds reports splitting; otherwise the field stays null and
        /// DeleteOriginalStudIfSplitInstanceIsUpdated does nothing.
        /// </summary>
        public NoggingParametersUpdater(
            WallFramingManager frameManager,
            NoggingInfo noggingInfo,
            FamilySymbol verticalSymbol,
            bool isCutOpenings,
            List<OrientedBoundingBoxFromElements> protectionBoxesCantSecondartyVerticalStud)
        {
            _frameManager = frameManager;
            _doc = _frameManager.FrameHost.Document;
            _frame = _frameManager.Frame;
            _noggingInfo = noggingInfo;
            _verticalSymbol = verticalSymbol;
            _isCutOpenings = isCutOpenings;
            _protectionBoxesCantSecondartyVerticalStud = protectionBoxesCantSecondartyVerticalStud;
            if (NoggingsUpdater.IsSplitingStuds(_frame, noggingInfo))
            {
                _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide =
                    SearchInFrameUtils.GetSegments(_frame, _doc, true, true, true);
            }
            _studType = _noggingInfo.StudsType;
        }

        /// <summary>
        /// Main function to update all needed parameters of local element
        /// </summary>
        /// <param name="item">item of j box</param>
        /// <param name="currentArray">type of noggings</param>
        /// <param name="beam">element to updated</param>
        /// <param name="framingBeam">framing beam that element corresponds to</param>
        /// <param name="frameHostSideBoxes">common intersecting side elements boxes</param>
        /// <param name="segment">segment to compare between start and finish points</param>
        /// <param name="copySlope">should copy the slope from the existing element</param>
        /// <param name="setLeftRightParameters">should set parameters for sigding noggings | is found sibling segment for the recieved segment in the array</param>
        /// <param name="isLeft">is left segment or right | is found sibling segment for the recieved segment in the array, is left segment </param>
        /// <param name="isRight">is found sibling segment for the recieved segment in the array, is right segment</param>
        /// <param name="insertCurve">curve where to place an element</param>
        /// <param name="currentArrayMaxPlacedRowNumber">row number max for current array of noggings</param>
        /// <param name="splitFramingBeam">if beam is splited by another beams - there should be a beam with split info that need to be passed</param>
        public void UpdateSetParametersValues(CustomJoinItemAnalyzed item,
                                              ArrayNoggings currentArray,
                                              FamilyInstance? beam,
                                              FramingBeam framingBeam,
                                              List<OrientedBoundingBoxFromElements> frameHostSideBoxes,
                                              HorizontalFrameSegment? segment,
                                              bool copySlope,
                                              bool setLeftRightParameters,
                                              bool isLeft,
                                              bool isRight,
                                              Curve insertCurve,
                                              int currentArrayMaxPlacedRowNumber,
                                              FramingBeam? splitFramingBeam = null)
        {
            // A null instance makes the whole update a no-op, so callers can pass the result of a
            // creation that failed.
            if (beam == null) return;

            // The direction is applied only when the segment carries a non-null
            // "NoggingIsFromStartToEnd" value; the second flag is always its negation.
            // UpdateNoggingParameters later calls SetPlacementDirection again, using the array's
            // direction.
            if (segment.GetSetting("NoggingIsFromStartToEnd", out bool? noggingIsFromStartToEnd)
                && noggingIsFromStartToEnd != null)
            {
                SetElementPlacementDirection.SetPlacementDirection(Enumerable.Repeat(beam, 1),
                    noggingIsFromStartToEnd.Value,
                    !noggingIsFromStartToEnd.Value);
            }

            // Passed only to SetStartData further down; SetEndData takes no such argument.
            bool createExtendedRafters = true;  //false for siding case

            if (ConfigurationTypeUtils.IsSidingNoggings(_noggingInfo.GetConfigurationType(_frame), _studType))
            {
                createExtendedRafters = false;

                // In siding configurations only the first row keeps a negative array offset, and
                // every other case is reset to zero. For example, an offset of -20 on row 1 writes
                // -20 to both the parameter and the start offset; an offset of 15 on row 1, or any
                // offset on row 2, writes 0.
                if (segment.RowNumber == 1)
                {
                    if (currentArray.Offset < 0)
                    {
                        FramingParameterUtils.SetParameterValue(beam, "Start_End Offset", currentArray.Offset);
                        BeamCreator.SetStartOffset(beam, currentArray.Offset);
                    }
                    else
                    {
                        FramingParameterUtils.SetParameterValue(beam, "Start_End Offset", 0);
                        BeamCreator.SetStartOffset(beam, 0);
                    }
                }
                else
                {
                    FramingParameterUtils.SetParameterValue(beam, "Start_End Offset", 0);
                    BeamCreator.SetStartOffset(beam, 0);
                }
            }

            // Each of these three values is copied to the instance only when the segment has the
            // setting, so existing values on the instance are otherwise left alone.
            if (segment.GetSetting(GLOBAL_PARAMETERS.XDistance, out double xDistance))
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.XDistance, xDistance);
            }

            if (segment.GetSetting(GLOBAL_PARAMETERS.JoinsOnStartType, out int joinsOnStart))
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.JoinsOnStartType, joinsOnStart);
            }

            if (segment.GetSetting(GLOBAL_PARAMETERS.JoinsOnEndType, out int joinsOnEnd))
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.JoinsOnEndType, joinsOnEnd);
            }

            // Runs before the clash check, so the original unsplit stud is deleted even when this
            // nogging ends up removed in the else branch.
            DeleteOriginalStudIfSplitInstanceIsUpdated(beam);

            bool isIntersectingFrameEnds = IsIntersectingFrameEnds(beam, frameHostSideBoxes);

            // Instances that come from a split stud skip the frame-end clash test, so they always
            // receive the full parameter update.
            if (segment.HasSerializedSetting("SplitedStudOriginalUnsplitedSegmentUID"))
            {
                isIntersectingFrameEnds = false;
            }

            // The instance is configured only when it does not clash with the frame-end side
            // boxes; otherwise the else branch removes all beams of the segment's profile curve.
            if (!isIntersectingFrameEnds)
            {
                // set location, length and other common parameters
                BeamCreator.SetCenterAndOtherCommonParameters(
                    beam,
                    _frame.GetCreateBeamData(),
                    false,
                    _isCutOpenings ? false : null);

                // Copies from the element joined at the start, or from the element at the end when
                // nothing is joined at the start.
                CopyParametersFromJoinedElementsAndAnyStud(beam, segment);

                // set noggings special parameters
                UpdateNoggingParameters(item,
                                        currentArray,
                                        setLeftRightParameters,
                                        isLeft,
                                        isRight,
                                        segment,
                                        beam,
                                        insertCurve,
                                        framingBeam,
                                        splitFramingBeam);

                // The last two flags are true unless the split beam carries split info for that
                // end. With no split beam, both ends are treated as unsplit (true, true); a split
                // beam with only start info gives (false, true).
                NoggingUpdaterUtils.CopyParametersFromJoinedElements(
                    _frame,
                    beam,
                    segment,
                    _frameManager.DatumPlane,
                    _studType,
                    copySlope,
                    splitFramingBeam?.HasStartSplitInfo() != true,
                    splitFramingBeam?.HasEndSplitInfo() != true);

                // set join ends and flanges
                if (!DoubleUtilities.IsDoublesEqual(segment.StartFlange, 0) && segment.JoinsToOnStart == null)
                {
                    BeamCreator.SetStartFlange(beam, segment.StartFlange, false);
                }

                BeamCreator.SetStartData(beam,
                               segment.JoinsToOnStart,
                               true,
                               true,
                               false,
                               false,
                               false,
                               createExtendedRafters);

                if (!DoubleUtilities.IsDoublesEqual(segment.endFlange, 0) && segment.JoinsToOnEnd == null)
                {
                    BeamCreator.SetEndFlange(beam, segment.endFlange, false);
                }

                BeamCreator.SetEndData(beam,
                               segment.JoinsToOnEnd,
                               true,
                               true,
                               false,
                               false,
                               false);

                // The two flags record ends that already got the frame host slope, so that the
                // cutting-slope calls below do not overwrite them.
                XYZ vectorOfInsertCurve = VectorUtils.GetVectorOfCurve(insertCurve);
                bool isStartSloped = false;
                bool isEndSloped = false;
                if (GLOBAL_STATE.IsRoof())
                {
                    // On roofs, looks for the free vertical nogging whose beam manager holds this
                    // instance. Its serialized split flags decide which ends take the host slope
                    // angle directly.
                    var findSegment = _frame.VerticalFreeNoggingManager?.Noggings2?.Find(x =>
                        x.ProfileCurve?.FramingBeamsMngr != null &&
                        x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beam.UniqueId));

                    if (findSegment != null && GLOBAL_STATE.IsRoof())
                    {
                        if (findSegment.HasSerializedSetting(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyStart))
                        {
                            BeamCreator.SetSlopeAngleStart(beam, _frame.CommonWallFrameInfo.FrameHostSlope);
                            isStartSloped = true;
                        }

                        if (findSegment.HasSerializedSetting(GLOBAL_PARAMETERS.IsSplittingElementOnSlopedFrameSplitVerticallyEnd))
                        {
                            BeamCreator.SetSlopeAngleEnd(beam, _frame.CommonWallFrameInfo.FrameHostSlope);
                            isEndSloped = true;
                        }
                    }
                }

                // Curve direction crossed with the frame normal gives a unit vector that lies in
                // the frame plane and is perpendicular to the nogging; it is the reference for the
                // end cut angles.
                var perpendicularOfSegmentOnFrameVectorGlobal = vectorOfInsertCurve.CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal).Normalize();

                // With RotateBySlope the full in-plane perpendicular is used; otherwise the branch
                // below flattens it to the horizontal by zeroing Z and normalizing again. The
                // start end uses the left lengthen plane and the end uses the right, and each
                // angle is passed negated.
                if (_noggingInfo.RotateBySlope)
                {
                    if (!isStartSloped)
                    {
                        BeamCreator.SetStartSlopeCuttingElementInBPlane(
                            beam,
                            -BeamCreator.GetSlopeToFaceOnHPlane(
                                vectorOfInsertCurve,
                                segment.LeftLengthen?.Plane?.Normal,
                                perpendicularOfSegmentOnFrameVectorGlobal));
                    }

                    if (!isEndSloped)
                    {
                        BeamCreator.SetEndSlopeCuttingElementInBPlane(
                            beam,
                            -BeamCreator.GetSlopeToFaceOnHPlane(
                                vectorOfInsertCurve,
                                segment.RightLengthen?.Plane?.Normal,
                                perpendicularOfSegmentOnFrameVectorGlobal));
                    }
                }
                else
                {
                    if (!isStartSloped)
                    {
                        BeamCreator.SetStartSlopeCuttingElementInBPlane(
                            beam,
                            -BeamCreator.GetSlopeToFaceOnHPlane(
                                vectorOfInsertCurve,
                                segment.LeftLengthen?.Plane?.Normal,
                                perpendicularOfSegmentOnFrameVectorGlobal.GetXYZWithZ(0).Normalize()));
                    }

                    if (!isEndSloped)
                    {
                        BeamCreator.SetEndSlopeCuttingElementInBPlane(
                            beam,
                            -BeamCreator.GetSlopeToFaceOnHPlane(
                                vectorOfInsertCurve,
                                segment.RightLengthen?.Plane?.Normal,
                                perpendicularOfSegmentOnFrameVectorGlobal.GetXYZWithZ(0).Normalize()));
                    }
                }

                // Rotate180 is read here after UpdateNoggingParameters, which may have forced it
                // to true for single vertical siding noggings.
                NoggingUpdaterUtils.SetAdditionalParameters(_frame, segment, beam, item.Item.JoinItemDefinition.Rotate180);
                NoggingUpdaterUtils.SetBuildInPlace(item, beam, segment, currentArray, currentArrayMaxPlacedRowNumber);

                // Row numbers are written only for arrays with zero spacing. For example, row 3 of
                // a zero-spacing array stores 3, while any spaced array stores 0.
                if (currentArray.Spacing.IsZero())
                {
                    BeamCreator.SetRowNumber(beam, segment.RowNumber);
                }
                else
                {
                    BeamCreator.SetRowNumber(beam, 0);
                }

                // Runs after all geometry parameters are set, so the intersection test sees the
                // final position and extent of the instance.
                DeleteOtherElementsIntersectedWithThisBeam(beam);

                SetFmStartEnd(beam, segment);
            }
            else
            {
                segment.ProfileCurve.RemoveAllBeams(_doc);
            }
        }

        /// <summary>
        /// Sets FM_START from the left lengthen settings and FM_END from the right lengthen
        /// settings, only for single vertical or free vertical noggings. Each flag is written only
        /// when its setting is found; any exception is swallowed, which leaves the parameters as
        /// they were.
        /// </summary>
        private void SetFmStartEnd(FamilyInstance beam, HorizontalFrameSegment? segment)
        {
            try
            {
                if (_studType.IsVerticalNoggingSingle() || _studType == StudType.VerticalFreeNoggingStud)
                {
                    bool fmStart = false;
                    if (segment?.LeftLengthen?.Settings?.GetSerializedSetting(GLOBAL_PARAMETERS.FM_START, out fmStart) == true)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.FM_START, fmStart);
                    }

                    bool fmEnd = false;
                    if (segment?.RightLengthen?.Settings?.GetSerializedSetting(GLOBAL_PARAMETERS.FM_END, out fmEnd) == true)
                    {
                        FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.FM_END, fmEnd);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Set start and end join types noggings case 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="currentArray"></param>
        /// <param name="setLeftRightParameters"></param>
        /// <param name="isLeft"></param>
        /// <param name="isRight"></param>
        /// <param name="segment"></param>
        /// <param name="beam"></param>
        /// <param name="insertLine"></param>
        /// <param name="framingBeam"></param>
        /// <param name="splitFramingBeam"></param>
        private void UpdateNoggingParameters(CustomJoinItemAnalyzed item,
                                             ArrayNoggings currentArray,
                                             bool setLeftRightParameters,
                                             bool isLeft,
                                             bool isRight,
                                             HorizontalFrameSegment? segment,
                                             FamilyInstance beam,
                                             Curve insertLine,
                                             FramingBeam? framingBeam,
                                             FramingBeam? splitFramingBeam)
        {
            // The cached list is passed in and replaced with the helper's result, so the list
            // returned now is handed back on the next call.
            _parametersToCopyFromVertical = NoggingUpdaterUtils.CopyParameters(
                _verticalSymbol,
                _parametersToCopyFromVertical,
                beam);

            var frameDatumPlane = _frameManager.DatumPlane;

            if (_noggingInfo != null)
            {
                var wallConfigurationType = _noggingInfo.GetConfigurationType(_frame);

                // The order matters: siding flag, row parameter and the 180-degree special case
                // come first, then the base offset and direction, then rotation.
                SetIsHorizontalSiding(beam, wallConfigurationType);

                CustomJoinUpdaterUtils.SetRowParameter(beam, item);

                BeamCreator.SetRotatedParametersSpecialCase180(beam, item);

                FramingParameterUtils.SetParameterValue(
                    beam,
                    "Base Offset",
                    currentArray.Offset);

                SetElementPlacementDirection.SetPlacementDirection(Enumerable.Repeat(beam, 1),
                    currentArray.ArrayDirection.IsFromBottomWithCenter(),
                    currentArray.ArrayDirection.IsFromTop());

                // For wood-tool floor or roof siding with a single vertical nogging, Rotate180 is
                // forced to true on the shared join item definition before rotating. The change
                // persists on the item and is seen by SetAdditionalParameters in the caller.
                if (_studType.IsVerticalNogging())
                {
                    if (GLOBAL_STATE.IsFloorRoof() && GLOBAL_STATE.IsWoodTool() &&
                        wallConfigurationType.IsSidingConfiguration() && _studType.IsVerticalNoggingSingle())
                    {
                        item.Item.JoinItemDefinition.Rotate180 = true;
                    }

                    BeamRotator.RotateVerticalNogging(_frameManager, beam, framingBeam, item, insertLine);

                    // Copies ROOF_SLOPE2 from the element joined at the end of the segment.
                    FramingParameterUtils.SetParameterValue(
                        beam,
                        GLOBAL_PARAMETERS.ROOF_SLOPE2,
                        segment.JoinsToOnEnd.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.ROOF_SLOPE2));
                }
                else
                {
                    BeamRotator.Rotate(beam, item, _frameManager.Frame);
                }

                SetExtendedEnds(beam, item.Item.JoinItemDefinition.ExtendEnds);

                // SIDING_FROM_END is true only for the FromTop and FromHigherElementInPairFromTop
                // array directions.
                if (_studType.IsVerticalNogging())
                {
                    FramingParameterUtils.SetParameterValue(
                        beam,
                        GLOBAL_PARAMETERS.SIDING_FROM_END,
                        (currentArray.ArrayDirection == ArrayFromTopBottom.FromTop ||
                        currentArray.ArrayDirection == ArrayFromTopBottom.FromHigherElementInPairFromTop));
                }

                // Side flags are written only when diagonal placement is enabled. Each flag is
                // true when the element joined at that end is found among the frame's wall end
                // studs, and false when nothing is joined there.
                if (_noggingInfo.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None)
                {
                    bool isLeftSideHasSoleWallEndStud = segment.JoinsToOnStart != null
                        && _frame.SearchWallEndStudByBeamUid(segment.JoinsToOnStart.UniqueId) != null;

                    bool isRightSideHasSoleWallEndStud = segment.JoinsToOnEnd != null
                        && _frame.SearchWallEndStudByBeamUid(segment.JoinsToOnEnd.UniqueId) != null;

                    FramingParameterUtils.SetParameterValue(
                        beam,
                        GLOBAL_PARAMETERS.LEFT_SIDE,
                        isLeftSideHasSoleWallEndStud);
                    FramingParameterUtils.SetParameterValue(
                        beam,
                        GLOBAL_PARAMETERS.RIGHT_SIDE,
                        isRightSideHasSoleWallEndStud);
                }
            }

            BeamCreator.SetAngleParametersNoggngs(beam, segment, splitFramingBeam);
            VJoinUpdaterUtils.SetVJoinAngleForNoggingsJoiningSide(_frame, segment, beam);

            if (_isCutOpenings)
            {
                BeamCreator.SetAnalyticalModelParameter(beam, false);
            }

            // Concrete floors skip the siding row number; every other host type stores the
            // segment's row.
            if (!GLOBAL_STATE.IsFloorConcrete())
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SIDING_NUMBER, segment.RowNumber);
            }

            // Without left/right parameters the insert flags are cleared, so values left from an
            // earlier update are not kept.
            if (setLeftRightParameters)
            {
                NoggingUpdaterUtils.SetLeftRightParameters(setLeftRightParameters, isLeft, isRight, beam,
                    currentArray.AddToSide);
            }
            else
            {
                BeamCreator.NullifyInsertLeftRightParameters(beam);
            }

            NoggingUpdaterUtils.SetExternalInternal(beam, item);
            BeamCreator.SetSlope(beam, frameDatumPlane);
        }

        /// <summary>
        /// Writes the "Horizontal Siding" flag computed from the configuration type and the stud
        /// type.
        /// </summary>
        private void SetIsHorizontalSiding(FamilyInstance beam, ConfigurationType ct)
        {
            string nameOfParameter = "Horizontal Siding";
            FramingParameterUtils.SetParameterValue(
                 beam,
                 nameOfParameter,
                 NoggingUpdaterUtils.IsHorizontalSiding(ct, _studType));
        }

        /// <summary>
        /// Only one joined element is used as the copy source: the start element takes priority
        /// over the end element.
        /// </summary>
        protected void CopyParametersFromJoinedElementsAndAnyStud(FamilyInstance beam,
            HorizontalFrameSegment segment)
        {
            NoggingUpdaterUtils.CopyParameterFromJoinedElement(beam,
                                                               segment.JoinsToOnStart ?? segment.JoinsToOnEnd);
        }

        /// <summary>
        /// fix some cases with splited studs that script is duplicating initial stud
        /// </summary>
        /// <param name="beam"></param>
        protected void DeleteOriginalStudIfSplitInstanceIsUpdated(FamilyInstance beam)
        {
            // Returns early when the lookup reports an original segment uid other than empty,
            // whitespace or "0". Only otherwise does it delete every beam of the original unsplit
            // segment. Any exception is swallowed and leaves the document unchanged by this step.
            try
            {
                if (_segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide != null)
                {
                    var originalUnsplittedSegment = VerticalFreeNoggingsFromHorSplitter
                        .GetVerticalOriginalSegmentFromSplitedStudInstaceUid(
                            _frame,
                            _doc,
                            beam.UniqueId,
                            out string? originalSegmentUid,
                            _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide);

                    if (originalUnsplittedSegment != null)
                    {
                        if (!originalSegmentUid.IsNullOrEmptyOrWhiteSpace() && originalSegmentUid != "0")
                        {
                            return;
                        }

                        DocumentUtils.DeleteElements(originalUnsplittedSegment.GetAllBeams(_doc), _doc);
                    }
                }
            }
            catch
            { }
        }

        private void DeleteOtherElementsIntersectedWithThisBeam(FamilyInstance beam)
        {
            // Acts only in the DELETE_OTHER_NOT_DELETE_THIS mode. Every protection box that the
            // beam intersects has all its member elements deleted by uid; the boxes themselves
            // remain in the list.
            if (_noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType == ElementIntersectsBoundingBoxResolveType.Delete)
            {
                // if the element that is intersected useally is the old one that was alredy intesected in plase wher should be a new element
                // so it is better to delete it
                var protectionBox = _protectionBoxesCantSecondartyVerticalStud
                    .FindAll(protectionBox => protectionBox.IsIntersecting(beam, false));
                if (protectionBox.Any())
                {
                    foreach (var box in protectionBox)
                    {
                        foreach (OrientedXYZBox member in box.members)
                        {
                            DocumentUtils.DeleteElement(_doc, member.ElemenUid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True makes the caller remove the segment's beams instead of configuring them. It is
        /// always false when frame-end elements are to be deleted; otherwise it is true only in
        /// DELETE_OTHER_NOT_DELETE_THIS mode and when at least one side box intersects the beam.
        /// </summary>
        private bool IsIntersectingFrameEnds(FamilyInstance beam, List<OrientedBoundingBoxFromElements> frameHostSideBoxes)
        {
            if (NoggingUpdaterBase.ShouldDeleteFrameEndElements(_noggingInfo))
            {
                return false;
            }
            else
            {
                return _noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType == ElementIntersectsBoundingBoxResolveType.Delete
                && frameHostSideBoxes.Any(sideBox => sideBox.IsIntersecting(beam, false));
            }
        }

        /// <summary>
        /// Null settings leave both ends unchanged; each end is marked extended only when its type
        /// is other than NoExtend, and is cleared otherwise.
        /// </summary>
        public static void SetExtendedEnds(Element element, ExtendEndsData? settings)
        {
            if (settings == null) return;
            BeamEndExtendService.SetStartExtended(element, settings.ExtendStart != ExtendEndType.NoExtend);
            BeamEndExtendService.SetEndExtended(element, settings.ExtendEnd != ExtendEndType.NoExtend);
        }
    }

    /// <summary>
    /// Adds a record of every item absorbed by a successful merge, so that all merged items can be
    /// listed afterwards.
    /// </summary>
    public class LeftRightAndContainingBounds<T> : LeftRightCureAndBounds<T>
    {
        public List<T> Contained = new List<T>();

        public LeftRightAndContainingBounds(T left, T right, XYZ normal, XYZ leftOrigin, XYZ rightOrigin)
           : base(left, right, normal, leftOrigin, rightOrigin)
        {

        }

        /// <summary>
        /// Records the other's left and right items only when the base merge succeeded; failed
        /// merges add nothing.
        /// </summary>
        public override bool Join(LeftRightCureAndBounds<T> other, double joinDistance)
        {
            if (base.Join(other, joinDistance))
            {
                Contained.Add(other.Left);
                Contained.Add(other.Right);
                return true;
            }
            return false;
        }

        /// <summary>
        /// As with Join, the other's items are recorded on every successful overlap merge,
        /// including when this range already contained the other and its bounds did not change.
        /// </summary>
        public override bool JoinOverlappingAndContained(LeftRightCureAndBounds<T> other)
        {
            if (base.JoinOverlappingAndContained(other))
            {
                Contained.Add(other.Left);
                Contained.Add(other.Right);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works on a copy that adds this object's own Left and Right, then removes duplicates by
        /// default equality; Contained itself is not modified.
        /// </summary>
        public List<T> GetUniqueContained()
        {
            var contained = new List<T>(Contained);
            contained.Add(Left);
            contained.Add(Right);
            return contained.Distinct().ToList();
        }
    }

    /// <summary>
    /// Pairs a left item and a right item with bounding planes: Plane1 passes through leftOrigin
    /// with the negated normal and Plane2 through rightOrigin with the normal, so the two plane
    /// normals point in opposite directions.
    /// </summary>
    public class LeftRightCureAndBounds<T> : TwoBoundingPlanes
    {
        public T Left;
        public T Right;
        public string OpeningUid;
        public LeftRightCureAndBounds(T left, T right, XYZ normal, XYZ leftOrigin, XYZ rightOrigin)
        {
            Left = left;
            Right = right;
            Plane1 = Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(normal.Negate(), leftOrigin);
            Plane2 = Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(normal, rightOrigin);
        }

        /// <summary>
        /// When the base class reorders the planes, Left and Right are swapped as well, so each
        /// item stays with its plane.
        /// </summary>
        public override bool ReSortPlanes(XYZ byDirection)
        {
            if (base.ReSortPlanes(byDirection))
            {
                SwapUtills.Swap(ref Left, ref Right);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats other as the next range to the right: the signed distance from this Plane2 to
        /// other's Plane1 must be more than zero and at most joinDistance. For example, a gap of
        /// 0.05 with a joinDistance of 0.1 extends this right edge to the other's right edge; a
        /// zero or negative gap is left to JoinOverlappingAndContained.
        /// </summary>
        public virtual bool Join(LeftRightCureAndBounds<T> other, double joinDistance)
        {
            //other is Left
            var distance = PlaneUtils.GetDistanceBetweenPlanesWithSign(Plane2, other.Plane1);
           
            if (distance.IsMoreThenZero() && distance.IsLessOrEqual(joinDistance))
            {
                Right = other.Right;
                Plane2 = other.Plane2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the other's left origin is inside these bounds, the right edge is extended unless
        /// the other's right origin is also inside (contained: true with no change). When only the
        /// other's right origin is inside, the left edge is extended. When neither origin is
        /// inside, it returns false, including when the other spans these bounds entirely.
        /// </summary>
        public virtual bool JoinOverlappingAndContained(LeftRightCureAndBounds<T> other)
        {
            if (IsPointBetweenBounds(other.Plane1.Origin, true))
            {
                if (!IsPointBetweenBounds(other.Plane2.Origin, true))
                {
                    Right = other.Right;
                    Plane2 = other.Plane2;
                }
                return true;
            }
            else if (IsPointBetweenBounds(other.Plane2.Origin, true))
            {
                if (!IsPointBetweenBounds(other.Plane1.Origin, true))
                {
                    Left = other.Left;
                    Plane1 = other.Plane1;
                }
                return true;
            }
            return false;
        }
    }
}
