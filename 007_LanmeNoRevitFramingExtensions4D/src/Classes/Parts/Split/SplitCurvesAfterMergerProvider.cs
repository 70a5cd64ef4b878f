using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split;

/// <summary>
///     Merges sheets before the part is divided: a plain split line (sheet size, no tag of its own) is dropped where
///     the two pieces it parts still fit on one sheet together, in the order the layout's merge type gives (dropping
///     vertical lines merges pieces side by side, dropping horizontal ones merges them on top of each other). The
///     pieces are measured between the remaining lines of the same direction and the part's own extent.
/// </summary>
public static class SplitCurvesAfterMergerProvider
{
    private static readonly string[] MergibleTags = { "", "HoriznotalSplit", "CustomSplit" };

    public static List<SplittingCurve> MergeAtDivisionCurvesLevel(Part sheetingPart, FramingHost frameHost,
        PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo, XYZ starToEndDirection,
        SheathingLayout sheathingLayout, PartConnectionSettings startConnectionSettings,
        PartConnectionSettings endConnectionSettings, List<SplittingCurve> divisionCurves,
        PartSplitter.SplitPriorityMode splitMode)
    {
        try
        {
            var dimensions = sheathingConfig.GetSheathingDimensions();
            SheetDimensions sheet = sheathingLayout.PerpendicularToStudJoist ? dimensions?.Horizontal : dimensions?.Vertical;
            if (sheet == null)
            {
                return divisionCurves;
            }

            var leftToRight = frameHost.Fv.LeftToRight;
            var bottomToTop = frameHost.Fv.BottomToTop;
            sheetingPart.GetMostDistantPointsOfElement(leftToRight, frameHost.Fv.Normal, bottomToTop, out var left, out var right);
            sheetingPart.GetMostDistantPointsOfElement(bottomToTop, frameHost.Fv.Normal, bottomToTop, out var bottom, out var top);

            var result = divisionCurves.ToList();
            var mergeType = sheathingLayout.PartMergeType;

            if (mergeType == PartMergeType.HorizontalFirstVerticalSecond || mergeType == PartMergeType.HorizontallyOnly)
            {
                result = Merge(result, bottomToTop, leftToRight, left, right, bottom, top, sheet);
            }

            if (mergeType == PartMergeType.HorizontalFirstVerticalSecond || mergeType == PartMergeType.VerticalFirstHorizontalSecond
                || mergeType == PartMergeType.VerticallyOnly)
            {
                result = Merge(result, leftToRight, bottomToTop, bottom, top, left, right, sheet);
            }

            if (mergeType == PartMergeType.VerticalFirstHorizontalSecond)
            {
                result = Merge(result, bottomToTop, leftToRight, left, right, bottom, top, sheet);
            }

            return result;
        }
        catch
        {
            return divisionCurves;
        }
    }

    /// <summary>
    ///     Drops the mergible lines running along lineDirection (placed along "across", from start to end) while the
    ///     pieces either side of a line fit on one sheet together; the pieces' other size is the widest gap between the
    ///     lines running along "across" (placed along lineDirection, within the part's extent otherStart to otherEnd).
    /// </summary>
    private static List<SplittingCurve> Merge(List<SplittingCurve> curves, XYZ lineDirection, XYZ across, XYZ start, XYZ end,
        XYZ otherStart, XYZ otherEnd, SheetDimensions sheet)
    {
        var lines = curves.Where(x => x.SplitCurve is Line && x.SplitCurve.AreParallel(lineDirection)).ToList();
        var otherLines = curves.Where(x => x.SplitCurve is Line && x.SplitCurve.AreParallel(across)).ToList();
        double otherSize = GetLargestPiece(otherLines, lineDirection, otherStart, otherEnd);

        var positions = lines.Select(x => new { Curve = x, At = across.DotProduct(x.SplitCurve.GetEndPoint(0) - start) })
            .OrderBy(x => x.At).ToList();
        double total = across.DotProduct(end - start);

        var dropped = new List<SplittingCurve>();
        double pieceStart = 0;
        for (int i = 0; i < positions.Count; i++)
        {
            double nextKept = i + 1 < positions.Count ? positions[i + 1].At : total;
            bool mergible = MergibleTags.Contains(positions[i].Curve.Tag ?? "");
            double merged = nextKept - pieceStart;
            if (mergible && sheet.AllowsDimensions(merged, otherSize))
            {
                dropped.Add(positions[i].Curve);
            }
            else
            {
                pieceStart = positions[i].At;
            }
        }

        return curves.Except(dropped).ToList();
    }

    private static double GetLargestPiece(List<SplittingCurve> lines, XYZ across, XYZ start, XYZ end)
    {
        var positions = lines.Select(x => across.DotProduct(x.SplitCurve.GetEndPoint(0) - start)).ToList();
        positions.Add(0);
        positions.Add(across.DotProduct(end - start));
        positions = positions.OrderBy(x => x).ToList();

        double largest = 0;
        for (int i = 1; i < positions.Count; i++)
        {
            largest = System.Math.Max(largest, positions[i] - positions[i - 1]);
        }

        return largest;
    }
}
