/*
 * Builds the complete list of division curves for a sheathing part in one call. Horizontal lines
 * come from the part's bottom and top edges and from openings. Vertical lines come from the part
 * ends, from opening sides and from smart-walls settings. The opening profile curves are added
 * too, and, when split-by-priority is enabled, so are curves where frame beams flagged with the
 * split parameter cross the part profile. GenerateDivisionCurves drives the overridden horizontal
 * and vertical generators. Vertical lines gather in the inherited _verticalDivisionCurves through
 * AddVerticalDivisionLine.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.PartSplitter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

public class PartSplitByBeamsOneGo : PartDividingAttachToStuds
{
    readonly Document _doc;
    private readonly FramingHost _frameHost;
    /// <summary>
    /// Holds the same list object the caller passed to the constructor, so curves the caller adds
    /// later are included.
    /// </summary>
    readonly List<SplittingCurve> _openingProfileSplitCurves = [];

    public PartSplitByBeamsOneGo(SplitLinesGenerator splitLinesGenerator, FramingHost frameHost, List<SplitByFrame> splitByFrames,
                                 PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo,
                                 List<SplittingCurve> openingProfileSplitCurves, SplitPriorityMode splitPriority,
                                 Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string,
                                     OpeningWidthSettings> getOpeningSettings) : base(splitLinesGenerator, frameHost, splitByFrames, sheathingConfig, partJoinInfo,
                                                                                      openingProfileSplitCurves, splitPriority, getOpeningSettings)
    {
        _openingProfileSplitCurves = openingProfileSplitCurves;
        _frameHost = frameHost;
        _doc = frameHost.Document;
    }

    public override List<SplittingCurve> GenerateDivisionCurves(Part part)
    {
        // Both planes have the left-to-right direction as normal and sit at the join start and end
        // points, so lines cut between them run across the part from its start side to its end
        // side.
        var bp = new TwoBoundingPlanes
                 {
                     Plane1=PlaneUtils.NewPlane(GetLeftToRightDirection(),
                                                partJoinInfo.PartStartPoint), Plane2=PlaneUtils.NewPlane(GetLeftToRightDirection(),
                                                                                                         partJoinInfo.PartEndPoint),
                     Plane1IsBottomOfOriginal=true, Plane2IsTopOfOriginal=true
                 };

        var horizontalDivisionCurves=GenerateHorizontalSplitLines(part, bp, out var shortHorizontalSplits, true);
        var dir = FrameV.BottomToTop;
        // The lowest and highest points of the part along bottom-to-top give the bounds for the
        // vertical lines, so each vertical line spans the full part height.
        part.GetMostDistantPointsOfElement(dir, FrameV.Normal, dir, out var bottom, out var top);
        // FirstOrDefault yields null when GetBoundingPlanes returns no pair, and that null is
        // passed straight into SplitVertically.
        var bpWidth = PartSplitCalculationUtils.GetBoundingPlanes(bottom, top, dir, new List<Curve>()).FirstOrDefault();
        var divisionCurves=new List<SplittingCurve>();
        divisionCurves.AddRange(horizontalDivisionCurves);
        if (AddJoinedOpeningTopBottomLines)
            divisionCurves.AddRange(CreateJoinedOpeningsHorizontalSplitLines());

        divisionCurves.AddRange(SplitVertically(part, bpWidth));
        divisionCurves.AddRange(_openingProfileSplitCurves);
        // Beam-based split curves are added only when smart-walls integration exists and has
        // split-by-priority enabled; otherwise the list ends with the opening profile curves.
        if (_smartWallsIntegration?.IsGenerateDivisionsBySplitParameterByPriorityEnabled()==true)
        {
            var intersector = new PartPofileIntersector(part, _frameHost.Fv);
            // Stays at -1.0 for a level frame. On a sloped frame it becomes tan(slope) times part
            // thickness, for example tan(0.1) ≈ 0.1003 times a 0.05 thickness gives about 0.005,
            // by which the intersector lengthens each beam curve.
            var slopedFrameAdditionalLengthenDistance = -1.0;
            var slope = _frameHost.GetFrameHostSlope();
            if (!LanmeNo.Utilities.DoubleUtilities.IsZero(slope))
            {
                slopedFrameAdditionalLengthenDistance = LanmeNo.Utilities.DoubleUtilities.SafeTan(slope)
                                                          * LanmeNo.ElementUtils.PartUtilities.PartUtilities.GetPartThickness(part);
            }

            // Takes every beam of every split-by frame whose SplitPart parameter is true,
            // intersects it with the part profile, and drops beams for which no splitting curve is
            // produced.
            var splitByFrameLines = _splitByFrames
                                   .SelectMany(
                                       frame => frame.Frame.GetAllFrameBeams(_doc).Where(
                                           b => b.GetParameterValueAsBooleanNotNullable(
                                               GLOBAL_PARAMETERS.SplitPart)))
                                   .Select(x => intersector.GetSplitingCurve(x, slopedFrameAdditionalLengthenDistance))
                                   .Where(x => x != null).ToList();
            divisionCurves.AddRange(splitByFrameLines);
        }

        return divisionCurves;
    }

    protected override List<SplittingCurve>
        SplitVertically(Part part, TwoBoundingPlanes bp)
    {
        // Only the second output direction is used; it is the axis along which the start and end
        // extremes are measured.
        GetDirection(out _, out var dir, out _);
        part.GetMostDistantPointsOfElement(dir, FrameV.Normal, FrameV.BottomToTop, out var start, out var end);
        var startWithout = start;
        var endWithout = end;

        // End lines are placed at the part's extreme points along the split direction, cut between
        // the bottom and top planes.
        if (sheathingLayout.SpecialStartEndSplitLines)
        {
            AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(startWithout)));
        }

        AddSplitsOnOpeningSide(bp, startWithout, endWithout, dir);

        if (sheathingLayout.SpecialStartEndSplitLinesEnd)
        {
            AddVerticalDivisionLine(new SplittingCurve(bp.GetLineBetweenBounds(endWithout)));
        }

        // When smart-walls splitting is deferred until frame splitting has finished, these curves
        // are skipped here, and PartSplitTwoRoundsByPriority applies them afterwards.
        if (!_smartWallsIntegration.Settings.SplitBySmartWallsLogicAfterFrameFinishedSplitting)
        {

            var smartWallsSplitCurves = _smartWallsIntegration
                                       .SplitBySmartWallsSettingsByPriorityMode(part, start, bp);

            // Tag "1" places these curves in the second round of PartSplitTwoRoundsByPriority,
            // after the frame's tag "0" curves.
            smartWallsSplitCurves.ForEach(splitCurve => splitCurve.Tag = "1");

            smartWallsSplitCurves.ForEach(AddVerticalDivisionLine);
        }

        // Returns the inherited accumulator, so it also holds any vertical lines added before this
        // call.
        return _verticalDivisionCurves;
    }

    protected override List<SplittingCurve> GenerateHorizontalSplitLines(Part part, TwoBoundingPlanes bpWidth,
                                                                         out List<SplittingCurve> shortHorizontalSplits,
                                                                         bool addHorizontalOpeningSplitLines = true)
    {
        shortHorizontalSplits=new List<SplittingCurve>();
        // The start and end layout flags control whether the part's bottom and top edge lines are
        // produced.
        var horizontalSplitCurves=GenereateHorizontalSplitLinesBySplitParameter(part, bpWidth, FrameV,
                                                                                 sheathingLayout.SpecialStartEndSplitLines,
                                                                                 sheathingLayout.
                                                                                     SpecialStartEndSplitLinesEnd);
        // Opening split lines are appended whatever value addHorizontalOpeningSplitLines has.
        horizontalSplitCurves.AddRange(GenerateHorizontalOpeningSplitLines());
        return horizontalSplitCurves;
    }

    List<SplittingCurve> GenereateHorizontalSplitLinesBySplitParameter(Part part, TwoBoundingPlanes bp,
                                                                       FrameVectorBase frameVectors,
                                                                       bool addFirstSplitLine,
                                                                       bool addLastSplitLine)
    {
        var designHorizontalSplitLines = new List<SplittingCurve>();
        // Any exception is swallowed, and the lines collected up to that point are returned,
        // possibly none.
        try
        {
            if (_smartWallsIntegration?.IsGenerateDivisionsBySplitParameterByPriorityEnabled()==true)
            {
                var dir = frameVectors.BottomToTop;
                part.GetMostDistantPointsOfElement(dir, frameVectors.Normal, dir, out var bottom, out var top);

                // Each edge line is cut between the two bounding planes, so it runs across the
                // part at its bottom or top extreme.
                var line = bp.GetLineBetweenBounds(bottom);
                if (addFirstSplitLine)
                    designHorizontalSplitLines.Add(new SplittingCurve(line, "HoriznotalSplit"));
                if (addLastSplitLine)
                    designHorizontalSplitLines.Add(new SplittingCurve(bp.GetLineBetweenBounds(top), "HoriznotalSplit"));
            }
        }
        catch
        {
        }

        return designHorizontalSplitLines;
    }
}
