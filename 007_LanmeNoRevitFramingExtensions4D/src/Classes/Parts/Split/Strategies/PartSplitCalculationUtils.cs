/*
 * Computes where a part is cut across its height and the slabs that result.
 * GenerateHorizontalSplitLines finds the part's lowest and highest points along the frame's
 * bottom-to-top vector. It places cutting curves taken from the bounding planes: optional first
 * and last lines at those extremes and, when the SmartWalls option is on, a run of lines stepped
 * upward by sheet lengths. GetBoundingPlanes turns an ordered list of such curves into consecutive
 * plane pairs, one per resulting piece. GetAvailableDivisionProfiles lists the profile types a
 * division can use.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Geometry;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Utilities;
using System.Collections.Generic;
using System.Linq;

public static class PartSplitCalculationUtils
{
    /// <summary>
    /// Builds the cutting curves from the bottom of the part upward, so the returned list follows
    /// the bottom-to-top direction.
    /// </summary>
    public static List<SplittingCurve> GenerateHorizontalSplitLines(
        this Autodesk.Revit.DB.Part part,
        LanmeNo.WorkshopDrawings.Model.TwoBoundingPlanes bp,
        FrameVectorBase frameVectors,
        SheetDimensions dimensions,
        bool addFirstSplitLine,
        bool addLastSplitLine,
        double divisionOffset,
        SmartWalls.SmartWallsIntegration? smartWallsIntegration,
        bool verticalSecondRowOverlap,
        SheathingLayout sheathingLayout,
        PartOrSheathingConfiguration sheathingConfig)
    {
        // Any exception inside the try keeps the curves gathered so far, so a caller can receive a
        // partial list rather than an error.
        var result = new List<SplittingCurve>();

        try
        {
            var bottomToTop = frameVectors.BottomToTop;
            // bottom and top are the part's extreme points along bottomToTop; every later shift
            // and bound check is measured from them.
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(part, bottomToTop, frameVectors.Normal,
                bottomToTop, out var bottom, out var top);
            Curve lineBetweenBounds = bp.GetLineBetweenBounds(bottom);

            // Add first split line at the start without any dimensions
            var startPoint = bottom;
            // The first line sits exactly at bottom and is added only while dimensions still
            // report a non-zero length.
            if (addFirstSplitLine && !DoubleUtilities.IsDoublesEqual(dimensions.GetLength(), 0))
                result.Add(new SplittingCurve(lineBetweenBounds, "HoriznotalSplit"));

            // Add [Symbolic Curve] split for upper sheet to overlap
            if (verticalSecondRowOverlap)
                result.Add(new SplittingCurve(lineBetweenBounds));

            // If SmartWallsIntegration is enabled, add split lines based on dimension
            if (smartWallsIntegration?.IsGenerateDivisionsByFramingPartDimensionsEnabled() == true)
            {
                // A non-zero offset moves the line up once, and the curve is kept only if the
                // shifted point lies strictly between bottom and top. The shifted line is also the
                // base the loop below keeps stepping from, while startPoint stays at bottom.
                if (!DoubleUtilities.IsDoublesEqual(divisionOffset, 0))
                {
                    var transform = Transform.CreateTranslation(bottomToTop * divisionOffset);
                    lineBetweenBounds = lineBetweenBounds.CreateTransformed(transform);
                    var offsettedStartPoint = startPoint + (bottomToTop * divisionOffset);

                    if (offsettedStartPoint.GetDistanceWithSign(top, bottomToTop) > 0 &&
                        offsettedStartPoint.GetDistanceWithSign(bottom, bottomToTop.Negate()) > 0)
                        result.Add(new SplittingCurve(lineBetweenBounds, "HoriznotalSplit"));
                }

                // Gap added between sheets is 0 when the sheathing dimensions already include
                // gaps, otherwise the layout's Gap; with a Gap of 4 the first step receives 2 and
                // every later step receives 4.
                var gap = sheathingConfig.GetSheathingDimensions()!.IncludeGaps ? 0 : sheathingLayout.Gap;

                var spliCounter = 0;
                // Each pass moves the line by the returned length and advances startPoint, so the
                // steps add up; the loop ends when the parameterless GetLength reads zero or when
                // a step reaches top.
                while (!DoubleUtilities.IsDoublesEqual(dimensions.GetLength(), 0))
                {
                    //Add an extra half gap for the first split curve 
                    var length = dimensions.GetLength(spliCounter == 0 ? gap / 2 : gap);
                    var transform = Transform.CreateTranslation(bottomToTop * length);
                    lineBetweenBounds = lineBetweenBounds.CreateTransformed(transform);
                    var offsettedStartPoint = startPoint + (bottomToTop * length);

                    // A point at or beyond top would cut outside the part, so that curve is
                    // dropped and stepping stops.
                    if (offsettedStartPoint.GetDistanceWithSign(top, bottomToTop) <= 0) break;

                    result.Add(new SplittingCurve(lineBetweenBounds, "HoriznotalSplit"));
                    startPoint = offsettedStartPoint;
                    spliCounter++;
                }
            }

            // Add the last split line at the end without any dimensions
            if (addLastSplitLine && !DoubleUtilities.IsDoublesEqual(dimensions.GetLength(), 0))
            {
                // The closing line lies on top, mirroring the first line at bottom.
                var lastLine = (Curve)bp.GetLineBetweenBounds(top);
                result.Add(new SplittingCurve(lastLine, "HoriznotalSplit"));
            }
        }
        catch
        {
            // ignored
        }

        return result;
    }

    /// <summary>
    /// Splits the span from bottomPoint to topPoint into pieces bounded by planes normal to
    /// bottomToTop, each passing through the start point of a split curve, so the curves must come
    /// ordered bottom to top. With two curves c0 and c1 the pieces are bottom–c0, c0–c1 and c1–top,
    /// with indexes 0, 1 and 2.
    /// </summary>
    public static List<LanmeNo.WorkshopDrawings.Model.TwoBoundingPlanes> GetBoundingPlanes(XYZ bottomPoint, XYZ topPoint, XYZ bottomToTop,
        List<Curve> horizontalSplitLines)
    {
        var result = new List<LanmeNo.WorkshopDrawings.Model.TwoBoundingPlanes>();
        if (horizontalSplitLines.Count > 0)
        {
            result.Add(new LanmeNo.WorkshopDrawings.Model.TwoBoundingPlanes
            {
                Plane1 = PlaneUtils.NewPlane(bottomToTop, bottomPoint),
                Plane2 = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(horizontalSplitLines.First(), 0)),
                Plane1IsBottomOfOriginal = true,
                IndexOfThisElementInOriginal = 0
            });
                                
            for (var i = 1; i < horizontalSplitLines.Count; i++)
            {
                result.Add(new LanmeNo.WorkshopDrawings.Model.TwoBoundingPlanes
                {
                    Plane1 = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(horizontalSplitLines[i - 1], 0)),
                    Plane2 = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(horizontalSplitLines[i], 0)),
                    IndexOfThisElementInOriginal =  i
                });
            }
                                
            result.Add(new LanmeNo.WorkshopDrawings.Model.TwoBoundingPlanes
            {
                Plane1 = PlaneUtils.NewPlane(bottomToTop, CurveUtils.GetEndPoint(horizontalSplitLines.Last(), 0)),
                Plane2 = PlaneUtils.NewPlane(bottomToTop, topPoint),
                Plane2IsTopOfOriginal = true,
                IndexOfThisElementInOriginal = horizontalSplitLines.Count
            });
        }
        else
        {
            // With no curves, a single piece covers the whole span and is flagged as both the
            // bottom and the top of the original.
            result.Add(new LanmeNo.WorkshopDrawings.Model.TwoBoundingPlanes
            {
                Plane1 = PlaneUtils.NewPlane(bottomToTop, bottomPoint),
                Plane2 = PlaneUtils.NewPlane(bottomToTop, topPoint),
                Plane1IsBottomOfOriginal = true,
                Plane2IsTopOfOriginal = true,
                IndexOfThisElementInOriginal = 0
            });
        }

        return result;
    }

    /// <summary>
    /// Returns the family symbols of one built-in category; any failure, including an element type
    /// that is not a FamilySymbol during Cast, yields an empty list.
    /// </summary>
    public static List<FamilySymbol> GetAvailableDivisionProfiles(Document doc)
    {
        try
        {
            return CollectorUtils.GetElementTypesOfCategory(doc, (BuiltInCategory)(-2008165)).Cast<FamilySymbol>()
                .ToList();
        }
        catch
        {
            // ignored
        }

        return new List<FamilySymbol>();
    }
}
