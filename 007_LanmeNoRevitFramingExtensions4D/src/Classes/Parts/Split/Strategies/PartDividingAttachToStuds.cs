/*
 * Divides a Revit Part into sheathing panels by producing horizontal and vertical splitting
 * curves. GenerateDivisionCurves first takes the part's horizontal splits and cuts its height into
 * bands (BoundingPlanes). It then collects the opening and joined-opening Header/Sill lines, and
 * only after that runs SplitVertically once per band, because AddVerticalDivisionLine reads those
 * Header and Sill curves to cut vertical lines around openings. SplitVertically picks a dividing
 * direction, which may flip partJoinInfo for L corners, moves the start and end inward for
 * predefined offsets, then places lines from one end or from both ends. Every vertical line passes
 * through AddVerticalDivisionLine into one list shared by all bands, and the result is the
 * horizontals, the verticals and the supplied opening profile curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using JoinTypes = LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

/// <summary>
/// The curve lists are filled by GenerateDivisionCurves and never cleared in this class, so a
/// second call on the same instance also returns the curves of the first call.
/// </summary>
public class PartDividingAttachToStuds : PartSplittingStrategyBase, IPartDividingStrategy
{
    protected readonly PartSplitter.SplitPriorityMode _splitPriority;

    /// <summary>
    /// Horizontal bands of the part between consecutive horizontal splits, rebuilt by
    /// GenerateDivisionCurves; each band is split vertically on its own and carries its position in
    /// IndexOfThisElementInOriginal.
    /// </summary>
    public List<TwoBoundingPlanes> BoundingPlanes;

    /// <summary>
    /// When true, AddVerticalDivisionLine replaces a vertical curve that crosses Header/Sill curves
    /// with its pieces outside the openings; when false every curve is added whole.
    /// </summary>
    public bool SplitOutVerticalCurvesIntersectingHeaderSill = true;
    
    /// <summary>
    /// Holds all horizontal curves; it must be filled before vertical splitting, since
    /// AddVerticalDivisionLine searches it for the Header and Sill tags.
    /// </summary>
    private readonly List<SplittingCurve> _horizontalDivisionCurves = [];

    /// <summary>
    /// Vertical curves from every band; SplitVertically returns this whole list, not just the
    /// current band's lines.
    /// </summary>
    protected readonly List<SplittingCurve> _verticalDivisionCurves = [];
    /// <summary>
    /// The initializer is replaced by the constructor argument; these curves are appended unchanged
    /// at the end of GenerateDivisionCurves.
    /// </summary>
    private readonly List<SplittingCurve> _openingProfileSplitCurves = [];
    
    /// <summary>
    /// When true, header and sill lines of joined openings join the horizontal curves, so
    /// AddVerticalDivisionLine also cuts vertical lines at them.
    /// </summary>
    public bool AddJoinedOpeningTopBottomLines = true;

    /// <summary>
    /// The document and frame vectors passed to the base come from the frame host.
    /// </summary>
    public PartDividingAttachToStuds(SplitLinesGenerator splitLinesGenerator,
        FramingHost frameHost,
        List<SplitByFrame> splitByFrames,
        PartOrSheathingConfiguration sheathingConfig,
        PartJoinInfo partJoinInfo,
        List<SplittingCurve> openingProfileSplitCurves,
        PartSplitter.SplitPriorityMode splitPriority,
        Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings> getOpeningSettings) :
        base(splitLinesGenerator, splitByFrames, sheathingConfig, partJoinInfo, frameHost.Document, frameHost.Fv, getOpeningSettings)
    {
        _openingProfileSplitCurves = openingProfileSplitCurves;
        _splitPriority = splitPriority;
    }

    public virtual List<SplittingCurve> GenerateDivisionCurves(Part part)
    {
        // Two planes normal to the left-to-right direction, through the part's start and end
        // points, bounding the part's width for the horizontal split generator.
        var boundPlanesWidth = new TwoBoundingPlanes
        {
            Plane1 = PlaneUtils.NewPlane(GetLeftToRightDirection(), partJoinInfo.PartStartPoint),
            Plane2 = PlaneUtils.NewPlane(GetLeftToRightDirection(), partJoinInfo.PartEndPoint),
            Plane1IsBottomOfOriginal = true,
            Plane2IsTopOfOriginal = true
        };

        // Opening lines are left out here (last argument false) so they do not become band
        // boundaries; they are added to the horizontal list separately below.
        var horizontalSplits = GenerateHorizontalSplitLines(part, boundPlanesWidth, out var shortHorizontalSplits, false);

        // Sorted bottom to top so the bands are built from the curves in that order.
        horizontalSplits.Sort(new SplittingCurvesByDirectionComparer(FrameV.BottomToTop));
        var bottomToTopDirection = FrameV.BottomToTop;
        // Lowest and highest points of the part along bottom-to-top, passed with the sorted curves
        // to build the bands.
        ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, bottomToTopDirection, FrameV.Normal, bottomToTopDirection, out var bottomPoint, out var topPoint);
        BoundingPlanes = PartSplitCalculationUtils.GetBoundingPlanes(bottomPoint, topPoint, bottomToTopDirection,
            horizontalSplits.Select(x => x.SplitCurve).ToList());
        // Bands whose height is at or below the application's ShortCurveTolerance are dropped,
        // since Revit cannot create lines that short.
        BoundingPlanes.RemoveAll(x =>
        {
            var d = x.GetDistanceBetweenPlanes();
            return d < dld.Application.ShortCurveTolerance || d.IsDoublesEqual(dld.Application.ShortCurveTolerance);
        });

        // Indices are assigned after removal so they run 0, 1, 2 without gaps;
        // HasPreDefinedSplitPositionByStudNumberOrOffsetStart uses their parity.
        for (var i = 0; i < BoundingPlanes.Count; i++)
        {
            BoundingPlanes[i].IndexOfThisElementInOriginal = i;
        }
        
        // Order is main splits, opening top/bottom lines, short splits, then joined-opening lines;
        // all of them must be present before SplitVertically runs below.
        _horizontalDivisionCurves.AddRange(horizontalSplits);

        _horizontalDivisionCurves.AddRange(GenerateHorizontalOpeningSplitLines());
        _horizontalDivisionCurves.AddRange(shortHorizontalSplits);

        if (AddJoinedOpeningTopBottomLines)
        {
            // These lines are tagged Header and Sill, which AddVerticalDivisionLine uses to cut
            // vertical lines around joined openings.
            _horizontalDivisionCurves.AddRange(CreateJoinedOpeningsHorizontalSplitLines());
        }
        
        foreach (var bounds in BoundingPlanes)
        {
            SplitVertically(part, bounds);
        }

        // Curves carrying the smart-walls variant of the tag are renamed so all of them share the
        // "SplitOnOpeningSide" tag used by AddSplitsOnOpeningSide.
        _verticalDivisionCurves.Where(x => x.Tag == "SplitOnOpeningSideAddedFromSmartWalls").ToList().ForEach(x => x.Tag = "SplitOnOpeningSide");

        // Result order is horizontals, verticals, then the opening profile curves.
        var newDivisionCurves = new List<SplittingCurve>();
        newDivisionCurves.AddRange(_horizontalDivisionCurves);
        newDivisionCurves.AddRange(_verticalDivisionCurves);
        
        newDivisionCurves.AddRange(_openingProfileSplitCurves);
        return newDivisionCurves;
    }

    /// <summary>
    /// Asks the part for its horizontal split lines using the layout's sheet sizes, start/end,
    /// offset and smart-walls settings. shortHorizontalSplits is always returned empty here. The
    /// overlap flag is true only when SecondRowOverlapDistance is above zero and the layout is
    /// ParallelToStudJoist; with an overlap of 0 it is false.
    /// </summary>
    protected virtual List<SplittingCurve> GenerateHorizontalSplitLines(Part part, TwoBoundingPlanes bpWidth,
        out List<SplittingCurve> shortHorizontalSplits, bool addHorizontalOpeningSplitLines = true)
    {
        shortHorizontalSplits = [];
        var horizontals = part.GenerateHorizontalSplitLines(bpWidth, FrameV,
            sheetDimensions,
            sheathingLayout.SpecialStartEndSplitLines,
            sheathingLayout.SpecialStartEndSplitLinesEnd,
            sheathingLayout.DivisionOffset,
            _smartWallsIntegration,
            sheathingLayout.SecondRowOverlapDistance.IsMoreThenZero() && sheathingLayout.ParallelToStudJoist,
            sheathingLayout,
            sheathingConfig);

        // GenerateDivisionCurves passes false; the default true appends the opening lines to the
        // returned list.
        if (addHorizontalOpeningSplitLines)
        {
            horizontals.AddRange(GenerateHorizontalOpeningSplitLines());
        }

        return horizontals;
    }

    /// <summary>
    /// A new generator is built on each call from the frames, the additional opening offset and the
    /// opening-settings function.
    /// </summary>
    protected List<SplittingCurve> GenerateHorizontalOpeningSplitLines()
    {
        var splitHorizontallyOnOpeningTopBottom = new SplitHorizontallyOnOpeningTopBottom(dld, _splitByFrames, additionalOpeningOffset, _getOpeningSettings);
        
        return splitHorizontallyOnOpeningTopBottom.Generate();
    }

    /// <summary>
    /// Collects the header (top) and sill (bottom) lines spanning the openings of each joined
    /// opening in the splitting frames. Any exception ends collection silently, and the lines
    /// gathered before it are still returned.
    /// </summary>
    protected List<SplittingCurve> CreateJoinedOpeningsHorizontalSplitLines()
    {
        List<SplittingCurve> result = [];
        
        try
        {
            foreach (var splittingFrame in _splitByFrames)
            {
                if (splittingFrame.Frame.HasFrameOpenings())
                {
                    foreach (var opening in splittingFrame.Frame.FrameOpenings)
                    {
                        if (opening.IsJoinedOpening())
                        {
                            opening.JoinedOpening.OpeningsInJoin.ForEach(x =>
                            {
                                // The top point of every opening in the join is set along the
                                // frame's bottom-to-top before the updater computes its data.
                                x.OpeningInfo.SetTopPoint(splittingFrame.FrameHost.Fv.BottomToTop);
                            });

                            // The updater works with the width of the frame's main layer.
                            JoinedOpeningUpdater joinedOpeningUpdater = new JoinedOpeningUpdater(
                                splittingFrame.FrameHost,
                                splittingFrame.Frame,
                                splittingFrame.FrameHost.Fv,
                                splittingFrame.Frame.LayerInfo.MainLayer.Layer.Width);

                            joinedOpeningUpdater.CalculateIntermediateData(opening.JoinedOpening, false);

                            var calculationModel = joinedOpeningUpdater.GetCalculationModel();
                            var bottomLines = calculationModel.GetBottomLinesSpanningOpenings(dld, false);
                            var topHeaderLines = calculationModel.GetTopLinesSpanningOpenings(dld, GLOBAL_SETTINGS.StandartHeaderStudType, false);
                            foreach (var l in topHeaderLines)
                            {
                                // Each spanning line is extended by the gap width of its first
                                // in-between and by that of its last one, for example by 0.1 and
                                // 0.2 when those are the gaps.
                                var line = l.GetOriginalLine(splittingFrame.FrameHost.Fv, opening.JoinedOpening).LengthenLine(l.InBetweens.First().InBetween.GapWidth, l.InBetweens.Last().InBetween.GapWidth);
                                result.Add(new SplittingCurve(line, "Header"));
                            }
                            foreach (var l in bottomLines)
                            {
                                // Bottom lines are tagged Sill, the tag AddVerticalDivisionLine
                                // looks for.
                                var line = l.GetOriginalLine(splittingFrame.FrameHost.Fv, opening.JoinedOpening).LengthenLine(l.InBetweens.First().InBetween.GapWidth, l.InBetweens.Last().InBetween.GapWidth);
                                result.Add(new SplittingCurve(line, "Sill"));
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Places the vertical division lines of one band bp and returns the accumulated vertical list.
    /// Start and end are the part's extreme points along the chosen direction, moved inward by any
    /// predefined start or end offsets.
    /// </summary>
    protected virtual List<SplittingCurve> SplitVertically(Part part, TwoBoundingPlanes bp)
    {
        var isReverseDirection = false;
        GetDirection(out isReverseDirection, out XYZ direction, out var startEndIsFlipped);
        var leftRightDirection = GetLeftToRightDirection();

        // Gap used when sizing sheets: 0 when the sheet dimensions already include gaps, otherwise
        // the layout's vertical gap.
        double verticalDivision = sheathingConfig.GetSheathingDimensions().IncludeGaps ? 0 : sheathingLayout.VerticalGap;

        if (_splitByFrames != null && _splitByFrames.Any() && !isReverseDirection)
        {
            // With L-corner recalculation on (checked on the first frame), L or FLE joins at the
            // part ends decide the direction. Joins at both ends switch to the two-ended branch
            // below with left-to-right. A join only at the end negates left-to-right so dividing
            // starts from the end. A join only at the start keeps the direction from GetDirection.
            if (RecalculateLCorners.IsRecalculateLCornersEnabled(_splitByFrames.FirstOrDefault()!.Frame))
            {
                var isStartConnectionForFramingPartLJoin = partJoinInfo.StartJoinInfo is not null && (partJoinInfo.StartJoinInfo.Wall0JoinType == JoinTypes.WallJoinType.FLE || partJoinInfo.StartJoinInfo.Wall0JoinType == JoinTypes.WallJoinType.L);
                var isEndConnectionForFramingPartLJoin = partJoinInfo.EndJoinInfo is not null && (partJoinInfo.EndJoinInfo.Wall0JoinType == JoinTypes.WallJoinType.FLE || partJoinInfo.EndJoinInfo.Wall0JoinType == JoinTypes.WallJoinType.L);
                if ((isStartConnectionForFramingPartLJoin || isEndConnectionForFramingPartLJoin))
                {
                    if (isStartConnectionForFramingPartLJoin && isEndConnectionForFramingPartLJoin)
                    {
                        isReverseDirection = true;
                        direction = GetLeftToRightDirection();
                    }
                    else if (isEndConnectionForFramingPartLJoin)
                    {
                        direction = GetLeftToRightDirection().Negate();
                    }
                }
            }
        }

        
        // When the direction is not left-to-right, partJoinInfo is flipped and the start/end
        // connection settings are rebuilt before they are read below. This happens on every band
        // for which the test holds.
        if (!leftRightDirection.IsVectorsEqual(direction))
        {
            partJoinInfo.Flip();

            InitPartStartEndJoinConnectionSettings();
        }
        
        // Both checks read the connection settings, so they come after any flip above.
        var hasPreDefinedSplitPositionByStudNumberOrOffsetStart = HasPreDefinedSplitPositionByStudNumberOrOffsetStart(bp, startEndIsFlipped);
        var hasPreDefinedSplitPositionByStudNumberOrOffsetEnd = HasPreDefinedSplitPositionByStudNumberOrOffsetEnd(startEndIsFlipped);
        
        // Extreme points of the part along the dividing direction; the unshifted start is kept for
        // the smart-walls splits.
        ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, direction, FrameV.Normal, FrameV.BottomToTop, out var divideStartPoint, out var divideEndPoint);
        var divideStartPointOriginal = divideStartPoint;

        // Top profile edges parallel to bottom-to-top each get a line across the band through
        // their first endpoint.
        if (sheathingLayout.SplitBySteepedTopRidge)
        {
            var profileModel = PartAnalyzer.GetPartProfileCurveModel(part, FrameV);
            profileModel.TopCurves.Where(x=>x.AreParallel(FrameV.BottomToTop)).ToList().ForEach(x => AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(CurveUtils.GetEndPoint(x, 0)), "SteepedTopRidge")));
        }
        
        if (sheathingLayout.SplitBySteepedBottomRidge)
        {
            var profileModel = PartAnalyzer.GetPartProfileCurveModel(part, FrameV);
            profileModel.BottomCurves.Where(x=>x.AreParallel(FrameV.BottomToTop)).ToList().ForEach(x => AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(CurveUtils.GetEndPoint(x, 0)), "SteepedBottomRidge")));
        }
        
        // The start line is added now; the end line is only computed here and added last, after
        // the smart-walls splits.
        if (sheathingLayout.SpecialStartEndSplitLines)
        {
            AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(divideStartPoint)));
        }

        Line specialStartEndSplitLinesEndLine = null;
        if (sheathingLayout.SpecialStartEndSplitLinesEnd)
        {
            specialStartEndSplitLinesEndLine = bp.GetLineBetweenBounds(divideEndPoint);
        }

        if (hasPreDefinedSplitPositionByStudNumberOrOffsetStart)
        {
            // A delta of -1 means no offset; otherwise the start moves along the direction by d
            // and the first sheet is marked custom size. For example, d = 0.6 moves the start 0.6
            // along the direction.
            var d = GetFirstSheetDelta(direction, divideStartPoint, frameVerticals, startEndIsFlipped);
            firstSheetIsCustomSize = !d.IsDoublesEqual(-1);
            if (firstSheetIsCustomSize)
            {
                divideStartPoint += direction * d;
            }
        }

        if (hasPreDefinedSplitPositionByStudNumberOrOffsetEnd)
        {
            // Here too -1 means no offset; otherwise the end moves back by delta and a CustomSplit
            // line is added at the new end.
            var delta = GetLastSheetDelta(direction, divideEndPoint, startEndIsFlipped);
            if (!delta.IsDoublesEqual(-1))
            {
                var lineBetweenBounds = bp.GetLineBetweenBounds(divideEndPoint + direction.Negate() * delta);
                divideEndPoint = divideEndPoint + direction.Negate() * delta;
                AddVerticalDivisionLine(new SplittingCurve(lineBetweenBounds, (Curve)null, "CustomSplit"));
            }
        }

        // Side-of-opening lines are added between the adjusted start and end in both branches.
        AddSplitsOnOpeningSide(bp, divideStartPoint, divideEndPoint, direction);

        // The normal case marches from the start only. The reverse case, set for L joins at both
        // ends or by GetDirection, places lines from both ends toward the middle.
        if (!isReverseDirection)
        {
            SplitOnOpeningSide(direction, divideStartPoint, divideEndPoint, bp);
        }
        else
        {
            Curve line1 = bp.GetLineBetweenBounds(divideStartPoint);
            Curve line2 = bp.GetLineBetweenBounds(divideEndPoint);

            if (firstSheetIsCustomSize)
            {
                AddVerticalDivisionLine(new SplittingCurve(line1, (Curve)null, "CustomSplit"));
            }

            var divideStartPointBehavior = divideStartPoint;
            var divideEndPointBehavior = divideEndPoint;

            // Each pass cuts one sheet from the start, then one from the end measured against the
            // updated start, and stops once either side cannot cut. For example, with start 0, end
            // 10 and widths 4, pass 0 cuts at 4 and 6. Pass 1 would reach 8 from the start, beyond
            // 6, and 2 from the end, before 4, so it stops with lines at 4 and 6.
            if (_smartWallsIntegration?.IsGenerateDivisionsByFramingPartDimensionsEnabled() ?? false)
            {
                for (int i = 0; ; i++)
                {
                    double delta1 = i == 0
                        ? GetFirstSheetWidth(sheetDimensions, divideStartPointBehavior, direction, frameVerticals, -1, false, false,
                            sheathingLayout.FirstSheetMaxWidth, true)
                        : GetFirstSheetWidth(sheetDimensions, divideStartPointBehavior, direction, frameVerticals);

                    // A width of -1 or 0 falls back to the sheet width, with half the gap on the
                    // first pass and the full gap afterwards.
                    if (delta1.IsDoublesEqual(-1) || delta1.IsDoublesEqual(0))
                    {
                        delta1 = i == 0 ? sheetDimensions.GetWidth(verticalDivision / 2) :sheetDimensions.GetWidth(verticalDivision);
                    }

                    var nextStartPoint = divideStartPointBehavior + direction * delta1;
                    var distanceFromStart = PointUtils.GetDistanceWithSign(nextStartPoint, divideEndPointBehavior, direction);
                    var canSplitFromStart = distanceFromStart > sheetDimensions.GetWidth(verticalDivision) || distanceFromStart > 0;
                    if (canSplitFromStart)
                    {
                        var translationStart = Transform.CreateTranslation(direction * delta1);
                        line1 = line1.CreateTransformed(translationStart);
                        AddVerticalDivisionLine(new SplittingCurve(line1));
                        divideStartPointBehavior = nextStartPoint;
                    }

                    var d = GetFirstSheetWidth(sheetDimensions, divideEndPointBehavior, direction.Negate(), frameVerticals);
                    if (d == -1 || d.IsDoublesEqual(0))
                    {
                        d = i == 0 ? sheetDimensions.GetWidth(verticalDivision / 2) :sheetDimensions.GetWidth(verticalDivision);
                    }
                    var delta2 = divideEndPointBehavior + direction.Negate() * d;

                    var delta3 = PointUtils.GetDistanceWithSign(delta2, divideStartPointBehavior, direction.Negate());

                    var canDoNewSplit = delta3 > sheetDimensions.GetWidth(verticalDivision) || delta3 > 0;
                    if (canDoNewSplit)
                    {
                        var s = Transform.CreateTranslation(direction.Negate() * d);
                        line2 = line2.CreateTransformed(s);
                        AddVerticalDivisionLine(new SplittingCurve(line2));
                        divideEndPointBehavior = delta2;
                    }

                    if (!(canSplitFromStart && canDoNewSplit))
                    {
                        break;
                    }
                }
            }
        }

        // Smart-walls splits are measured from the start before any predefined offset.
        _smartWallsIntegration.SplitBySmartWallsSettings(part, divideStartPointOriginal, bp).ForEach(AddVerticalDivisionLine);
        
        // The line from SpecialStartEndSplitLinesEnd lies at the part's end before any end offset.
        if (specialStartEndSplitLinesEndLine != null)
        {
            AddVerticalDivisionLine(new SplittingCurve(specialStartEndSplitLinesEndLine));
        }
        
        // This is the list for all bands processed so far.
        return _verticalDivisionCurves;
    }

    /// <summary>
    /// True when the end connection settings define a split by stud number or offset.
    /// </summary>
    protected bool HasPreDefinedSplitPositionByStudNumberOrOffsetEnd(bool startEndIsFlipped)
    {
        var endConnectionSettings = GetEndConnectionSettings(startEndIsFlipped);
        var hasPreDefinedSplitPositionByStudNumberOrOffset = endConnectionSettings.HasPreDefinedSplitPositionByStudNumberOrOffset();
        return hasPreDefinedSplitPositionByStudNumberOrOffset;
    }

    /// <summary>
    /// Besides the start connection settings, in perpendicular layouts every odd band (index 1, 3,
    /// ...) counts as having a start offset, so GetFirstSheetDelta is consulted for those rows too.
    /// </summary>
    protected bool HasPreDefinedSplitPositionByStudNumberOrOffsetStart(TwoBoundingPlanes bp, bool startEndIsFlipped)
    {
        var startConnectionSettings = GetStartConnectionSettings(startEndIsFlipped);
        return startConnectionSettings.HasPreDefinedSplitPositionByStudNumberOrOffset()
               || sheathingLayout.PerpendicularToStudJoist && bp.IndexOfThisElementInOriginal % 2 == 1;
    }

    /// <summary>
    /// Adds a vertical curve, cut around openings when it crosses Header/Sill curves. Pieces run
    /// from the curve start to the first crossing line, from the last one to the curve end, and
    /// between each Header followed by a Sill going up, while Sill-to-Header spans are left out.
    /// For example, a sill at 1, header at 2, sill at 4 and header at 5 on a curve from 0 to 6 give
    /// 0–1, 5–6 and 2–4. The pieces carry no tag.
    /// </summary>
    protected void AddVerticalDivisionLine(SplittingCurve splittingCurve)
    {
        try
        {
            var isIntersectionWithHeaderOrSill = false;
            if (SplitOutVerticalCurvesIntersectingHeaderSill)
            {
                // The count is kept so a failure can undo the pieces added below.
                var verticalCountBefore = _verticalDivisionCurves.Count;
                try
                {
                    var headerAndSills = _horizontalDivisionCurves.FindAll(x => x.Tag != null && (x.Tag == "Header" || x.Tag == "Sill"));
                    if (headerAndSills.Any())
                    {
                        // Plane through the curve start with the frame normal, used to intersect
                        // each Header/Sill line with the curve; `as Line` gives null for curves
                        // that are not lines.
                        var intersectionPlane = PlaneUtils.NewPlane(FrameV.Normal, CurveUtils.GetEndPoint(splittingCurve.SplitCurve, 0));
                        var linesAtSplittingCurve = headerAndSills.FindAll(x => intersectionPlane.GetLinesIntersectionPointOnPlane(x.SplitCurve as Line, splittingCurve.SplitCurve as Line) != null);
                        if (linesAtSplittingCurve.Any())
                        {
                            isIntersectionWithHeaderOrSill = true;

                            var p1 = CurveUtils.GetEndPoint(splittingCurve.SplitCurve, 0);
                            var p2 = CurveUtils.GetEndPoint(splittingCurve.SplitCurve, 1);

                            var list = linesAtSplittingCurve.Select(sc => new Tuple<XYZ, SplittingCurve>(sc.SplitCurve.GetMiddlePointOfCurve(), sc)).ToList();
                            // Crossing lines are ordered bottom to top by their midpoints so the
                            // first is the lowest and the last the highest.
                            list.Sort(new LanmeNo.Geometry.Comparers.PointAndTComparer<SplittingCurve>(FrameV.BottomToTop));

                            // Projecting the curve's endpoints onto the lowest and highest
                            // crossing lines gives the two outer pieces.
                            var lineSegment1 = LineUtils.NewLineBound(p1, ProjectionUtils.GetPointProjected(list.First().Item2.SplitCurve, p1));
                            _verticalDivisionCurves.Add(new SplittingCurve(lineSegment1));

                            var l2 = ProjectionUtils.GetPointProjected(list.Last().Item2.SplitCurve, p2);
                            var lineSegment2 = LineUtils.NewLineBound(l2, p2);
                            _verticalDivisionCurves.Add(new SplittingCurve(lineSegment2));

                            for (var i = 0; i < list.Count - 1; i++)
                            {
                                var e1 = list[i];
                                var e2 = list[i + 1];
                                if (e1.Item2.Tag == "Header" && e2.Item2.Tag == "Sill")
                                {
                                    var lineSegment = LineUtils.NewLineBound(ProjectionUtils.GetPointProjected(e1.Item2.SplitCurve, p1),
                                        ProjectionUtils.GetPointProjected(e2.Item2.SplitCurve, p1));
                                    _verticalDivisionCurves.Add(new SplittingCurve(lineSegment));
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // On any failure the partial pieces are removed and the whole curve is added
                    // instead.
                    _verticalDivisionCurves.RemoveRange(verticalCountBefore, _verticalDivisionCurves.Count - verticalCountBefore);
                    isIntersectionWithHeaderOrSill = false;
                }
            }

            if (!isIntersectionWithHeaderOrSill)
            {
                _verticalDivisionCurves.Add(splittingCurve);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Marches from the start toward the end one width at a time and adds a line at each step,
    /// unless the remainder from the previous position fits in one sheet. The loop runs only when
    /// the smart-walls integration divides by framing part dimensions. For example, with start 0,
    /// end 10 and every width 4, lines go at 4 and 8, then 12 passes the end and the loop stops.
    /// With end 8, only 4 is added, since 8 − 4 equals one width.
    /// </summary>
    private void SplitOnOpeningSide(XYZ direction, XYZ divideStartPoint, XYZ divideEndPoint, TwoBoundingPlanes bp)
    {
        var divideStartPointBehavior = divideStartPoint;

        Curve line1 = bp.GetLineBetweenBounds(divideStartPoint);

        var verticalDivision = sheathingConfig.GetSheathingDimensions().IncludeGaps ? 0 : sheathingLayout.VerticalGap;

        // A custom-size first sheet gets a line at the already shifted start; unlike in the
        // reverse branch, this line carries no tag.
        if (firstSheetIsCustomSize)
        {
            AddVerticalDivisionLine(new SplittingCurve(line1));
        }

        if (_smartWallsIntegration?.IsGenerateDivisionsByFramingPartDimensionsEnabled() ?? false)
        {
            for (int i = 0; ; i++)
            {
                double delta1 = i == 0
                    ? GetFirstSheetWidth(sheetDimensions, divideStartPointBehavior, direction, frameVerticals, -1, false, false,
                        sheathingLayout.FirstSheetMaxWidth, true)
                    : GetFirstSheetWidth(sheetDimensions, divideStartPointBehavior, direction, frameVerticals);

                // A width of -1 or 0 falls back to the sheet width, with half the gap on the first
                // pass.
                if (delta1.IsDoublesEqual(-1) || delta1.IsDoublesEqual(0))
                {
                    delta1 = sheetDimensions.GetWidth(i == 0 ? verticalDivision / 2 : verticalDivision);
                }

                var translationStart = Transform.CreateTranslation(direction * delta1);
                line1 = line1.CreateTransformed(translationStart);
                
                var divideStartPointBehavior2 = direction * delta1;
                divideStartPoint = divideStartPointBehavior + divideStartPointBehavior2;
                
                var vec = VectorUtils.GetVector(divideStartPoint, divideEndPoint);
                // The loop stops once the new position lies past the end; landing exactly on the
                // end gives a zero vector and does not stop it.
                var stop = !vec.IsVectorsEqual(XYZ.Zero) && !vec.IsVectorPointingToSide(direction);
                if (stop)
                {
                    break;
                }
                
                // The remainder is measured from the previous position, not the new one.
                var remainderDistance = PointUtils.GetDistanceWithSign(divideStartPointBehavior, divideEndPoint, direction);
                var isRemainderWithinSheet = remainderDistance < sheetDimensions.GetWidth(verticalDivision) || remainderDistance.IsDoublesEqual(sheetDimensions.GetWidth(verticalDivision));
                if (!isRemainderWithinSheet)
                {
                    AddVerticalDivisionLine(new SplittingCurve(line1));
                }

                divideStartPointBehavior = divideStartPoint;
            }
        }
    }

    /// <summary>
    /// Adds a SplitOnOpeningSide line across the band through the first endpoint of each frame
    /// vertical whose segment id is "--SIDE--", when that point lies between start and end along
    /// the direction. Verticals without a segment line are skipped. An exception stops the loop
    /// silently and keeps the lines already added.
    /// </summary>
    protected void AddSplitsOnOpeningSide(TwoBoundingPlanes bp, XYZ divideStartPoint, XYZ divideEndPoint, XYZ direction)
    {
        try
        {
            foreach (var lineBeamAndSegmentUid in frameVerticals.FindAll(x => x.SegmentUID == "--SIDE--"))
            {
                if (lineBeamAndSegmentUid.SegmentLine is not null)
                {
                    var lineEnd = lineBeamAndSegmentUid.SegmentLine.GetEndPoint(0);
                    var isPointPointingToDirection = VectorUtils.GetVector(divideStartPoint, lineEnd).IsVectorPointingToSide(direction);
                    var isPointPointingToNegateDirection = VectorUtils.GetVector(divideEndPoint, lineEnd).IsVectorPointingToSide(direction.Negate());
                    if (isPointPointingToDirection && isPointPointingToNegateDirection)
                    {
                        var line = bp.GetLineBetweenBounds(lineEnd);
                        if (line != null)
                        {
                            AddVerticalDivisionLine(new SplittingCurve(line, "SplitOnOpeningSide"));
                        }
                    }
                }
            }    
        }
        catch
        {
        }
    }
}
