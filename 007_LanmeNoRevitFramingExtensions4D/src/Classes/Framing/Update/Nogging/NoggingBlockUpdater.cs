/*
 * Creates or updates the Revit framing instances that make up nogging blocks in a wall frame. For
 * each horizontal segment, CustomJoinAnalyzer turns the block definition into item placements
 * along axes chosen from the nogging settings. Each item is paired by index with the segment's
 * FramingBeams list, offset from the segment's profile curve, checked against protection boxes,
 * and then created or moved and given its parameters. Beams that have splits are skipped in that
 * first pass and handled piece by piece in a second pass, with the segment's profile curve
 * temporarily set to each piece. The block being placed is kept in _block and reset for every
 * segment, because the split-stud path replaces it with an edited clone.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using SerializationUtils = LanmeNo.Utilities.SerializationUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class NoggingBlockUpdater : NoggingUpdaterBase
    {
        /// <summary>
        /// Block that GetItemsToPlace analyses. The public CreateUpdate reassigns it for every
        /// segment, and the split-stud branch replaces it with the result of ObjectCopier.CloneXML
        /// before editing its first item.
        /// </summary>
        NoggingBlock _block;

        /// <summary>
        /// Built with the same settings, symbol and protection boxes as the base class. It writes
        /// parameters on each placed instance and also supplies the protection boxes for the second
        /// intersection check.
        /// </summary>
        NoggingParametersUpdater _parameterUpdater;
        NoggingsManager _nm;
        /// <summary>
        /// Optional check on a line after the intersection check has moved it. When this is null,
        /// moved lines are accepted without the check.
        /// </summary>
        Predicate<Curve> _isValidAfterMove;

        /// <summary>
        /// Carries move state from one block item to the next within a single segment.
        /// CreateUpdateSimpleNogging receives this object and returns the same instance, so its
        /// fields accumulate across items.
        /// </summary>
        class MoveDeleteIntersectingResult
        {
            bool _currentItemWasMovedRemoveTheRemaining;

            public bool PreviousItemWasMovedRemoveTheRemaining;

            /// <summary>
            /// Setting this to true also sets PreviousItemWasMovedRemoveTheRemaining. Setting it to
            /// false leaves that flag alone, so once an item in a segment has moved, the flag stays
            /// set for the rest of that segment.
            /// </summary>
            public bool CurrentItemWasMovedRemoveTheRemaining
            {
                get
                {
                    return _currentItemWasMovedRemoveTheRemaining;
                }
                set
                {
                    _currentItemWasMovedRemoveTheRemaining = value;
                    if (value == true)
                        PreviousItemWasMovedRemoveTheRemaining = true;
                }
            }

            /// <summary>
            /// Transform of the latest item that the intersection check moved. Later items that
            /// were not moved themselves are shifted by it, so the items of one block stay aligned.
            /// </summary>
            public Transform SomePreviousItemMoveTransform;

            public MoveDeleteIntersectingResult()
            {

            }

            public bool DeleteCurrent()
            {
                return false;
            }
        }

        public NoggingBlockUpdater(WallFramingManager frameManager, NoggingsManager noggingManager, FamilySymbol verticalSymbol, List<Bounding.OrientedBoundingBoxFromElements> protectionBoxesCantSecondaryVerticalStud, bool isCutOpenings, Predicate<Curve> isValidAfterMove) : base(
            frameManager, noggingManager.Settings.Settings, verticalSymbol, protectionBoxesCantSecondaryVerticalStud, isCutOpenings)
        {
            _nm = noggingManager;
            _parameterUpdater = new NoggingParametersUpdater(frameManager, noggingManager.Settings.Settings, verticalSymbol, isCutOpenings, protectionBoxesCantSecondaryVerticalStud);
            _isValidAfterMove = isValidAfterMove;
        }

        /// <summary>
        /// Runs two passes for each nogging segment: first the items whose beams are not split,
        /// then, if the profile curve has splits, the split beams. An empty list returns at once,
        /// and any exception silently stops the remaining segments.
        /// </summary>
        public void CreateUpdate(List<HorizontalFrameSegment> noggings, ArrayNoggings currentArray, NoggingBlock block)
        {
            try
            {
                if (noggings.Count == 0)
                    return;

                // Highest row number among all segments in this call, passed unchanged to every
                // parameter update. For example, rows 0, 1 and 2 give 2.
                var currentArrayMaxPlacedRowNumber = noggings.Max(x => { return x.RowNumber; });

                foreach (var nogging in noggings)
                {
                    // The block is reset before each segment because the split-stud branch of the
                    // private CreateUpdate overwrites _block with an edited clone.
                    _block = block;
                    CreateUpdate(currentArray, nogging, currentArrayMaxPlacedRowNumber);

                    if (nogging.ProfileCurve.HasSplits())
                    {
                        CreateUpdateSplit(currentArray, nogging, currentArrayMaxPlacedRowNumber);
                    }
                }
            }
            catch
            {

            }
        }

        private void CreateUpdate(ArrayNoggings currentArray, HorizontalFrameSegment segment, int currentArrayMaxPlacedRowNumber)
        {
            // A segment carrying this setting stands for a split stud. It is placed as a single
            // centred item built from the stored join item, instead of the full block definition.
            if(segment.GetSetting<Joins.CustomFramingJoins.ViewModel.ItemInJoinVm>("SplitedStudOriginalCustomItemRepresentingBeam", out var splittedStud))
            {
                MoveDeleteIntersectingResult previousItemMoveRemoveData = new MoveDeleteIntersectingResult();

                try
                {
                    // Edits are made on the object returned by CloneObjectByXml: it is centred and
                    // given zero spacing, so it lies on the segment's axis.
                    splittedStud = SerializationUtils.Serializer.CloneObjectByXml(splittedStud);
                    splittedStud.Position = Joins.CustomFramingJoins.Model.JoinItemPossition.Center;
                    splittedStud.Spacing = 0;

                    _block = ObjectCopier.CloneXML(_block);

                    // Only the first item of the definition is replaced. If the definition has no
                    // items, this throws, and the catch below continues with whatever edits had
                    // already been made.
                    _block.Block.Definition.Items.FirstOrDefault().JoinItemDefinition = splittedStud;

                    // The type comes from the stored item when it has one. Otherwise it falls back
                    // to the symbol of the original unsplit stud, and if that cannot be found the
                    // block's type is kept.
                    if(splittedStud.TypeDefinition != null)
                    {
                        _block.Block.Definition.Items.FirstOrDefault().TypeDefinition = splittedStud.TypeDefinition;
                    }
                    else
                    {
                        var originalStudSymbol = GetOriginalUnSplitStudSymbol(segment);
                        if (originalStudSymbol != null)
                        {
                            _block.Block.Definition.Items.FirstOrDefault().TypeDefinition = new SerializedTypeByDepth(originalStudSymbol);
                        }
                    }
                }
                catch
                {

                }
                // The split-stud case asks for one beam slot, while the normal branch uses the
                // block's total beam count. Items and beams are then paired by the same index.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, 1, _doc);
                List<CustomJoinItemAnalyzed> itemsToInsert = GetItemsToPlace(segment, currentArray);
                int itemCount = 0;
                
                foreach (var item in itemsToInsert)
                {
                    // Beams that have splits are left to CreateUpdateSplit. A null entry gives
                    // null here, which is not true, so that item is still placed in this pass.
                    if(segment.ProfileCurve.FramingBeamsMngr.FramingBeams[itemCount]?.HasSplits() != true)
                    {
                        item.Symbol = GetNoggingSymbolWhenSplittingElement(segment, item.Symbol);
                        // The returned move state is fed into the next item, so a move applied to
                        // one item carries over to the items after it.
                        previousItemMoveRemoveData = CreateUpdateSimpleNogging(item, itemCount, currentArray, segment, currentArrayMaxPlacedRowNumber, previousItemMoveRemoveData);
                    }
                    itemCount++;
                }
            }
            else
            {
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, _block.Block.Definition.GetTotalBeamCount(), _doc);
                List<CustomJoinItemAnalyzed> itemsToInsert = GetItemsToPlace(segment, currentArray);
                int itemCount = 0;
                MoveDeleteIntersectingResult previousItemMoveRemoveData = new MoveDeleteIntersectingResult();

                foreach (var item in itemsToInsert)
                {
                    if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[itemCount]?.HasSplits() != true)
                    {
                        item.Symbol = GetNoggingSymbolWhenSplittingElement(segment, item.Symbol);
                        previousItemMoveRemoveData = CreateUpdateSimpleNogging(item, itemCount, currentArray, segment, currentArrayMaxPlacedRowNumber, previousItemMoveRemoveData);
                    }
                    itemCount++;
                }
            }
        }

        /// <summary>
        /// Mirror of the first pass in the private CreateUpdate: the same beam-count resize and
        /// item analysis, but it only handles items whose paired beam has splits.
        /// </summary>
        private void CreateUpdateSplit(ArrayNoggings currentArray, HorizontalFrameSegment segment, int currentArrayMaxPlacedRowNumber)
        {
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, _block.Block.Definition.GetTotalBeamCount(), _doc);
            List<CustomJoinItemAnalyzed> itemsToInsert = GetItemsToPlace(segment, currentArray);
            int itemCount = 0;

            foreach (var item in itemsToInsert)
            {
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[itemCount]?.HasSplits() == true)
                {
                    item.Symbol = GetNoggingSymbolWhenSplittingElement(segment, item.Symbol);
                    CreateUpdateSplitNogging(item, itemCount, currentArray, segment, currentArrayMaxPlacedRowNumber);
                }
                itemCount++;
            }
        }

        /// <summary>
        /// Sets up the placement axes and distance converters from the nogging settings, then has
        /// CustomJoinAnalyzer place the block items from the origin. Each result carries the
        /// translations that GetInsertCurve adds to the segment's curve.
        /// </summary>
        private List<CustomJoinItemAnalyzed> GetItemsToPlace(HorizontalFrameSegment segment, ArrayNoggings currentArray)
        {
            XYZ insert0Point = XYZ.Zero;
            double joinSpaceBetweenInternalLayers = 0;
            XYZ xAxis, yAxis;

            // Items are stacked bottom to top by default. For vertical nogging stud types they are
            // stacked left to right.
            xAxis = _frame.CommonWallFrameInfo.FrameV.BottomToTop;

            if (StudTypeUtilities.IsVerticalNogging(_nm.Settings.Settings.StudsType))
            {
                xAxis = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            }

            // Converts an offset measured along the frame axis into an offset along the direction
            // actually used. Any exception returns the input distance unchanged.
            Func<double, double> offsetTypeRecalculator = (distanceInXAxis) =>
            {
                try
                {
                    if (NoggingsUpdater.IsDiagonalNoggings(_nm))
                    {
                        // vUp is the segment direction crossed with the wall normal, which gives
                        // the in-plane direction perpendicular to a diagonal nogging. Offsets
                        // measured bottom to top are re-expressed along it.
                        var vUp = segment.ProfileCurve.GetVector().CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal);
                        distanceInXAxis = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInXAxis, _frame.CommonWallFrameInfo.FrameV.BottomToTop, vUp);
                    }
                    else if (_nm?.Settings?.Settings?.RotateBySlope == false)
                    {
                        // Without slope rotation, offsets are re-expressed along the 2D vector
                        // that VectorUtils.Get2DVector returns for the x axis.
                        distanceInXAxis = PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInXAxis, xAxis, VectorUtils.Get2DVector(xAxis));
                    }
                }
                catch
                {

                }
                return distanceInXAxis;
            };

            // By default the depth direction is the wall normal. The Vertically type below
            // replaces it with global Z.
            yAxis = _frame.CommonWallFrameInfo.FrameV.Normal;

            double currentLayerWidth = _frame.GetCurrentLayerWidth();

            Func<double, double> offsetTypeRecalculatorVertical = null;

            Func<LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.CustomJoinItemWithType, FamilySymbolAndDimensionData, double> symbolSizeDistanceRecalculatorForYAxis = null;

            // In the vertical layout, depth offsets are converted from the wall normal to Z.
            // Symbol sizes along Y are measured either by Z or, with slope rotation, by the roof
            // normal.
            if (_nm?.Settings?.Settings?.ExternalInternalType == ExternalInternalType.Vertically)
            {
                yAxis = XYZ.BasisZ;

                offsetTypeRecalculatorVertical = (distanceInYAxis) =>
                {
                    return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInYAxis, _frame.CommonWallFrameInfo.FrameV.Normal, yAxis);
                };
                symbolSizeDistanceRecalculatorForYAxis = CustomBlockRotateBySlope.YPlaceByZ(xAxis, yAxis);

                if (_nm?.Settings?.Settings?.RotateBySlope == true)
                {
                    symbolSizeDistanceRecalculatorForYAxis = CustomBlockRotateBySlope.YPlaceVerticallyAsRotatedByRoofNormal(_frame.CommonWallFrameInfo.FrameV.Normal);
                }
            }
            else if (_nm?.Settings?.Settings?.RotateBySlope == false)
            {
                symbolSizeDistanceRecalculatorForYAxis = CustomBlockRotateBySlope.YPlaceByRoofNormalButElementsRotatedAsZ(xAxis, yAxis);
            }

            // The obsolete type overrides the choices above. It switches to Z offsets only when
            // the array asks for recalculation and slope rotation is on, and it installs its own
            // size formula.
            if (_nm?.Settings?.Settings?.ExternalInternalType == ExternalInternalType.ObsoleteOldNoggings)
            {
                if (currentArray.IsOffsetTypeRecalculationNeeded(_frame, _frame.GetCurrentLayerWidth())
                    && _nm.Settings.Settings.RotateBySlope)
                {
                    yAxis = XYZ.BasisZ;
                    offsetTypeRecalculatorVertical = (distanceInYAxis) =>
                    {
                        return PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(distanceInYAxis, _frame.CommonWallFrameInfo.FrameV.Normal, yAxis);
                    };
                }
                // Size along Y is the section dimension facing Y plus twice the converted half of
                // the other dimension. For example, with H = 0.3, B = 0.15 and no Rotate90, the
                // size is 0.3 + 2 × (0.075 converted). With Rotate90, B and H swap roles.
                symbolSizeDistanceRecalculatorForYAxis = (itemInJoin, fs) =>
                {
                    var distance = 0d;

                    if (itemInJoin.JoinItemDefinition.Rotate90 == false)
                    {
                        var dim = fs.H;
                        distance = dim + 2 * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(fs.B / 2, PointUtils.GetXYZWithZ(xAxis, 0).Normalize(), xAxis);
                    }
                    else
                    {
                        var dim = fs.B;
                        distance = dim + 2 * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVectorWhenBothArePerpendicular(fs.H / 2, PointUtils.GetXYZWithZ(xAxis, 0).Normalize(), xAxis);
                    }

                    return distance;
                };
                // Without slope rotation, the custom formula above is discarded in favour of the
                // roof-normal placement recalculator.
                if (_nm?.Settings?.Settings?.RotateBySlope == false)
                {
                    symbolSizeDistanceRecalculatorForYAxis = CustomBlockRotateBySlope.YPlaceByRoofNormalButElementsRotatedAsZ(xAxis, yAxis);
                }
            }

            CustomJoinAnalyzer analyser = new CustomJoinAnalyzer(_block.Block, currentLayerWidth, _doc,
                offsetTypeRecalculator, offsetTypeRecalculatorVertical);
            analyser.SetYAxisSymbolSizeRecalculator(symbolSizeDistanceRecalculatorForYAxis);
            // The origin is zero and the spacing between internal layers is 0, so item
            // translations are relative to the segment's own curve. The same axis is passed for
            // both Y arguments.
            return analyser.AnalyzeT(
               insert0Point, xAxis, yAxis, yAxis, joinSpaceBetweenInternalLayers);
        }

        /// <summary>
        /// Uses the original unsplit stud's type when the segment stores its unique id and that id
        /// resolves to a FamilySymbol. Otherwise, or on any exception, it returns the given symbol.
        /// </summary>
        private FamilySymbolAndDimensionData GetNoggingSymbolWhenSplittingElement(HorizontalFrameSegment segment, FamilySymbolAndDimensionData framingSymbol)
        {
            try
            {
                if (segment.GetSerializedSetting("SplitedStudOriginalUnsplitedStudTypeUID", out string symbolUniqueId))
                {
                    if (CollectorUtils.GetElement(_doc, symbolUniqueId) is FamilySymbol fs)
                    {
                        return new FamilySymbolAndDimensionData(fs);
                    }
                }
            }
            catch
            {

            }
            return framingSymbol;
        }

        /// <summary>
        /// Same lookup as GetNoggingSymbolWhenSplittingElement, but it returns the raw
        /// FamilySymbol, or null when the setting, the element or the cast is missing.
        /// </summary>
        private FamilySymbol GetOriginalUnSplitStudSymbol(HorizontalFrameSegment segment)
        {
            try
            {
                if (segment.GetSerializedSetting("SplitedStudOriginalUnsplitedStudTypeUID", out string symbolUniqueId))
                {
                    return CollectorUtils.GetElement(_doc, symbolUniqueId) as FamilySymbol;
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Shifts the segment's centre curve by the item's X and Y translations. It then lengthens
        /// the result to the planes at the segment's original end points, so the offset copy still
        /// reaches the end planes.
        /// </summary>
        private Curve GetInsertCurve(HorizontalFrameSegment segment, CustomJoinItemAnalyzed item)
        {
            var centerCurve = segment.ProfileCurve.GetCurve();

            return ProfileInsertLineCalculator.LengthenToPlanes(centerCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis)), segment, centerCurve.GetEndPoint(0), centerCurve.GetEndPoint(1));
        }

        /// <summary>
        /// Places one non-split block item on the beam at the same index. It removes the beam when
        /// the item cannot be placed, shares any move with later items, and returns the move state
        /// for the next item.
        /// </summary>
        private MoveDeleteIntersectingResult CreateUpdateSimpleNogging(CustomJoinItemAnalyzed item, int index, ArrayNoggings currentArray,
            HorizontalFrameSegment segment, int currentArrayMaxPlacedRowNumber, MoveDeleteIntersectingResult previousItemMoveRemoveData)
        {
            MoveDeleteIntersectingResult dataToPassToNextIteration = previousItemMoveRemoveData;
            // Only the current-item flag is cleared. The previous-item flag and the stored
            // transform persist from earlier items.
            dataToPassToNextIteration.CurrentItemWasMovedRemoveTheRemaining = false;

            try
            {
                FramingBeam currentFramingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];

                FamilyInstance fis = currentFramingBeam.GetBeam(_doc) as FamilyInstance;

                if (previousItemMoveRemoveData.DeleteCurrent())
                {
                    currentFramingBeam.RemoveAll(_doc);
                    return dataToPassToNextIteration;
                }

                // Locked beams are left in place and only reach the split-instance cleanup at the
                // end.
                if (BeamCreator.IsBeamLocked(fis) == false)
                {
                    FamilySymbol fs = item.Symbol.Symbol;
                    Curve curveToUse = GetInsertCurve(segment, item);

                    // Only straight insert curves are checked against the protection boxes and
                    // moved. Other curve types go straight to deletion handling and placement.
                    if (curveToUse is Line line)
                    {
                        Transform studCorrectionTransform;
                        // The item is moved out of a protection box by default. If the options
                        // delete other elements, the nogging itself is deleted on conflict.
                        LanmeNo.Revit.FramingExtensions4D.Classes.Bounding.ElementIntersectsBoundingBoxResolveType resolveType = Bounding.ElementIntersectsBoundingBoxResolveType.Move;

                        if(_noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType == Bounding.ElementIntersectsBoundingBoxResolveType.DeleteSelf)
                        {
                            resolveType = Bounding.ElementIntersectsBoundingBoxResolveType.Delete;
                        }

                        // The check may move the line through ref and return the correction
                        // transform. After negation, true means the item can still be placed.
                        bool intersectionResult = !Bounding.OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(_frame.Get180(), ref line,
                           _protectionBoxesDeleteOrMove,
                          fs, resolveType, out studCorrectionTransform, false, true, false);
                        // In delete mode, a placeable item is also checked against the parameter
                        // updater's protection boxes with Delete. That second call replaces the
                        // correction transform.
                        if (intersectionResult && _noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType == Bounding.ElementIntersectsBoundingBoxResolveType.DeleteSelf)
                        {
                            intersectionResult = !Bounding.OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(_frame.Get180(), ref line,
                            _parameterUpdater.ProtectionBoxesCantSecondartyVerticalStud, fs, Bounding.ElementIntersectsBoundingBoxResolveType.Delete,
                           out studCorrectionTransform, false, true, false);
                        }

                        // An item that cannot be placed has its beam and related elements removed,
                        // and processing moves on to the next item.
                        if (!intersectionResult)
                        {
                            currentFramingBeam.RemoveAll(_doc);
                            return dataToPassToNextIteration;
                        }
                        else if (studCorrectionTransform != null)
                        {
                            // A moved line must also pass the caller's predicate; otherwise the
                            // beam is removed.
                            if (_isValidAfterMove != null && !_isValidAfterMove(line))
                            {
                                currentFramingBeam.RemoveAll(_doc);
                                return dataToPassToNextIteration;
                            }

                            dataToPassToNextIteration.SomePreviousItemMoveTransform = studCorrectionTransform;
                            dataToPassToNextIteration.CurrentItemWasMovedRemoveTheRemaining = true;
                        }
                        else if(previousItemMoveRemoveData.SomePreviousItemMoveTransform != null)
                        {
                            line = line.CreateTransformed(previousItemMoveRemoveData.SomePreviousItemMoveTransform) as Line;
                        }

                        // After any correction, per-beam stud move settings adjust the line along
                        // the frame's left-to-right direction.
                        curveToUse = MoveStudService.MoveStudLineIfHasSettings(line, currentFramingBeam, _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    }

                    // A beam marked for deletion is deleted here, and nothing is created for it.
                    if (DeleteStudService.DeleteStudIfHasDeleteSetting(currentFramingBeam, _doc, segment.ProfileCurve))
                    {
                        return dataToPassToNextIteration;
                    }

                    // An existing instance has its location curve reassigned. A missing one is
                    // created and stored back into the same index, so later passes find it.
                    if (fis != null)
                    {
                        if (BeamCreator.IsBeamLocked(fis) == false)
                        {
                            UtilsWallPlus.AssignLocationCurve(fis, curveToUse, fs, segment.ProfileCurve.FramingBeamsMngr, _disallowJoins);
                        }
                    }
                    else
                    {
                        fis = BeamCreator.CreateBeam(_frame.GetCreateBeamData(),
                            _frameHost.UniqueId,
                            _doc, fs, FrameManager.FrameHostLevel, curveToUse,
                            _disallowJoins, false, "");

                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(fis, "");
                    }

                    // Parameters are written for both new and existing instances, using the final
                    // curve and the highest row number.
                    _parameterUpdater.UpdateSetParametersValues(item, currentArray, fis, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index], _frameHostSideBoxes,
                       segment, _copySlope, _setLeftRightParameters, _isLeft, _isRight, curveToUse,
                       currentArrayMaxPlacedRowNumber);
                }

                // Locked instances still trigger removal of the original stud when a split
                // instance has been updated.
                if (BeamCreator.IsBeamLocked(fis))
                {
                    DeleteOriginalStudIfSplitInstanceIsUpdated(fis);
                }
            }
            catch
            {

            }

            return dataToPassToNextIteration;
        }

        /// <summary>
        /// Rebuilds a split beam as separate instances, one per piece. The unsplit instance is
        /// deleted and each surviving piece is positioned, checked, given parameters and joined at
        /// its ends.
        /// </summary>
        void CreateUpdateSplitNogging(CustomJoinItemAnalyzed item, int index, ArrayNoggings currentArray, HorizontalFrameSegment segment, int currentArrayMaxPlacedRowNumber)
        {
            try
            {
                FramingBeam currentFramingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];

                FamilyInstance fsMain = currentFramingBeam.GetBeam(_doc) as FamilyInstance;

                if (fsMain != null)
                {
                    DocumentUtils.DeleteElement(fsMain);
                }

                // The segment's curve is swapped for each piece so GetInsertCurve offsets that
                // piece. The finally block restores the original curve even if an exception
                // occurs.
                var originalCurve = segment.ProfileCurve.GetCurve();

                try
                {
                    foreach (var splittedBeam in currentFramingBeam.SplittedBeams)
                    {
                        FamilyInstance fis = splittedBeam.GetBeam(_doc) as FamilyInstance;

                        if(DeleteStudService.DeleteStudIfHasDeleteSetting(splittedBeam, _doc, segment.ProfileCurve, onlyFramingBeam: true) == false)
                        {
                            segment.ProfileCurve.SetCurve(splittedBeam.LocationCurve.GetLine());

                            FamilySymbol fs = item.Symbol.Symbol;

                            Line curveToUse = segment.ProfileCurve.GetLine();

                            // This replaces the profile line read just above. If the insert curve
                            // is not a Line, the result is null and the intersection check is
                            // skipped.
                            curveToUse = GetInsertCurve(segment, item) as Line;

                            curveToUse = MoveStudService.MoveStudLineIfHasSettings(curveToUse, splittedBeam, _frame.CommonWallFrameInfo.FrameV.LeftToRight);

                            if (fis != null)
                            {
                                if (BeamCreator.IsBeamLocked(fis) == false)
                                {
                                    UtilsWallPlus.AssignLocationCurve(fis, curveToUse, fs, segment.ProfileCurve.FramingBeamsMngr, _disallowJoins);
                                }
                            }
                            else
                            {
                                fis = BeamCreator.CreateBeam(_frame.GetCreateBeamData(),
                                    _frameHost.UniqueId,
                                    _doc, fs, FrameManager.FrameHostLevel, curveToUse,
                                    _disallowJoins, false, "");

                                // A newly created instance is attached to the split piece rather
                                // than to the parent FramingBeam.
                                splittedBeam.Initalize(fis, "");
                            }


                            if (fis != null)
                            {
                                if (curveToUse != null)
                                {
                                    Line lineToCheck = curveToUse;

                                    // Here the result is not negated: true means the piece
                                    // conflicts and the check could not resolve it. The resolve
                                    // type comes from the frame's tool settings, not the nogging
                                    // options.
                                    bool intersectionResult = Bounding.OrientedBoundingBoxFromElements.IsIntersectingAndCantFix(_frame.Get180(), ref lineToCheck,
        _protectionBoxesDeleteOrMove,
        fs, _frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType, false, false);

                                    // A conflicting piece is removed, and the loop moves to the
                                    // next piece without writing parameters.
                                    if (intersectionResult == true)
                                    {
                                        splittedBeam.RemoveAll(_doc);
                                        continue;
                                    }
                                }

                                _parameterUpdater.UpdateSetParametersValues(item, currentArray, fis, currentFramingBeam, _frameHostSideBoxes,
                                   segment, _copySlope, _setLeftRightParameters, _isLeft, _isRight, curveToUse,
                                   currentArrayMaxPlacedRowNumber, splittedBeam);

                                // A start without split info is the segment's real start, so it
                                // gets the segment's join data, and its flange only when there is
                                // no join target.
                                if (splittedBeam.HasStartSplitInfo() == false)
                                {
                                    if (segment.JoinsToOnStart == null)
                                    {
                                        BeamCreator.SetStartFlange(fis, segment.StartFlange);
                                    }
                                    BeamCreator.SetStartData(fis, segment.JoinsToOnStart, apply: true, copySlope: false, setLeftRightParameters: false, isLeft: false, isRight: false, ignoreJoinSelectionAbility: true);
                                }
                                else
                                {
                                    // A start created by a split is a cut: after regeneration its
                                    // join data, flange and start slope angle are cleared and it
                                    // is marked as split.
                                    DocumentRefreshUtils.RegenerateDocument(_doc);

                                    BeamCreator.SetStartData(fis, null, apply: true, copySlope: false, setLeftRightParameters: false, isLeft: false, isRight: false, ignoreJoinSelectionAbility: true);
                                    BeamCreator.SetStartFlange(fis, 0);
                                    Utils.FramingParameterUtils.SetParameterValue(fis, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, 0);
                                    BeamCreator.SetBeamStartIsSplited(fis);
                                }

                                // Same rule at the end. Unlike the start, the end data call does
                                // not pass ignoreJoinSelectionAbility.
                                if (splittedBeam.HasEndSplitInfo() == false)
                                {
                                    if (segment.JoinsToOnEnd == null)
                                    {
                                        BeamCreator.SetEndFlange(fis, segment.endFlange);
                                    }

                                    BeamCreator.SetEndData(fis, segment.JoinsToOnEnd, apply: true, copySlope: false, setLeftRightParameters: false, isLeft: false, isRight: false);
                                }
                                else
                                {
                                    DocumentRefreshUtils.RegenerateDocument(_doc);

                                    BeamCreator.SetEndData(fis, null, apply: true, copySlope: false, setLeftRightParameters: false, isLeft: false, isRight: false);
                                    BeamCreator.SetEndFlange(fis, 0);
                                    Utils.FramingParameterUtils.SetParameterValue(fis, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, 0);
                                    BeamCreator.SetBeamEndIsSplited(fis);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    segment.ProfileCurve.SetCurve(originalCurve);
                }
            }
            catch
            {

            }
        }

    }
}
