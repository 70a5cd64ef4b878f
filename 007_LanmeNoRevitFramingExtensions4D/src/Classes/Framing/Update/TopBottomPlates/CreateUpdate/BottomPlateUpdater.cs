/*
 * Creates or updates the Revit framing beams that make up a wall frame's bottom plate rows along
 * one profile segment. Update sizes the segment's beam slots to the beam count of the segment's
 * custom connection block. GetItemToPlace then analyzes that block into placed items and an
 * offset, and each item gets an insert curve and goes to the split or unsplit path. Both paths
 * reuse or create a beam, respect locks, limits and uncut-through-opening plates, then
 * UpdateParameters sets parameters, rotation and facing. _customConnection is assigned in Update
 * and read by GetItemToPlace, so Update must run first; failures at each level are swallowed by
 * empty catch blocks.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class BottomPlateUpdater
    {
        /// <summary>
        /// Connection block for the segment currently being updated; it is reassigned on each
        /// Update call and read by GetItemToPlace.
        /// </summary>
        protected CustomConnectionBase _customConnection;
        protected readonly Document dwj;
        protected readonly FrameVectorBase _fv;
        protected readonly TotalFrame _frame;
        protected readonly WallFramingManager _frameManager;
        /// <summary>
        /// Evaluated lazily, so it reads the frame's current ridge settings each time a segment is
        /// tested.
        /// </summary>
        protected readonly Predicate<ProfileSegment> _isSegmentValidToCreate;
        protected Func<FramingBeam, Curve, bool> _isSegmentAllowedToCreate;
        protected UncutPlatesThroughOpeningSettings _uncutPlatesThroughOpeningSettings;
        /// <summary>
        /// When true, split and unsplit beams also get their left/right parameter set; it is only
        /// assigned through GetUpdater.
        /// </summary>
        protected bool _isFinalRoundOfUpdate;

        private readonly StudType _studType;
        private bool _isSill;
        /// <summary>
        /// Passed to BeamCreator.CreateBeam for every beam this updater creates; empty unless a
        /// caller supplies one.
        /// </summary>
        private string _openingUid;

        /// <summary>
        /// Protected, so code outside derived types obtains instances through GetUpdater. Both the
        /// limits check and the uncut settings are built once here from the frame and stud type.
        /// </summary>
        protected BottomPlateUpdater(WallFramingManager frameManager, StudType studType, string openingUid = "", bool isSill = false)
        {
            _openingUid = openingUid;
            _isSill = isSill;
            _studType = studType;
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            dwj = _frameManager.FrameHost.Document;
            _fv = _frameManager.Frame.CommonWallFrameInfo.FrameV;
            _isSegmentValidToCreate = segment => FullTopBottomProfileUpdaterBase.TopProfileIsValid(segment, _fv.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsBottomCornerRidges());
            _isSegmentAllowedToCreate = HorizontalVerticalPlateLimits.Create(_frame, studType).IsSegmentAllowed;
            _uncutPlatesThroughOpeningSettings = new UncutPlatesThroughOpeningSettings(_frame, studType);
        }

        /// <summary>
        /// Builds an updater with no opening id and no sill handling, setting the final-round flag
        /// after construction.
        /// </summary>
        public static BottomPlateUpdater GetUpdater(WallFramingManager frameManager, StudType studType, bool isFinalRoundOfUpdate = false)
        {
            return new BottomPlateUpdater(frameManager, studType) { _isFinalRoundOfUpdate = isFinalRoundOfUpdate };
        }

        /// <summary>
        /// Entry point for one segment. Invalid segments have all their beams removed; valid ones
        /// get one beam per analyzed item.
        /// </summary>
        public void Update(ProfileSegment segment)
        {
            try
            {
                if (segment == null)
                    return;

                // The slot count below comes from this block, so an empty slot exists for every
                // beam the definition can produce before any row is placed.
                _customConnection = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frame, _studType)?.Block;
                ProfileSegmentUtils.InitializeSegment(segment, _customConnection.Definition.GetTotalBeamCount(), dwj,
                    (seg, index) =>
                    {
                        seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(dwj);
                    });

                if (_isSegmentValidToCreate(segment))
                {
                    // Item order decides slot order: item k is written into beam slot k.
                    List<CustomJoinItemAnalyzed> items = GetItemToPlace(segment, out XYZ offsetTranslation);
                    int index = 0;

                    Curve originalUnOffsetCurve = segment.ProfileCurve.GetCurve();
                    // The wall-side offsets are applied to the base curve once, before any item
                    // translation, so every row starts from the same adjusted curve.
                    FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, originalUnOffsetCurve, _fv.LeftToRight);

                    foreach (CustomJoinItemAnalyzed item in items)
                    {
                        Curve insertCurve = GetInsertCurveFromUnOffsetProfile(segment, originalUnOffsetCurve, offsetTranslation, item);

                        // Both index arguments receive the current value before the increment, so
                        // the first item goes to slot 0 with row 0 (tag "Row1"), the second to
                        // slot 1 with row 1.
                        UpdateCustomInner(segment, insertCurve, index, index++, item, offsetTranslation);
                    }
                }
                else
                    segment.ProfileCurve.RemoveAllBeams(dwj);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the local axes and distance converters for the block analyzer and returns its
        /// analyzed items. The out offset moves the segment start onto the plate.
        /// </summary>
        private List<CustomJoinItemAnalyzed> GetItemToPlace(ProfileSegment segment, out XYZ offsetTranslation)
        {
            XYZ point = segment.ProfileCurve.GetStartPoint();

            // The y axis is the reversed cross product of the segment direction with the frame
            // normal; for direction (1,0,0) and normal (0,1,0) this gives (0,0,-1).
            XYZ yAxis = segment.ProfileCurve.GetVector().CrossProduct(_fv.Normal).Negate();
            // Keeps the pre-adjustment axis; it is used below as the offset direction for segments
            // parallel to the frame's bottom-to-top vector.
            XYZ unSlopedYAxis = yAxis;
            Func<double, double> ConvertBBase = distance => BeamCreator.RecalculateBIfNotRotateBySlope(_frame.IsBottomRotateBySlope(segment), _fv, segment, distance);

            bool rotateByHostFace = PlateShouldRotateBySegmentsFace(segment, _frame);
            // With host-face rotation the y axis follows the face normal and distances are used
            // unconverted.
            if (rotateByHostFace)
            {
                yAxis = segment.CurveFacePlane.Plane.Normal;
                ConvertBBase = distance => distance;
            }

            double thicknessOfPlate = GetOffset(segment);
            double actualYTranslation = WallFramingManager.GetBottomPlateAppliedOffset(segment, thicknessOfPlate, _frame.IsBottomRotateBySlope(segment));

            // These stud types lay their items out along the reversed y axis.
            if (_studType is StudType.BottomPad or StudType.TopStud or StudType.TopCover)
                yAxis = yAxis.Negate();

            // Parallel segments are offset sideways by the plate thickness; all others are shifted
            // along bottom-to-top by the applied offset.
            if (segment.IsParallel(_fv.BottomToTop))
                offsetTranslation = unSlopedYAxis * thicknessOfPlate;
            else
                offsetTranslation = _fv.BottomToTop * actualYTranslation;

            point += offsetTranslation;

            XYZ zAxis = _fv.Normal;

            Func<double, double> ConvertDtoB = null;
            Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> FromYAxisSizeToZAxisSize = null;

            // A sloped roof tilts the z axis about the left-to-right vector by the slope angle,
            // and distances measured along the normal are mapped onto that tilted axis. Without
            // slope and without slope rotation, world Z is used with a matching symbol-size
            // recalculator. Otherwise both converters stay null and z is the frame normal.
            if (!segment.RoofSlope.IsZero())
            {
                zAxis = Transform.CreateRotation(_fv.LeftToRight, segment.RoofSlope).OfVector(zAxis);
                ConvertDtoB = distanceInYAxis => PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInYAxis, _fv.Normal, zAxis);
            }
            else if (!_frameManager.Frame.IsBottomRotateBySlope(segment))
            {
                zAxis = XYZ.BasisZ;
                ConvertDtoB = distanceInYAxis => PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInYAxis, _frame.CommonWallFrameInfo.FrameV.Normal, zAxis);
                FromYAxisSizeToZAxisSize = CustomBlockRotateBySlope.YPlaceByZ(yAxis, zAxis);
            }

            CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(_customConnection, _frameManager, ConvertBBase, ConvertDtoB);
            analyzer.SetYAxisSymbolSizeRecalculator(FromYAxisSizeToZAxisSize);

            return analyzer.AnalyzeEnd(point, yAxis, zAxis, -1);
        }

        /// <summary>
        /// True only when all four settings and the global state agree and the segment has a
        /// face-plane normal; a null segment or plane yields false through the null-conditional
        /// chain.
        /// </summary>
        public static bool PlateShouldRotateBySegmentsFace(ProfileSegment segment, TotalFrame frame)
        {
            return frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile &&
                     segment?.CurveFacePlane?.Plane?.Normal != null &&
                     frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace.AllowBottomPlate() &&
                     GLOBAL_STATE.IsFloorRoof();
        }

        /// <summary>
        /// Routes a row to the split path when its existing slot holds split pieces, otherwise to
        /// the unsplit path.
        /// </summary>
        protected void UpdateCustomInner(ProfileSegment segment, Curve insertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation)
        {
            if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams.Count > beamIndex)
            {
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex]?.HasSplits() ?? false)
                {
                    UpdateSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item, offsetTranslation);
                    return;
                }
            }
            UpdateUnSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item, offsetTranslation);
        }

        /// <summary>
        /// Places or moves the single beam for one row. Locked beams are left as they are, and rows
        /// outside the plate limits lose their beams.
        /// </summary>
        private void UpdateUnSplitCustomInner(ProfileSegment segment, Curve insertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation)
        {
            try
            {
                FramingBeam beamInfo = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex];
                FamilyInstance beam = beamInfo.GetBeam(dwj) as FamilyInstance;

                if (BeamCreator.IsBeamLocked(beam))
                    return;

                if (!_isSegmentAllowedToCreate(beamInfo, insertCurve))
                {
                    beamInfo.RemoveAll(dwj);
                    return;
                }

                // An uncut plate through an opening replaces this row: the beam is deleted and, if
                // requested, the uncut segment is initialized and updated recursively with the
                // same slot and row, using a curve built from its own profile.
                if (_uncutPlatesThroughOpeningSettings.IsUncutByOpeningPlate(beamIndex, segment))
                {
                    DocumentUtils.DeleteElement(beam);

                    if (segment.PlaceUncutSegment)
                    {
                        _uncutPlatesThroughOpeningSettings.InitializeBottomUncut(segment, dwj);
                        Curve insertUncutCurve = GetInsertCurveFromUnOffsetProfile(segment.UnCutSegment, offsetTranslation, item);
                        UpdateCustomInner(segment.UnCutSegment, insertUncutCurve, beamIndex, rowNumber, item, offsetTranslation);
                    }
                    return;
                }

                // When the row is placed normally, any leftover uncut sub-plate for this slot is
                // removed.
                _uncutPlatesThroughOpeningSettings.IfExistsDeleteUncutSegmentSubPlate(segment, beamIndex, dwj);

                if (beam != null)
                {
                    beam.AssignLocationCurve(insertCurve, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                    beamInfo.Tag = "Row" + (rowNumber + 1);
                }
                else
                {
                    // A new beam replaces the slot's FramingBeam entry outright, so any previous
                    // split information for the slot is dropped.
                    beam = CreateBeam(insertCurve, item.Symbol.Symbol);
                    FramingBeam beamInfoNew = new FramingBeam(beam, ""){Tag = "Row" + (rowNumber + 1)};
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex] = beamInfoNew;
                }

                UpdateParameters(segment, insertCurve, item, beam, false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Updates each split piece of a row. The unsplit beam element is deleted first because the
        /// pieces take its place.
        /// </summary>
        private void UpdateSplitCustomInner(ProfileSegment unSplitSegment, Curve unSplitInsertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item, XYZ offsetTranslation)
        {
            try
            {
                ProfileSegment seg = unSplitSegment;
                Element uncutBeam = seg.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].GetBeam(dwj);
                if (uncutBeam != null)
                    DocumentUtils.DeleteElement(uncutBeam);

                foreach (FramingBeam beamInfo in seg.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].SplittedBeams)
                {
                    FamilyInstance beam = beamInfo.GetBeam(dwj) as FamilyInstance;

                    // Split flags are captured before the piece is modified; SetSplitParameters
                    // uses these original values at the end.
                    bool hadStartingSplitInfo = beamInfo.HasStartSplitInfo();
                    bool hadEndSplitInfo = beamInfo.HasEndSplitInfo();

                    // Each piece's curve is cut out of the full row curve, so all pieces share the
                    // row's offsets.
                    Curve insertCurve = PlateSplitUpdater.GetSplitInsertCurve(unSplitInsertCurve, beamInfo, _fv);
                    
                    // Returns true for a locked piece, which is then skipped without changes.
                    if (FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(beamInfo, beam, null, false, out bool buildInPlaceParameterIsAlreadySet))
                        continue;
                    
                    if (!_isSegmentAllowedToCreate(beamInfo, insertCurve))
                    {
                        beamInfo.RemoveAll(dwj);
                        continue;
                    }

                    if (_uncutPlatesThroughOpeningSettings.IsUncutByOpeningPlate(beamIndex, seg))
                    {
                        DocumentUtils.DeleteElement(beam);
                        
                        if (seg.PlaceUncutSegment)
                        {
                            _uncutPlatesThroughOpeningSettings.InitializeBottomUncut(seg, dwj);
                            Curve insertUncutCurve = GetInsertCurveFromUnOffsetProfile(seg.UnCutSegment, offsetTranslation, item);
                            UpdateCustomInner(seg.UnCutSegment, insertUncutCurve, beamIndex, rowNumber, item, offsetTranslation);
                        }
                        // This exits the whole method, so pieces after this one in the list are
                        // not visited.
                        return;
                    }
                    
                    _uncutPlatesThroughOpeningSettings.IfExistsDeleteUncutSegmentSubPlate(seg, beamIndex, dwj);

                    if (beam != null)
                    {
                        beam.AssignLocationCurve(insertCurve, item.Symbol.Symbol, seg.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                        // Both the row's parent entry and the piece carry the row tag.
                        seg.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].Tag = "Row" + (rowNumber + 1);
                        beamInfo.Tag = "Row" + (rowNumber + 1);
                    }
                    else
                    {
                        beam = CreateBeam(insertCurve, item.Symbol.Symbol);

                        beamInfo.Tag = "Row" + (rowNumber + 1);
                        beamInfo.Initalize(beam, "");

                        FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(beamInfo, beam, null, false, out buildInPlaceParameterIsAlreadySet);
                    }

                    double slope = BeamCreator.GetSlope(insertCurve.GetVectorOfCurve(), _fv, _frame.IsBottomRotateBySlope(seg));
                    // A per-piece segment is derived from the full curve and the piece curve so
                    // that parameters such as mitres are computed for the piece; it inherits the
                    // parent's roof slope.
                    ProfileSegment splitSeg = FullTopBottomProfileUpdaterBase.GetSplitSegmentParameters(unSplitInsertCurve, insertCurve, beamInfo, unSplitSegment, slope);
                    splitSeg.RoofSlope = seg.RoofSlope;
                    // This call reports whether build-in-place settings are already on the beam,
                    // so UpdateParameters does not overwrite them.
                    FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(beamInfo, beam, splitSeg, true, out buildInPlaceParameterIsAlreadySet);

                    UpdateParameters(splitSeg, insertCurve, item, beam, buildInPlaceParameterIsAlreadySet);

                    if (_isFinalRoundOfUpdate)
                        PlateUpdateMiscUtils.SetLeftRightParameter(beam, seg, unSplitInsertCurve, beamInfo);

                    DocumentRefreshUtils.RegenerateDocument(dwj);

                    // Gap and split parameters are applied last, after the document has been
                    // regenerated.
                    FullTopBottomProfileUpdaterBase.ApplyGapInLayerSettings(beam, beamInfo);
                    FullTopBottomProfileUpdaterBase.SetSplitParameters(beam, slope, hadStartingSplitInfo, hadEndSplitInfo);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the plate's parameters in sequence: common settings, rotation, angle from the
        /// curve slope, mitres, roof slope, analytical extensions, build-in-place, brace flags,
        /// then the bottom-plate hook. Nothing happens for a null beam, and any exception ends the
        /// sequence silently.
        /// </summary>
        private void UpdateParameters(ProfileSegment segment, Curve insertCurve, CustomJoinItemAnalyzed item, FamilyInstance beam, bool buildInPlaceParameterIsAlreadySet)
        {
            if (beam != null)
            {
                try
                {
                    DefaultFrameInfo curFrameInfo = _frame.GetDefaultFrameInfo();

                    BeamCreator.SetTopBottomPlate(beam, true, _frame, segment);
                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                    BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData());
                    // For sills the shared item definition's Rotate180 is inverted only for the
                    // rotation call and restored right after, so later beams using the same
                    // definition see the original value.
                    if (_isSill)
                    item.Item.JoinItemDefinition.Rotate180 = !item.Item.JoinItemDefinition.Rotate180;
                    // The returned flag tells FlipBottomPlateBeams whether a flip has already been
                    // applied to this beam.
                    bool otherIndependentFlipOccuredBeforeThisFlip = BeamRotator.RotateTopBottomPlate(_frameManager, item.Item.JoinItemDefinition, beam, _frame.GetCreateBeamData(), _fv, false);
                    if (_isSill)
                        item.Item.JoinItemDefinition.Rotate180 = !item.Item.JoinItemDefinition.Rotate180;
                    BeamCreator.SetAngle(beam, BeamCreator.GetSlope(insertCurve.GetVectorOfCurve(), _fv, _frame.IsBottomRotateBySlope(segment)), true);
                    BeamCreator.MitterByParameter(beam, item, segment, _frame, curFrameInfo.RidgeSettings.IsBottomCornerRidges());
                    BeamCreator.SetAttachedRoofSlope(beam, segment, _frame);

                    if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES)
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_START, segment.LengthenAnalyticalLines0);
                        beam.SetParameterValue(GLOBAL_PARAMETERS.ANALYTICAL_END, segment.LengthenAnalyticalLines1);
                    }

                    if (!buildInPlaceParameterIsAlreadySet)
                        item.Item.JoinItemDefinition.BuildInPlaceSettings.SetTo(beam);

                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);

                    // Both brace-insert flags are cleared on every plate update.
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);

                    UpdateParametersSpecificToBottomPlateOnly(segment, beam, item, otherIndependentFlipOccuredBeforeThisFlip);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Overridable step run at the end of UpdateParameters; here it sets left/right on the
        /// final round, with no parent curve or beam info, then applies facing.
        /// </summary>
        protected virtual void UpdateParametersSpecificToBottomPlateOnly(ProfileSegment segment, FamilyInstance beam, CustomJoinItemAnalyzed item, bool otherIndependentFlipOccuredBeforeThisFlip)
        {
            if (_isFinalRoundOfUpdate)
                PlateUpdateMiscUtils.SetLeftRightParameter(beam, segment, null, null);

            FlipBottomPlateBeams(beam, otherIndependentFlipOccuredBeforeThisFlip);
        }

        /// <summary>
        /// Moves the base curve by the segment offset plus the item's two translations, then
        /// extends it to the segment's planes. For example offsets (0,0,0.15), (0,0,0.1) and
        /// (0.05,0,0) move it by (0.05,0,0.25).
        /// </summary>
        public Curve GetInsertCurveFromUnOffsetProfile(ProfileSegment segment, Curve originalUnOffsetCurve, XYZ offsetTranslation, CustomJoinItemAnalyzed item)
        {
            return ProfileInsertLineCalculator.LengthenToPlanes(originalUnOffsetCurve.CreateTransformed(Transform.CreateTranslation(offsetTranslation + item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis)), segment);
        }

        /// <summary>
        /// Variant for another segment, such as the uncut one: it takes that segment's own curve
        /// and applies its wall-side offsets the same way Update does.
        /// </summary>
        private Curve GetInsertCurveFromUnOffsetProfile(ProfileSegment segment, XYZ offsetTranslation, CustomJoinItemAnalyzed item)
        {
            Curve originalUnOffsetCurve = segment.ProfileCurve.GetCurve();
            FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, originalUnOffsetCurve, _fv.LeftToRight);
            return GetInsertCurveFromUnOffsetProfile(segment, originalUnOffsetCurve, offsetTranslation, item);
        }

        /// <summary>
        /// Creates the beam on the frame host's level with the host id and opening id; returns null
        /// if creation throws.
        /// </summary>
        private FamilyInstance CreateBeam(Curve insertCurve, FamilySymbol symbol)
        {
            try
            {
                return BeamCreator.CreateBeam(_frameManager.Frame.GetCreateBeamData(), _frameManager.FrameHost.UniqueId,
                    _frameManager.FrameHost.Document, symbol, _frameManager.FrameHostLevel, insertCurve, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value, false, _openingUid);
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// If a flip already happened, a Flip setting flips once more relative to the current
        /// state. Otherwise the setting is absolute: None unflips a flipped beam and Flip flips an
        /// unflipped one, both only when flipping is allowed; any other setting leaves the beam as
        /// is.
        /// </summary>
        private void FlipBottomPlateBeams(FamilyInstance beam, bool otherIndependentFlipOccuredBeforeThisFlip)
        {
            if (otherIndependentFlipOccuredBeforeThisFlip)
            {
                if (_frame.CommonWallFrameInfo.ToolsSettings.BottomPlateRotateType == RightSideRotateType.Flip)
                    beam.FlipFacing();

                return;
            }
            switch (_frame.CommonWallFrameInfo.ToolsSettings.BottomPlateRotateType)
            {
                case RightSideRotateType.None:
                    if (beam.FacingFlipped && beam.CanFlipFacing)
                        beam.flipFacing();
                    break;
                case RightSideRotateType.Flip:
                    if (!beam.FacingFlipped && beam.CanFlipFacing)
                        beam.flipFacing();
                    break;
            }
        }

        /// <summary>
        /// Overridable plate thickness; GetItemToPlace uses it both for the sideways offset and for
        /// the applied bottom offset.
        /// </summary>
        protected virtual double GetOffset(ProfileSegment segment)
        {
            return _frame.GetBottomOffset(true);
        }
    }
}
