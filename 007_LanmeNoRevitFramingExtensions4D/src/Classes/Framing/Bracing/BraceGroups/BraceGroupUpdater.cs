/*
 * Keeps the bracing groups stored on one frame in step with the model. UpdateBraceGroups walks the
 * groups and drops those that are invalid or flagged for deletion, removing their beams. For each
 * remaining group, the group's boundary studs are refreshed, and the studs may be flipped or
 * unflipped. The two stud lines may be lengthened to the elements joined at their ends, and
 * BraceGroupWarren turns the settings into brace lines. The stored items are then resized and
 * overwritten to match those lines. CreateUpdate creates or moves one beam per item and sets its
 * rotation and parameters, and CutBraceGroup copes the beams against the studs they cross.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.BraceGroupAlgorithms;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.SortAndCope.ExternalCommands;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// Holds the per-frame context (document, host, level, vectors, join setting) that every
    /// instance method reads, so one instance serves all groups of a single frame.
    /// </summary>
    public class BraceGroupUpdater
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly FramingHost _frameHost;
        /// <summary>
        /// Written onto every created or updated beam together with the host's UniqueId; it stays
        /// empty unless a caller sets it before updating.
        /// </summary>
        public string OpeningUid = "";
        private readonly bool _disallowJoins;
        private readonly ConfigurationType _ct;
        /// <summary>
        /// When true, brace lines may be lengthened to the bottom of elements joined at the stud
        /// ends, and BraceGroupWarren receives the negated value.
        /// </summary>
        private bool _placeBracesFromBottomOfConnectedElementAtEnd = true;
        private readonly FrameVectors _frameVectors;
        private readonly Level _level;
        private readonly FamilySymbol _verticalStudSymbol;

        /// <summary>
        /// Captures frame data once, so later changes to the frame's settings or level are not seen
        /// by this instance. The bracing manager is initialised here, which lets UpdateBraceGroups
        /// assume it exists.
        /// </summary>
        public BraceGroupUpdater(TotalFrame frame, FramingHost frameHost, FamilySymbol verticalStudSymbol,bool placeBracesFromBottomOfConnectedElementAtEnd=true)
        {
            _frame = frame;
            _frameHost = frameHost;

            _doc = frameHost.Document;
            _disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            _ct = _frame.GetConfigurationType();
            _frameVectors = frame.CommonWallFrameInfo.FrameV;
            _level = _frameHost.DirectFrameHost.GetLevel();
            _verticalStudSymbol = verticalStudSymbol;
            _placeBracesFromBottomOfConnectedElementAtEnd = placeBracesFromBottomOfConnectedElementAtEnd;
            _frame.InitBracingManagerIfEmpty(frame.DefaultFrameInfo);
        }

        public void UpdateBraceGroups()
        {
            try
            {
                if (_frame != null)
                {
                    if (_frame.BracingGroupManager?.Groups != null)
                    {
                        // Walks backwards because RemoveAt shifts later entries; iterating
                        // forwards would skip the group that follows each removed one.
                        for (int index = _frame.BracingGroupManager.Groups.Count - 1; index >= 0; index--)
                        {
                            var bracingGroup = _frame.BracingGroupManager.Groups[index];
                            if (!bracingGroup.IsValid(_doc) || bracingGroup.Settings.DeleteGroup)
                            {
                                // Beams are deleted before the group record goes, because once the
                                // record is removed nothing else here refers to them.
                                bracingGroup.RemoveAllBeams(_doc);
                                _frame.BracingGroupManager.Groups.RemoveAt(index);
                            }
                            else
                            {
                                try
                                {
                                    UpdateBraceGroup(bracingGroup);
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// The order matters: geometry and items are recomputed first, then beams are created or
        /// moved, and only then cut. Cutting before CreateUpdate would act on beams still at their
        /// old location.
        /// </summary>
        public void UpdateBraceGroup(BraceGroup group)
        {
            UpdateBraceGroupInfoFromNeededGroup(group);
            var framingSymbol = group.Settings.GetFramingSymbol(_doc, _frame.LayerInfo.GetCurrentLayerWidth(), false, false);
            FamilySymbol horizontalSymbol = null;
            // The horizontal symbol is resolved only when bridging nogging is enabled, and it
            // stays null otherwise.
            if (group.Settings.AddBridgingNogging)
            {
                horizontalSymbol = group.Settings.HorizontalType.GetFramingSymbol(_doc, _frame.LayerInfo.GetCurrentLayerWidth(), false, false);
            }

            CreateUpdate(group, framingSymbol, horizontalSymbol);
            CutBraceGroup(group);
        }

        public void UpdateBraceGroupInfoFromNeededGroup(BraceGroup group)
        {
            // The boundary is refreshed before the needed group is computed, so the brace lines
            // follow the studs' current positions rather than the positions that were stored.
            group.Boundary.Refresh(_doc, _frameHost.Fv);
            var neededBraceGroup = GetNeededBraceGroup(group.Boundary, _frame, _frameHost, group.Settings, _placeBracesFromBottomOfConnectedElementAtEnd);
            UpdateCurrentGroupFromNeeded(group, neededBraceGroup);
        }

        /// <summary>
        /// Reuses the first beam of each item when there is one, and otherwise creates it and
        /// stores it in the item's first framing slot. Locked beams are skipped entirely: they keep
        /// their curve, rotation and parameters.
        /// </summary>
        public void CreateUpdate(BraceGroup braceGroup, FamilySymbol diagonalSymbol, FamilySymbol horizontalSymbol)
        {
            foreach (var braceGroupItem in braceGroup.Items)
            {
                try
                {
                    var curve = braceGroupItem.ProfileCurve.GetCurve();

                    var beam = braceGroupItem.GetAllBeams(_doc).FirstOrDefault();

                    var symbolToUse = diagonalSymbol;
                    // Horizontal items use the bridging-nogging type, and all other items use the
                    // diagonal symbol.
                    if (braceGroupItem.IsHorizontal)
                    {
                        symbolToUse = horizontalSymbol;
                    }

                    if (!BeamCreator.IsBeamLocked(beam))
                    {
                        if (beam != null)
                        {
                            // An existing beam is moved onto the recomputed curve and given the
                            // symbol again, so a change of type in the settings takes effect
                            // without recreating the beam.
                            UtilsWallPlus.AssignLocationCurve(beam, curve, symbolToUse,
                                braceGroupItem.ProfileCurve.FramingBeamsMngr, _disallowJoins);
                        }
                        else
                        {
                            beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc,
                                symbolToUse,
                                _level,
                                curve, _disallowJoins, false, OpeningUid);

                            // Slot 0 exists because GetNeededItem adds an empty framing beam to
                            // each new item; storing the beam here is what lets the next update
                            // find it with GetAllBeams.
                            braceGroupItem.ProfileCurve.FramingBeamsMngr.FramingBeams[0] =
                                new FramingBeam(beam);
                        }

                        // Still checked because the beam may be null if the item had none and
                        // CreateBeam returned none.
                        if (beam!=null)
                        {
                            StudInfo.PersistOn(beam, _frameHost.UniqueId, OpeningUid);
                            BeamCreator.SetReferenceLevel(beam, _level);
                            BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData());

                            // The start and end join targets come from PickJoinsTo, which chooses
                            // whichever boundary stud the line end lies on.
                            BeamCreator.SetStartData(beam, braceGroupItem.JoinsToOnStart, true, false, false, false, false);
                            BeamCreator.SetEndData(beam, braceGroupItem.JoinsToOnEnd, true, false, false, false, false);

                            if (braceGroupItem.IsHorizontal)
                            {
                                BeamCreator.SetIsRotatedWhenByDefaultElementIsRotated90(beam, braceGroup.Settings.HorizontalType.Rotate90);
                                BeamCreator.SetIsRotated180(beam, braceGroup.Settings.HorizontalType.Rotate180);
                            }
                            else
                            {
                                BeamCreator.SetIsRotatedWhenByDefaultElementIsRotated90(beam, braceGroup.Settings.Rotate90);
                                BeamCreator.SetIsRotated180(beam, braceGroup.Settings.Rotate180);
                            }

                            // A failure while rotating is swallowed here, so the remaining
                            // parameters of this beam are still written.
                            try
                            {
                                bool opposite = false;
                                opposite = BraceUtils.RotateBracesInFloorRoofSimmilarLogicAsWall();

                                if (braceGroupItem.IsHorizontal)
                                {
                                    braceGroup.Settings.HorizontalType.RotateBeamByParameterBrace(beam, opposite,
                                        _frame.CommonWallFrameInfo.FrameV, _frame.GetCreateBeamData());
                                }
                                else
                                {
                                    braceGroup.Settings.RotateBeamByParameterBrace(beam, opposite,
                                        _frame.CommonWallFrameInfo.FrameV, _frame.GetCreateBeamData());
                                }

                                // Only for floor and roof hosts: horizontal items also get a
                                // section rotation that follows the host slope.
                                if (braceGroupItem.IsHorizontal && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                                {
                                    CommonTypeInfoBase.RotateBeamByCustomSectionRotationAngleHorizontalElementFloor(
                                        beam,
                                        _frame.CommonWallFrameInfo.FrameHostSlope, _frame.CommonWallFrameInfo.FrameV,
                                        _frame.GetCreateBeamData());
                                }

                                // перпендикулярность

                                if (!braceGroupItem.IsHorizontal && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                                {
                                    // Diagonals on non-wall hosts without Rotate90 get a section
                                    // angle that keeps them perpendicular to the ground. The sign
                                    // is flipped when the beam runs toward LeftToRight, so two
                                    // mirrored diagonals, for example, end up with angles of +a
                                    // and −a.
                                    if (!braceGroup.Settings.Rotate90)
                                    {
                                        var ang = BeamCreator.GetAnglePerpendicularyWithGround(_frame, beam);

                                        if (VectorUtils.IsVectorPointingToSide(beam.GetVectorOfElementLocationCurve(),
                                                _frame.CommonWallFrameInfo.FrameV.LeftToRight))
                                        {
                                            ang = -ang;
                                        }

                                        BeamCreator.SetSectionRotationParameter(beam, ang, _frame.GetCreateBeamData());
                                    }
                                    else
                                    {
                                        CommonTypeInfoBase
                                            .RotateBeamByCustomSectionRotationAngleHorizontalElementFloorBrace(
                                                beam,
                                                _frame.CommonWallFrameInfo.FrameHostSlope, _frame.CommonWallFrameInfo.FrameV,
                                                _frame.GetCreateBeamData());
                                    }
                                }

                            }
                            catch
                            {

                            }


                            // Extension is switched off before the slopes and end extensions are
                            // written, so this code controls the ends instead of the beam's own
                            // extension.
                            BeamCreator.SetExtended(beam, false);

                            BraceUpdater.SetBracingBottomSlope(beam,braceGroupItem.JoinsToOnStart,_frame);
                            BraceUpdater.SetBracingTopSlope(beam, braceGroupItem.JoinsToOnEnd, _frame);

                            // ROOF_SLOPE is derived from the brace curve's direction relative to
                            // the frame vectors, so it changes whenever the line is recomputed.
                            beam.SetParameterValue(GLOBAL_PARAMETERS.ROOF_SLOPE,
                                BeamCreator.GetSlope(curve.GetVectorOfCurve(), _frameVectors));

                            BeamCreator.SetSide(beam, braceGroupItem.GetBraceSettings(_frame).AddToSide);

                            // Copies parameters from the vertical stud type first; the joined
                            // element's values are copied after that.
                            NoggingUpdaterUtils.CopyParameters(_verticalStudSymbol, null, beam);

                            // The start joint is preferred, and the end joint is used only when no
                            // element is joined at the start.
                            NoggingUpdaterUtils.CopyParameterFromJoinedElement(beam,
                                braceGroupItem.JoinsToOnStart ?? braceGroupItem.JoinsToOnEnd);

                            BeamCreator.SetBuildInPlace(beam,braceGroup.Settings.BuildInPlace);
                            if (braceGroupItem.IsHorizontal)
                            {
                                braceGroup.Settings.HorizontalType.SetExtendedEnds(beam, false);
                            }
                            else
                            {
                                braceGroup.Settings.SetExtendedEnds(beam, false);
                            }

                            // Marks the beam as a brace, which distinguishes it from other framing
                            // beams created with the same creator.
                            beam.SetParameterValue("Brace", true);
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Resizes the stored item list to the needed count, then copies the needed geometry and
        /// joins into each slot. Example: with 5 stored items and 3 needed, the beams of items 3
        /// and 4 are deleted and those two items removed. With 2 stored and 4 needed, items 2 and 3
        /// are taken over as they are, each with an empty beam slot. Existing items keep their
        /// beams, so CreateUpdate moves them instead of recreating them.
        /// </summary>
        private void UpdateCurrentGroupFromNeeded(BraceGroup group, BraceGroup neededBraceGroup)
        {
            try
            {
                if (neededBraceGroup == null)
                {
                    foreach (var item in group.Items)
                    {
                        item.RemoveAllBeams(_doc);
                    }

                    group.Items.Clear();
                    return;
                }

                if (group.Items.Count > neededBraceGroup.Items.Count)
                {
                    for (int i = neededBraceGroup.Items.Count; i < group.Items.Count; i++)
                    {
                        group.Items[i].RemoveAllBeams(_doc);
                    }

                    // The beams are removed before the range, since the removed items are the only
                    // references to those beams here.
                    group.Items.RemoveRange(neededBraceGroup.Items.Count,
                        group.Items.Count - neededBraceGroup.Items.Count);
                }
                else if (group.Items.Count < neededBraceGroup.Items.Count)
                {
                    for (int i = group.Items.Count; i < neededBraceGroup.Items.Count; i++)
                    {
                        group.Items.Add(neededBraceGroup.Items[i]);
                    }
                }

                for (int i = 0; i < neededBraceGroup.Items.Count; i++)
                {
                    // Only the curve, orientation, joins and side are copied into existing items,
                    // so their beam slots, and with them the model beams, are kept.
                    group.Items[i].ProfileCurve.SetCurve(neededBraceGroup.Items[i].ProfileCurve.GetCurve());
                    group.Items[i].IsHorizontal = neededBraceGroup.Items[i].IsHorizontal;
                    group.Items[i].JoinsToOnStart = neededBraceGroup.Items[i].JoinsToOnStart;
                    group.Items[i].JoinsToOnEnd = neededBraceGroup.Items[i].JoinsToOnEnd;
                    group.Items[i].GetBraceSettings(_frame).AddToSide = neededBraceGroup.Items[i].GetBraceSettings(_frame).AddToSide;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Endpoint 0 is the line's start and 1 its end, following CurveUtils.GetEndPoint.
        /// </summary>
        static FamilyInstance PickJoinsTo(BraceGroupBoundary braceGroupBoundary, Line line, int endPoint)
        {
            return PickJoinsTo(braceGroupBoundary?.Boundary1, braceGroupBoundary?.Boundary2, line, endPoint);

        }

        private static FamilyInstance PickJoinsTo(LineBeamAndSegmentUID stud1, LineBeamAndSegmentUID stud2, Line line, int endPoint)
        {

            // Stud1 is tested first, and every point not on its segment line is attributed to
            // stud2 without testing it.
            if (stud1.SegmentLine.IsPointOnCurve(CurveUtils.GetEndPoint(line, endPoint)))
            {
                return stud1.SegmentBeam;
            }

            return stud2.SegmentBeam;
        }

        /// <summary>
        /// Builds a fresh, unsaved group describing where the braces should be. It returns null
        /// when the settings or frame vectors are missing, when either boundary has no beam, when
        /// the two stud lines share no common line, or on any exception. Besides computing, it can
        /// flip studs, regenerate the document and overwrite StartSpacing or EndSpacing in the
        /// given settings.
        /// </summary>
        public static BraceGroup GetNeededBraceGroup(BraceGroupBoundary braceGroupBoundary,TotalFrame frame, FramingHost frameHost, BraceGroupSettings braceGroupSettings,
             bool placeBracesFromBottomOfConnectedElementAtEnd)
        {
            BraceGroup neededGroup = null;
            try
            {
                var frameVectors = frame.CommonWallFrameInfo.FrameV;
                var frameSlope = frame.CommonWallFrameInfo.FrameHostSlope;

                if (braceGroupSettings != null && frameVectors != null)
                {
                    if (braceGroupBoundary?.Boundary1?.SegmentBeam != null)
                    {
                        if (braceGroupBoundary?.Boundary2?.SegmentBeam != null)
                        {
                            // Flipping runs before the stud lines are read and possibly
                            // lengthened.
                            FlipRotateBySettings(braceGroupBoundary?.Boundary1?.SegmentBeam, braceGroupBoundary?.Boundary2?.SegmentBeam, frame, frameHost,
                                braceGroupSettings);

                            var line1 = braceGroupBoundary?.Boundary1?.SegmentLine;
                            var line2 = braceGroupBoundary?.Boundary2?.SegmentLine;

                            LengthenLinesIfHasConnectedElementsOnEnds(braceGroupBoundary, braceGroupSettings, placeBracesFromBottomOfConnectedElementAtEnd, ref line1, ref line2);

                            // The stud direction crossed with the frame normal lies in the frame
                            // plane across the studs; GetNeededItem treats any brace line parallel
                            // to this vector as horizontal.
                            XYZ vectorPerpendicularToPlacingDirection = line1.GetVectorOfCurve().CrossProduct(frameVectors.Normal);
                            var commonLine = LineUtils.GetCommonLine(line1, line2, frameVectors.Normal, vectorPerpendicularToPlacingDirection);

                            if (commonLine != null)
                            {
                                // BraceGroupWarren receives the inverse of the flag, and it also
                                // reads the settings after
                                // LengthenLinesIfHasConnectedElementsOnEnds may have rewritten
                                // their spacings.
                                var bs = new BraceGroupWarren(braceGroupSettings,
                                    commonLine, line2,
                                    vectorPerpendicularToPlacingDirection, frameSlope,!placeBracesFromBottomOfConnectedElementAtEnd);

                                var linesFromSettings = bs.GetLinesFromSettings();

                                neededGroup = GetNeededBraceGroupFromLines(braceGroupSettings, linesFromSettings,
                                    frameHost.Document,
                                    vectorPerpendicularToPlacingDirection,
                                    braceGroupBoundary);
                            }
                        }
                    }
                }

            }
            catch
            {

            }
            return neededGroup;


        }

        /// <summary>
        /// With automatic rotation, the vector from stud1's midpoint to stud2's midpoint is tested
        /// against each stud's facing orientation. It is tested as is against stud1 and negated
        /// against stud2, and a matching stud is flipped. Without it, the studs are unflipped
        /// instead. The document is regenerated only when a stud changed, so later geometry reads
        /// see the new state.
        /// </summary>
        private static void FlipRotateBySettings(Element stud1, Element stud2, TotalFrame frame, FramingHost frameHost,
            BraceGroupSettings braceGroupSettings)
        {
            bool notify = false;
            if (braceGroupSettings.AutomaticallyRotateStuds)
            {
                var vector34 = LocationUtils.GetMiddlePointOfElementLocationCurve(stud1)
                    .GetVector(LocationUtils.GetMiddlePointOfElementLocationCurve(stud2));

                if (VectorUtils.IsVectorPointingToSide(vector34, (stud1 as FamilyInstance).GetFacingOrientation()))
                {
                    FlipStudService.FlipStud(frame, stud1 as FamilyInstance, frameHost, false);
                    notify = true;
                }

                if (VectorUtils.IsVectorPointingToSide(vector34.Negate(), (stud2 as FamilyInstance).GetFacingOrientation()))
                {
                    FlipStudService.FlipStud(frame, stud2 as FamilyInstance, frameHost, false);
                    notify = true;
                }
            }
            else
            {
                notify = FlipStudService.UnflipStudIfFlipped(stud1 as FamilyInstance, frame);

                notify = FlipStudService.UnflipStudIfFlipped(stud2 as FamilyInstance, frame) || notify;
            }

            if (notify)
            {
                DocumentRefreshUtils.RegenerateDocument(stud1.Document);
            }
        }

        /// <summary>
        /// Runs only when lengthening toward connected elements is allowed and the settings do not
        /// measure from the bottom-plate axis. Both starts are handled before both ends.
        /// </summary>
        private static void LengthenLinesIfHasConnectedElementsOnEnds(BraceGroupBoundary braceGroupBoundary, BraceGroupSettings braceGroupSettings,
            bool placeBracesFromBottomOfConnectedElementAtEnd, ref Line line1, ref  Line line2)
        {
            if (placeBracesFromBottomOfConnectedElementAtEnd&&!braceGroupSettings.MeasureFromBottomPlateAxis)
            {
                LengthenLineToIntersectedElementOnEnd(braceGroupBoundary?.Boundary1?.SegmentBeam, 0, ref line1, braceGroupSettings);

                LengthenLineToIntersectedElementOnEnd(braceGroupBoundary?.Boundary2?.SegmentBeam, 0, ref line2, braceGroupSettings);

                LengthenLineToIntersectedElementOnEnd(braceGroupBoundary?.Boundary1?.SegmentBeam, 1, ref line1, braceGroupSettings);

                LengthenLineToIntersectedElementOnEnd(braceGroupBoundary?.Boundary2?.SegmentBeam, 1, ref line2, braceGroupSettings);


            }
        }

        /// <summary>
        /// Looks for a beam whose location curve passes within 0.001 of this line end, builds two
        /// lines offset to its two faces, and moves the end to where the unbounded stud line
        /// crosses one of them. The distance moved is stored as StartSpacing or EndSpacing.
        /// </summary>
        private static void LengthenLineToIntersectedElementOnEnd(Element stud1, int endPoint, ref Line line1, BraceGroupSettings braceGroupSettings)
        {
            try
            {
                var point = line1.GetEndPoint(endPoint);
                var joinableElements = NewCopingUtilities.GetBeamsIntersectingBemsEnd(stud1, point);
                // Only elements whose location curve actually passes through the end point are
                // kept; the first of them is used.
                joinableElements = joinableElements
                    .Where(x => x.GetLocationCurveCurve().IsOnCurve(point, 0.001)).ToList();

                if (joinableElements.Any())
                {
                    var joinableElement = joinableElements.FirstOrDefault();

                    var joinableElementLine = joinableElement.GetLocationCurveLineAsCopy();

                    Line join1;
                    Line join2;

                    // When not joined on the H side, the element's own face offsets are used.
                    // Otherwise both lines sit half the stud's H to either side, along the stud
                    // direction crossed with the element's facing.
                    if (!BeamCreator.IsConnectingToHSide(stud1 as FamilyInstance, joinableElement))
                    {
                        joinableElement.GetFaseSideOffset(out var offsetFirst, out var offsetSecond);
                        join1 = joinableElementLine.CreateTransformed(Transform.CreateTranslation(joinableElement.FacingOrientation * offsetFirst)) as Line;

                        join2 = joinableElementLine.CreateTransformed(Transform.CreateTranslation(joinableElement.FacingOrientation.Negate() * offsetSecond)) as Line;
                    }
                    else
                    {
                        var w = stud1.GetH();

                        var vec = line1.Direction.CrossProduct(joinableElement.FacingOrientation);

                        join1 = joinableElementLine.CreateTransformed(Transform.CreateTranslation(vec * w / 2)) as Line;

                        join2 = joinableElementLine.CreateTransformed(Transform.CreateTranslation(vec.Negate() * w / 2)) as Line;
                    }

                    var line1Un = line1.MakeLineUnbound();
                    var join1Un = join1.MakeLineUnbound();
                    var join2Un = join2.MakeLineUnbound();

                    var newEndPoint1 = line1Un.GetCurvesIntersectionPoint(join1Un);
                    var newEndPoint2 = line1Un.GetCurvesIntersectionPoint(join2Un);


                    XYZ newEndPoint = null;

                    // When both faces intersect, the comparer orders the points along the line
                    // direction at the start and along the reversed direction at the end, and the
                    // point ordered first is taken. Parallel faces give null and are dropped.
                    if (newEndPoint1 != null && newEndPoint2 != null)
                    {
                        var pointDiretion = line1.Direction;
                        if (endPoint == 1)
                        {
                            pointDiretion = pointDiretion.Negate();
                        }

                        var comparer = new XYZ_ByDirectionComparer(pointDiretion);
                        if (comparer.Compare(newEndPoint1, newEndPoint2) > 0)
                        {
                            newEndPoint = newEndPoint2;
                        }
                        else
                        {
                            newEndPoint = newEndPoint1;
                        }
                    }
                    else if (newEndPoint1 != null)
                    {
                        newEndPoint = newEndPoint1;
                    }
                    else if (newEndPoint2 != null)
                    {
                        newEndPoint = newEndPoint2;
                    }


                    if (newEndPoint != null)
                    {
                        if (endPoint == 0)
                        {
                            // Example: if the new start lies 0.15 away from the old start,
                            // StartSpacing becomes 0.15. Both boundary lines write the same
                            // setting, so the later call on Boundary2 overwrites Boundary1's value
                            // when it finds an intersection.
                            braceGroupSettings.StartSpacing = newEndPoint.DistanceTo(line1.GetEndPoint(0));
                            line1 = LineUtils.NewLineBound(newEndPoint, line1.GetEndPoint(1));
                        }
                        else
                        {
                            braceGroupSettings.EndSpacing = newEndPoint.DistanceTo(line1.GetEndPoint(1));
                            line1 = LineUtils.NewLineBound(line1.GetEndPoint(0), newEndPoint);
                        }
                    }

                }
            }
            catch
            {

            }
        }

        public static BraceGroup GetNeededBraceGroupFromLines(BraceGroupSettings braceGroupSettings, List<Line> lines, Document doc,
            XYZ vectorPerpendicularToPlacingDirection, BraceGroupBoundary braceGroupBoundary)
        {
            var group = new BraceGroup(braceGroupSettings, braceGroupBoundary);

            try
            {
                for (int i = 0; i < lines.Count; i++)
                {
                    var item = GetNeededItem(lines, doc, braceGroupBoundary, vectorPerpendicularToPlacingDirection, i,
                        braceGroupSettings.GetAddToSide(1), braceGroupSettings.BuildInPlace);

                    group.Items.Add(item);


                    if (braceGroupSettings.AddToSide == BraceAddPossiton.ToCenterSided)
                    {
                        group.Items.Add(GetNeededItem(lines, doc, braceGroupBoundary, vectorPerpendicularToPlacingDirection, i,
                            braceGroupSettings.GetAddToSide(2), braceGroupSettings.BuildInPlace));
                    }

                }
            }
            catch
            {

            }

            return group;
        }


        /// <summary>
        /// The line index becomes the item's number. The side is always passed as FrameSide.Left,
        /// and the position comes from the caller. Horizontal means the line is parallel, in either
        /// sense, to the vector across the studs.
        /// </summary>
        private static BraceGroupItem GetNeededItem(List<Line> lines, Document doc,
            BraceGroupBoundary braceGroupBoundary, XYZ vectorPerpendicularToPlacingDirection, int i,BraceAddPossiton addToSide,bool buildInPlace)
        {
            var line = lines[i];
            var item = new BraceGroupItem(line, i, FrameSide.Left, addToSide, buildInPlace)
            {
                JoinsToOnStart = PickJoinsTo(braceGroupBoundary, line, 0),
                JoinsToOnEnd = PickJoinsTo(braceGroupBoundary, line, 1),
                IsHorizontal = VectorUtils.IsVectorsEqualAnySide(vectorPerpendicularToPlacingDirection, line.GetVectorOfCurve()),
            };

            // The empty framing beam gives CreateUpdate a slot 0 to fill when it creates this
            // item's beam.
            item.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
            return item;
        }

        public void CutBraceGroup(BraceGroup group)
        {
            try
            {
                // Both exclusion lists are gathered once per group and shared by all of its items,
                // rather than being gathered again for each beam.
                var beamsToExcludeHoleBeams = _frame.GetCutOpeningNoggingBeams(_doc);

                var beamsToExcludeGraceGroupBeams = _frame.GetBracingGroupBeams(_doc);

                foreach (var braceGroupItem in group.Items)
                {
                    var beam = braceGroupItem.GetAllBeams(_doc).FirstOrDefault();
                    if (beam != null)
                    {
                        // Horizontal items use their own cut rule, and diagonals use the group's
                        // CutStuds rule.
                        var cutType = group.Settings.CutStuds;
                        if (braceGroupItem.IsHorizontal)
                        {
                            cutType = group.Settings.CutStudsHorizontal;
                        }

                        CutBraceGroupItemWithSearch(beam,
                            cutType, beamsToExcludeHoleBeams, beamsToExcludeGraceGroupBeams);
                    }
                }


            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Removes earlier cuts first, so repeated updates do not stack copes. It then collects
        /// stud beams near the brace and copes according to the cut type. The opening-nogging
        /// cutter runs in every case, including DoNotCut.
        /// </summary>
        private void CutBraceGroupItemWithSearch(FamilyInstance bracing, BridgingCutType cutStudsType,
           List<FamilyInstance> beamsToExcludeHoleBeams, List<FamilyInstance> beamsToExcludeGraceGroupBeams)
        {
            try
            {
                TotalFrameCutUtils.UnCutBrace(bracing);

                // The larger of the section's B and H is used as the search distance around the
                // brace ends.
                double eastWest = DoubleUtilities.GetMax(new[] { bracing.GetB(), bracing.GetH() });

                var beamsIntersectingBemsEnds = NewCopingUtilities.GetBeamsIntersectingBemsEnds(_doc, bracing, eastWest);

                var allBeams = bracing.GetFamilyInstancesByBoundingBoxXYZ();

                var s = TotalFrameCutUtils.FilterOutBeamsToExclude(allBeams, beamsToExcludeHoleBeams);

                // Narrows the brace-group list to those brace beams that touch this brace's ends,
                // so only they are kept out of the cut, and other brace beams in the bounding box
                // are kept.
                beamsToExcludeGraceGroupBeams = beamsIntersectingBemsEnds
                    .FindAll(x =>
                    beamsToExcludeGraceGroupBeams.Any(y => y.Id == x.Id));

                // After the exclusions, only beams registered as vertical segments of this frame
                // remain, so only studs are coped.
                var s2 = TotalFrameCutUtils
                    .FilterOutBeamsToExclude(s, beamsToExcludeGraceGroupBeams).FindAll(x =>
                        _frame.FindVerticalSegmentByBeamUid(x.UniqueId) != null);

                if (cutStudsType == BridgingCutType.None)
                {
                    s2.Clear();
                }

                double sp = 0;

                bool makeStudsCut = true;

                // The steel tool switches the coping call to its cut mode.
                bool useCut = GLOBAL_STATE.IsSteelTool();

                bool reverseCut = false;

                if (cutStudsType == BridgingCutType.BridgingElementCutsOtherElements)
                {
                    // The two coping calls differ only in the reverse flag: with false the brace
                    // cuts the studs, and with true the studs cut the brace. Any other cut type
                    // performs no coping.
                    ExternalCommandCopingAlong2.MakeCoping2EPP3(_doc, bracing, s2, useCut, sp,
                        reverseCut, makeStudsCut);
                }
                else if (cutStudsType == BridgingCutType.OtherElementsCutsBridgingElement)
                {
                    ExternalCommandCopingAlong2.MakeCoping2EPP3(_doc, bracing, s2, useCut, sp,
                        true, makeStudsCut);
                }

                new CutOpeningNoggingCutter(_frame, _doc, new List<FamilyInstance>{bracing}).Cut();
            }
            catch
            {
                // ignored
            }
        }
    }
}
