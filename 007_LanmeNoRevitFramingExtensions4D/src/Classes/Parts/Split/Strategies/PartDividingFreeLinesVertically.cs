/*
 * Builds the vertical and horizontal split lines that cut a wall part into sheathing sheets, as a
 * strategy that places free lines at sheet-width steps rather than only on studs. SplitVertically
 * gathers every vertical division into the inherited _verticalDivisionCurves list in a fixed
 * order: optional edge lines, custom first and last sheet splits, opening-side splits, then either
 * width-stepped lines or lines at beams flagged with the SplitPart parameter, then ridge lines and
 * SmartWalls lines. GenerateHorizontalSplitLines does the same for horizontal lines when the
 * split-parameter option is on and otherwise defers to the base strategy.
 * ChangePointsIsExternalSplitsExistsInCurrentRange snaps a stepped sheet edge onto an opening-side
 * split lying inside that sheet.
 */
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.Model;
using LanmeNo.Wpf.Extensions;
using Autodesk.Revit.DB.Structure;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using GeometryUtils = LanmeNo.ElementUtils.GeometryUtils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Strategy that inherits the stud-attached split behaviour and overrides vertical splitting
    /// with sheet-width stepping, plus horizontal splitting by beams flagged with the SplitPart
    /// parameter.
    /// </summary>
    public class PartDividingFreeLinesVertically : PartDividingAttachToStuds
    {
        public PartDividingFreeLinesVertically(SplitLinesGenerator splitLinesGenerator, FramingHost frameHost, List<SplitByFrame> splitByFrames, PartOrSheathingConfiguration sheathingConfig,
            PartJoinInfo partJoinInfo, List<SplittingCurve> openingProfileSplitCurves, PartSplitter.SplitPriorityMode splitPriority, Func<SheathingOpeningType,
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings> getOpeningSettings) : base(splitLinesGenerator, frameHost,
            splitByFrames, sheathingConfig, partJoinInfo, openingProfileSplitCurves, splitPriority, getOpeningSettings) { }



        /// <summary>
        /// Adds every vertical division line for one row of the part to the shared
        /// _verticalDivisionCurves field and returns that same list, so curves added earlier by
        /// other calls stay in the result.
        /// </summary>
        protected override List<SplittingCurve> SplitVertically(Part part, TwoBoundingPlanes bp)
        {
            var oldRotateSide = this.sheathingLayout.HorizontalSheatingPlacementDirection;
            // Rows alternate by their index in the original element, so indices 1, 3, 5 count as
            // second rows and can get the first-sheet overlap offset in GenerateSplitLines.
            var isSecondRow = bp.IndexOfThisElementInOriginal % 2 == 1;
            // When the first row is not meant to hold complete sheets, the placement side is
            // flipped from start to end, or the reverse, only for the GetDirection call, so the
            // layout is measured from the opposite side; Both is left unchanged.
            if (!this.sheathingLayout.CompleateSheetsinFirstRow)
            {
                if (this.sheathingLayout.HorizontalSheatingPlacementDirection == HorizontalSheathingDirection.FromStart)
                {
                    this.sheathingLayout.HorizontalSheatingPlacementDirection = HorizontalSheathingDirection.FromEnd;
                }
                else if (this.sheathingLayout.HorizontalSheatingPlacementDirection == HorizontalSheathingDirection.FromEnd)
                {
                    this.sheathingLayout.HorizontalSheatingPlacementDirection = HorizontalSheathingDirection.FromStart;
                }
            }
            GetDirection(out var usedReverseDirection, out var direction, out var isDoorPoile);

            // The original placement side is restored straight after GetDirection, so the shared
            // layout settings are not left flipped for later rows or later calls.
            if (!this.sheathingLayout.CompleateSheetsinFirstRow)
            {
                this.sheathingLayout.HorizontalSheatingPlacementDirection = oldRotateSide;
            }
            // Takes the two extreme points of the part along the chosen direction, measured in the
            // frame plane, and these two points bound all the stepping below.
            var hasPointsFromStart = GeometryUtils.ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(
                part, direction,
                FrameV.Normal, FrameV.BottomToTop, out var pointFromStart, out var pointFromEnd);
            var currentDivisionPositionFromStart = pointFromStart;
            var currentDivisionPositionFromEnd = pointFromEnd;
            var intersectionLineFromStart = bp.GetLineBetweenBounds(currentDivisionPositionFromStart);
            var intersectionLineFromEnd = bp.GetLineBetweenBounds(currentDivisionPositionFromEnd);
            // The untouched extreme points are kept because the width stepping and the SmartWalls
            // call must start from the real part edge, even after custom first and last sheet
            // sizes move the working positions.
            var originalDivideStartPoint = currentDivisionPositionFromStart;
            var originalDivideEndPoint = currentDivisionPositionFromEnd;


            // Optional line exactly on the starting edge of the part.
            if (this.sheathingLayout.SpecialStartEndSplitLines)
            {
                this.AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(currentDivisionPositionFromStart)));
            }

            var hasApredefinedSplitPositionFromStart = this.HasPreDefinedSplitPositionByStudNumberOrOffsetStart(bp, isDoorPoile);
            var hasApredefinedSplitPositionFromEnd = this.HasPreDefinedSplitPositionByStudNumberOrOffsetEnd(isDoorPoile);
            if (hasApredefinedSplitPositionFromStart)
            {
                // A returned distance of -1 is treated as no custom first sheet, and
                // firstSheetIsCustomSize records the result in a field for other members to read.
                var splitDistance = this.GetFirstSheetDelta(direction, currentDivisionPositionFromStart,
                    this.frameVerticals, isDoorPoile);
                this.firstSheetIsCustomSize = !DoubleUtilities.IsDoublesEqual(splitDistance, -1);
                if (firstSheetIsCustomSize)
                {
                    // The working start moves inward by the custom distance, e.g. a start at 0
                    // with a distance of 1.2 along the direction puts the split line at 1.2.
                    currentDivisionPositionFromStart = currentDivisionPositionFromStart + direction * splitDistance;
                    intersectionLineFromStart = bp.GetLineBetweenBounds(currentDivisionPositionFromStart);
                    this.AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromStart, null, "CustomSplit"));
                }
            }

            if (hasApredefinedSplitPositionFromEnd)
            {
                // Same as the start side, but the distance is applied against the direction, e.g.
                // an end at 6.0 with a distance of 0.8 gives a split at 5.2.
                var splitDistance = this.GetLastSheetDelta(direction, currentDivisionPositionFromEnd, isDoorPoile);
                if (!DoubleUtilities.IsDoublesEqual(splitDistance, -1))
                {
                    currentDivisionPositionFromEnd = currentDivisionPositionFromEnd + direction.Negate() * splitDistance;
                    intersectionLineFromEnd = bp.GetLineBetweenBounds(currentDivisionPositionFromEnd);
                    this.AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromEnd, null, "CustomSplit"));
                }
            }

            // Opening-side splits are added before stepping, because both GenerateSplitLines and
            // the SmartWalls check below look for curves tagged SplitOnOpeningSide in the
            // collected list.
            this.AddSplitsOnOpeningSide(bp, currentDivisionPositionFromStart, currentDivisionPositionFromEnd, direction);
            // ako split paramter nema tu opciju
            if (!this.sheathingLayout.VerticalSplitByElementSplitParameter)
            {
                // Width-based stepping gets the original edge points, while the split-parameter
                // branch below uses the positions already moved by custom sheet sizes.
                GenerateSplitLines(isSecondRow,
       originalDivideStartPoint,
         direction,
           originalDivideEndPoint,
          intersectionLineFromStart,
             intersectionLineFromEnd);
            }
            else
            {
                // Lines come from studs or beams whose SplitPart parameter is true instead of from
                // sheet widths.
                this.AddSplitsByBeamParameter(bp, currentDivisionPositionFromStart, currentDivisionPositionFromEnd, direction);
            }

            // Optional line exactly on the ending edge of the part.
            if (this.sheathingLayout.SpecialStartEndSplitLinesEnd)
            {
                this.AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(currentDivisionPositionFromEnd)));
            }

            if (this.sheathingLayout.SplitBySteepedTopRidge)
            {
                // Top outline segments parallel to bottom-to-top are the vertical steps of a
                // stepped top edge, and a full-height split is placed at the start point of each.
                var ridgelines = PartAnalyzer.GetPartProfileCurveModel(part, this.FrameV)
                    .TopCurves
                    .Where(x => x.AreParallel(this.FrameV.BottomToTop)).ToList();
                ridgelines
                    .ForEach(x => this.AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(x.GetEndPoint(0)), hasTag: "SteepedTopRidge")));
            }

            if (this.sheathingLayout.SplitBySteepedBottomRidge)
            {
                // Same as the top ridge, using vertical segments of the bottom outline.
                var ridgelines = PartAnalyzer.GetPartProfileCurveModel(part, this.FrameV)
                    .BottomCurves
                    .Where(x => x.AreParallel(this.FrameV.BottomToTop)).ToList();
                ridgelines
                    .ForEach(x => this.AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(x.GetEndPoint(0)), hasTag: "SteepedBottomRidge")));
            }

            // SmartWalls opening splits are asked for only when no opening-side split has been
            // collected, so openings are not split twice.
            bool addSplitsOnSmartWallsOpenings = this._verticalDivisionCurves.All(x => x.Tag != "SplitOnOpeningSide");
            var smartWallsDivisionCurves = this._smartWallsIntegration.SplitBySmartWallsSettings(part,
                originalDivideStartPoint, intersectionLineFromStart, this.additionalOpeningOffset, addSplitsOnSmartWallsOpenings);
            smartWallsDivisionCurves.ForEach(AddVerticalDivisionLine);
            return _verticalDivisionCurves;
        }


        /// <summary>
        /// Uses the split-parameter horizontal lines when the layout asks for them, otherwise the
        /// base strategy decides; the opening lines are appended only when
        /// addHorizontalOpeningSplitLines is true.
        /// </summary>
        protected override List<SplittingCurve> GenerateHorizontalSplitLines(Part part, TwoBoundingPlanes bpWidth, out List<SplittingCurve> shortHorizontalSplits, bool addHorizontalOpeningSplitLines = true)
        {

            if (this.sheathingLayout.HorizontalSplitByElementSplitParameter)
            {
                var splitLines = this.GenerateHorizontalSplitLinesBySplitParameter(part, bpWidth, this.FrameV,
                    this.sheathingLayout.SpecialStartEndSplitLines, this.sheathingLayout.SpecialStartEndSplitLinesEnd , out shortHorizontalSplits);
                if (addHorizontalOpeningSplitLines)
                {
                    splitLines.AddRange(this.GenerateHorizontalOpeningSplitLines());
                }
                return splitLines;
            }

            return base.GenerateHorizontalSplitLines( part, bpWidth,out shortHorizontalSplits, addHorizontalOpeningSplitLines);
        }

        /// <summary>
        /// Collects horizontal split lines at beams flagged with SplitPart, plus optional lines on
        /// the bottom and top edges. shortHorizontalSplits is filled only by the new N-round
        /// algorithm, and on any exception the method returns whatever lines it had collected
        /// before the failure.
        /// </summary>
        private List<SplittingCurve> GenerateHorizontalSplitLinesBySplitParameter(Part part, TwoBoundingPlanes bp, FrameVectorBase frameVectors,
            bool addFirstSplitLine, bool addLastSplitLine, out List<SplittingCurve> shortHorizontalSplits)
        {
            shortHorizontalSplits = new List<SplittingCurve>();
            var splitLines = new List<SplittingCurve>();
            try
            {
                var resultBeams = new List<LineBeamAndSegmentUID>();
                // Horizontal lines and beams are gathered from every frame attached to the split,
                // so beams of several frames can split one part.
                foreach (var splitByFrame in this._splitByFrames)
                {
                    List<LineBeamAndSegmentUID> horizontalBeamsFilter = splitByFrame.Frame
                        .GetHorizontalLinesAndBeams(this.dld,
                            true, true, false,
                            true);
                    resultBeams.AddRange(horizontalBeamsFilter);
                }

                // Only segments that have a beam and whose SplitPart parameter reads true become
                // split candidates.
                var resultHorizontals = resultBeams.FindAll(x => x.SegmentBeam != null
                    && x.SegmentBeam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.SplitPart));
                var LeftToRight = this.GetLeftToRightDirection();
                // Keeps segments running left-to-right in either sense; sloped or vertical members
                // are dropped.
                resultHorizontals = resultHorizontals
                    .Where(x => x.SegmentLine.Direction.IsVectorsEqualAnySide(LeftToRight))
                    .ToList();
                //split only if curve is on border or crossing the part bounds
                if (!PartSplitter.NewNRoundSplitingAlgorithm && this.sheathingLayout.SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds)
                {
                    // The legacy algorithm can narrow the candidates to beams crossing or lying on
                    // the part bounds, ranked by the split priority mode.
                    resultHorizontals = new SplitChecker().FirstRoundSplitFilterBeamsWithSplitParameter(
                       resultHorizontals, bp, _splitPriority);
                }

                var bottomToTopDirection = frameVectors.BottomToTop;

                // The bottom-most and top-most points of the part along bottom-to-top set the
                // range a beam must fall in.
                var hasPointsBottomToTop = GeometryUtils.ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(
                    part, bottomToTopDirection,
                    frameVectors.Normal, bottomToTopDirection, out var bottomMostPoint, out var topMostPoint);
                var firstIntersectionLine = bp.GetLineBetweenBounds(bottomMostPoint);
                if (addFirstSplitLine)
                {
                    splitLines.Add(new SplittingCurve(firstIntersectionLine, hasTag: "HoriznotalSplit"));
                }


                // Legacy path: each beam start point, taken in bottom-to-top order, is turned into
                // a copy of the bottom line shifted up to that height.
                if (!PartSplitter.NewNRoundSplitingAlgorithm)
                {
                    var points = resultHorizontals.Select(x => x.SegmentLine.GetEndPoint(0)).ToList();
                    points.Sort(new XYZ_ByDirectionComparer(FrameV.BottomToTop));
                    foreach (var point in points)
                    {

                        // A beam is used only if its start point lies above the bottom-most point
                        // and below the top-most point along bottom-to-top.
                        if (VectorUtils.IsVectorPointingToSide(bottomMostPoint.GetVector(point), frameVectors.BottomToTop, 0)
                           && VectorUtils.IsVectorPointingToSide(topMostPoint.GetVector(point), frameVectors.BottomToTop.Negate()))
                        {
                            // E.g. a bottom point at height 0 and a beam start at 1.25 give a
                            // distance of 1.25, and the bottom line is translated 1.25 up.
                            var distance = bottomMostPoint.GetDistance(point, frameVectors.BottomToTop);
                            var forOffsetTransform = Transform.CreateTranslation(bottomToTopDirection * distance);
                            var divisionItem = firstIntersectionLine.CreateTransformed(forOffsetTransform);

                            // The source beam segment is found again by its start point and
                            // attached as the location curve of the split.
                            var foundSegmentBeam = resultHorizontals.
                                FirstOrDefault(x => x.SegmentLine.GetEndPoint(0).IsTwoPointsEqual(point));
                            Curve locationSegmentBeam = null;
                            if (foundSegmentBeam != null)
                            {
                                locationSegmentBeam = foundSegmentBeam.SegmentLine;
                            }

                            splitLines.Add(new SplittingCurve(divisionItem, locationSegmentBeam, hasTag: "HoriznotalSplit"));
                        }
                    }
                }
                else
                {
                    // New algorithm: lines are lengthened where they meet the outer profile, and
                    // lines that do not meet it are returned separately in shortHorizontalSplits
                    // instead of the main list.
                    var resultCurves = _splitLinesGenerator.GenerateLengthenIfIntersectsOuterProfile(resultHorizontals);
                    resultCurves.ForEach(x => x.Tag = "HoriznotalSplit");
                    shortHorizontalSplits = resultCurves.FindAll(x => !x.IntersectsOuterProfile);
                    resultCurves.RemoveAll(x => !x.IntersectsOuterProfile);
                    splitLines.AddRange(resultCurves);
                }

                // Optional line on the top edge, mirroring the bottom edge line above.
                if (addLastSplitLine)
                {
                    splitLines.Add(new SplittingCurve(bp.GetLineBetweenBounds(topMostPoint), hasTag: "HoriznotalSplit"));
                }
            }
            catch { }
            return splitLines;
        }



        /// <summary>
        /// Steps sheet-width split lines from the start edge, or from both edges at once when the
        /// placement direction is Both, until the remaining length runs out. Each new line is added
        /// through AddVerticalDivisionLine, and it returns at once when SmartWalls turns off
        /// division by framing part dimensions.
        /// </summary>
        private void GenerateSplitLines(bool isSecondRow,
            XYZ currentDivisionPositionFromStart,
            XYZ direction,
            XYZ currentDivisionPositionFromEnd,
            Curve intersectionLineFromStart,
            Curve intersectionLineFromEnd)
        {
            if (!_smartWallsIntegration.IsGenerateDivisionsByFramingPartDimensionsEnabled()) return;
            var counter = 0;         
                
            // If the sheet dimensions already include gaps, no extra gap is added; otherwise the
            // layout's vertical gap is passed to the width calculation.
            var sheathingGap = this.sheathingConfig.GetSheathingDimensions().IncludeGaps ? 0 : this.sheathingLayout.VerticalGap;
            var width = 0.0;
            width = this.sheetDimensions.GetWidth(sheathingGap);

            // Opening-side splits sorted along the stepping direction; stepped sheets may end on
            // these instead of at full width.
            var exsistingSplits = this._verticalDivisionCurves
                 .FindAll(x => x.Tag == "SplitOnOpeningSide")
                  .OrderBy(x => x.SplitCurve, new CurveByDirectionComparer(direction, false))
                  .ToList();

            var horizontalOffset = this.sheathingLayout.HorizontalDivisionOffset;

            // The second-row overlap applies only when sheets run perpendicular to studs or
            // joists.
            var secondRowOffset = this.sheathingLayout.PerpendicularToStudJoist
                ? this.sheathingLayout.SecondRowOverlapDistance
                : 0.0;
            // One-sided placement: lines are placed from the start edge toward the end edge only.
            if (this.sheathingLayout.HorizontalSheatingPlacementDirection != HorizontalSheathingDirection.Both)
            {
                while (true)
                {
                    // The first sheet of a second row is shortened to stagger the joints, e.g. an
                    // overlap of 0.6, offset 0 and gap 0.01 give a first width of 0.605.
                    if (isSecondRow && counter == 0 && secondRowOffset != 0)
                    {
                        width = secondRowOffset + horizontalOffset + sheathingGap / 2;
                    }
                    else
                    {
                        // The first sheet is sized with half a gap and later sheets with the full
                        // gap; a non-zero horizontal offset replaces the first sheet width
                        // entirely.
                        width = this.sheetDimensions.GetWidth(counter == 0 ? sheathingGap / 2 : sheathingGap);
                        if (counter == 0 && !DoubleUtilities.IsZero(horizontalOffset))
                        {
                            width = horizontalOffset;
                        }
                    }

                    // A zero width adds no line for this pass, and the counter still advances, so
                    // the next pass uses the regular sheet width.
                    if (!DoubleUtilities.IsDoublesEqual(width, 0.0))
                    {
                        var forNextDistance = currentDivisionPositionFromStart + direction * width;

                        // provjeravam da li isti split vec postoji
                        forNextDistance = ChangePointsIsExternalSplitsExistsInCurrentRange(exsistingSplits, currentDivisionPositionFromStart, forNextDistance, direction, ref width);

                        // The line is placed only while the new edge stays short of the end edge
                        // by more than Revit's short curve tolerance; otherwise stepping stops,
                        // e.g. a 3.0 part with 1.2 sheets gets lines at 1.2 and 2.4 and stops at
                        // 3.6.
                        var plus = PointUtils.GetDistanceWithSign(forNextDistance, currentDivisionPositionFromEnd, direction);
                        if (plus > 0 && plus > dld.Application.ShortCurveTolerance)
                        {
                            // The previous line is moved by width rather than rebuilt, so each new
                            // line keeps the bounds and orientation of the starting line.
                            var forOffsetTransform = Transform.CreateTranslation(direction * width);
                            intersectionLineFromStart = intersectionLineFromStart.CreateTransformed(forOffsetTransform);
                            this.AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromStart));
                            currentDivisionPositionFromStart = forNextDistance;
                        }
                        else
                        {
                            break;
                        }
                    }

                    counter++;
                }
            }
            else
            {
                // Both-sided placement: each pass places one line from the start side and one from
                // the end side, moving inward.
                while (true)
                {
                    var shouldstop = false;
                    if (isSecondRow && counter == 0 && secondRowOffset != 0)
                    {
                        width = secondRowOffset + horizontalOffset + sheathingGap / 2;
                        // A zero first width on a second row skips both sides for this pass only.
                        shouldstop = DoubleUtilities.IsDoublesEqual(width, 0);
                    }
                    else
                    {
                        width = this.sheetDimensions.GetWidth(counter == 0 ? sheathingGap / 2 : sheathingGap);
                        if (counter == 0 && !DoubleUtilities.IsZero(horizontalOffset))
                        {
                            width = horizontalOffset;
                        }
                    }

                    if (!shouldstop)
                    {
                        var forNextDistance = currentDivisionPositionFromStart + direction * width;

                        // provjeravam da li isti split vec postoji
                        forNextDistance = ChangePointsIsExternalSplitsExistsInCurrentRange(exsistingSplits, currentDivisionPositionFromStart, forNextDistance, direction, ref width);

                        var plus = PointUtils.GetDistanceWithSign(forNextDistance, currentDivisionPositionFromEnd, direction);
                        // With both checks, a start line is placed whenever the distance left to
                        // the end position is positive.
                        var shouldCreateStartSplit = plus > this.sheetDimensions.GetWidth(sheathingGap);
                        if ((!shouldCreateStartSplit) && plus > 0) shouldCreateStartSplit = true;
                        if (shouldCreateStartSplit)
                        {
                            var forOffsetTransform = Transform.CreateTranslation(direction * width);
                            intersectionLineFromStart = intersectionLineFromStart.CreateTransformed(forOffsetTransform);
                            this.AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromStart));
                            currentDivisionPositionFromStart = forNextDistance;
                        }

                        // The width is recomputed with the same rules, because width may have been
                        // shortened by snapping on the start side.
                        if (isSecondRow && counter == 0 && secondRowOffset != 0)
                        {
                            width = secondRowOffset + horizontalOffset + sheathingGap / 2;
                        }
                        else
                        {
                            width = this.sheetDimensions.GetWidth(counter == 0 ? sheathingGap / 2 : sheathingGap);
                            if (counter == 0 && !DoubleUtilities.IsZero(horizontalOffset))
                            {
                                width = horizontalOffset;
                            }
                        }

                        // The end-side candidate moves against the direction from the current end
                        // position.
                        var toStart = currentDivisionPositionFromEnd + direction.Negate() * width;

                        // provjeravam da li isti split vec postoji
                        toStart = ChangePointsIsExternalSplitsExistsInCurrentRange(exsistingSplits,
                            currentDivisionPositionFromEnd, toStart, direction.Negate(), ref width);

                        // Measures how far the end candidate still lies beyond the current start
                        // position, looking back from the end.
                        var distanceBetween = PointUtils.GetDistanceWithSign(toStart, currentDivisionPositionFromStart, direction.Negate());
                        var shouldCreateEndSplit = distanceBetween > this.sheetDimensions.GetWidth(sheathingGap);
                        if ((!shouldCreateEndSplit) && distanceBetween > 0) shouldCreateEndSplit = true;
                        if (shouldCreateEndSplit)
                        {
                            var forOffsetTransform = Transform.CreateTranslation(direction.Negate() * width);
                            intersectionLineFromEnd = intersectionLineFromEnd.CreateTransformed(forOffsetTransform);
                            this.AddVerticalDivisionLine(new SplittingCurve(intersectionLineFromEnd));
                            currentDivisionPositionFromEnd = toStart;
                        }

                        // Stepping stops as soon as either side has no room left, so the last
                        // middle sheet takes whatever length remains.
                        if (shouldCreateStartSplit == false || shouldCreateEndSplit == false)
                        {
                            break;
                        } 
                    }

                    counter++;
                }
            }
        }

        /// <summary>
        /// Looks for an external split whose start point lies between the current position and the
        /// proposed next position along the direction. If one is found, its point is returned and
        /// splitDistance becomes the distance to it, e.g. current 0, proposed 1.2 and an opening
        /// split at 0.9 return 0.9 with splitDistance 0.9; otherwise the proposed point is returned
        /// and splitDistance is left unchanged.
        /// </summary>
        private XYZ ChangePointsIsExternalSplitsExistsInCurrentRange(List<SplittingCurve> externalSplits,
            XYZ currendDivisionPossitionFromStart,
            XYZ nextDivisionPossitionFromStart,
            XYZ direction,
            ref double splitDistance)
        {
            if (externalSplits.Any())
            {
                var
                    foundedSplitInRange = externalSplits.FirstOrDefault(x =>
                    currendDivisionPossitionFromStart.GetVector(x.SplitCurve.GetEndPoint(0)).IsVectorPointingToSide(direction)
                    && x.SplitCurve.GetEndPoint(0).GetVector(nextDivisionPossitionFromStart).IsVectorPointingToSide(direction));
                if (foundedSplitInRange != null)
                {
                    var foundedSplitPotion = foundedSplitInRange.SplitCurve.GetEndPoint(0);
                    splitDistance = currendDivisionPossitionFromStart.GetDistance(foundedSplitPotion, direction);
                    return foundedSplitPotion;
                }
            }
            return nextDivisionPossitionFromStart;
        }
        

        /// <summary>
        /// Rebuilds the frameVerticals field from every frame and adds a vertical split at each
        /// flagged stud or beam lying between the two working positions. Because the field is
        /// cleared here, GetFirstSheetDelta in SplitVertically reads it before this call, and any
        /// exception is swallowed, leaving the lines added so far.
        /// </summary>
        private void AddSplitsByBeamParameter(TwoBoundingPlanes bp, XYZ divideStartPoint, XYZ divideEndPoint, XYZ direction)
        {
            try
            {
                this.frameVerticals.Clear();

                foreach (var splitByFrame in this._splitByFrames)
                {
                    // Fetch settings include copied and external frame elements and built-in-place
                    // opening elements before the layout adjusts them.
                    FetchVerticalLinesAndBeamsSettings fetchBeamSettings = FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings(true);
                    fetchBeamSettings.CopiedAndExternalElementsInFrame = true;
                    fetchBeamSettings.OpeningSettings.DontTakeBuildInPlace = false;
                    fetchBeamSettings = PartSplittingStrategyBase.GetFetchBeamsFromFrameSettings(fetchBeamSettings, this.sheathingLayout);
                    // Settings near openings include the innermost element to each opening, the
                    // elements after it and rotated T elements.
                    var initialSettings = new SheathigNearOpeningsSettings();
                    initialSettings.BottomToTopDirection = FrameV.BottomToTop;
                    initialSettings.IncludeElementMostInsideToOpening = true;
                    initialSettings.IncludeElementsAfterMostInsideToOpening = true;
                    initialSettings.IncludeTRotatedElement = true;
                    frameVerticals.AddRange(splitByFrame.Frame.GetVerticalLinesAndBeams(
                        this.dld, initialSettings,
                        fetchBeamSettings, includeMiddleStuds: true));
                }

                // Only verticals that have a beam whose SplitPart parameter is true produce
                // splits.
                var resultBeams = frameVerticals.FindAll(x => x.SegmentBeam != null
                && x.SegmentBeam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.SplitPart));
                if (!PartSplitter.NewNRoundSplitingAlgorithm)
                {
                    foreach (var verticalBeam in resultBeams)
                    {
                        if (verticalBeam.SegmentLine != null)
                        {
                            var relevantPoint = verticalBeam.SegmentLine.GetEndPoint(0);
                            // The beam start point must lie past the start position and before the
                            // end position along the direction.
                            if (VectorUtils.IsVectorPointingToSide(divideStartPoint.GetVector(relevantPoint), direction)
                        && VectorUtils.IsVectorPointingToSide(divideEndPoint.GetVector(relevantPoint), direction.Negate()))
                            {
                                var intersectionLine = bp.GetLineBetweenBounds(relevantPoint);

                                // for not crossing curved segmentLines with split parameters 
                                if (intersectionLine != null)
                                {
                                    Curve locationCurve = null;
                                    // The beam's location curve is attached only when splitting is
                                    // limited to curves crossing or lying on the part bounds.
                                    if (sheathingLayout.SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds)
                                    {
                                        locationCurve = LocationUtils.GetLocationCurveCurve(verticalBeam.SegmentBeam);
                                    }
                                    AddVerticalDivisionLine(new SplittingCurve(intersectionLine, locationCurve));
                                }
                            }
                            
                        }
                    }
                }
                else
                {
                    // New algorithm: flagged verticals are lengthened where they meet the outer
                    // profile, then turned into split lines within the bounds and added one by
                    // one.
                    var resultCurves = _splitLinesGenerator.GenerateLengthenIfIntersectsOuterProfile(resultBeams);
                    _splitLinesGenerator.Generate(bp, resultCurves).ForEach(AddVerticalDivisionLine);
                }
            }
            catch { }
        }



        
    }

}
