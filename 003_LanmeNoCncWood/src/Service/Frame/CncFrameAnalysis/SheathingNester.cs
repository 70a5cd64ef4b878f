/*
 * Turns the sheathing sheets of a parsed frame into parts nested on raw stock boards. NestParts
 * walks each real sheathing CLT layer, collects the cut edges of its parts projected onto the
 * layer's table side, and matches each sheet's material parameter against the stock entries. For
 * each match, FitAndPositionPartInRawpart places the sheet, with any edge extensions, on a board
 * of its own. NestMultiple then repacks sheets of one material along the boards' long side, after
 * which saw cut curves are computed and nested sheets leave the layer's sheet list. CheckNeighbors
 * and DoCurvesOverlap stop edges that meet a sheet of another material from being extended.
 */
using Autodesk.Revit.DB;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
  public class SheathingNester
  {
    private readonly FrameAnalyzerConfiguration _config;

    public SheathingNester(FrameAnalyzerConfiguration config) => _config = config;

    public IParsedHost NestParts(IParsedHost parsedFrame, bool allowMultiplePartPerRawpart = false)
    {
      // Without a material parameter no sheet can be matched to stock, so the frame is returned
      // unchanged.
      if (_config?.SheathingNestingStock?.MaterialIdParam == null)
        return parsedFrame;
      var appConfig = _config.AdvancedConfig;
      if (appConfig.SheathingNestingConfigSettings.Perform)
      {
        // Only non-virtual CLT layers whose first layer is sheathing are nested; other layers keep
        // their sheets as they are.
        foreach (ParsedLayerCLT slayer in parsedFrame.ParsedLayers.FindAll(layer => !layer.IsVirtualByCompoundLayerStructureInfo && layer.FirstLayer().IsSheating()).Where(l => l is ParsedLayerCLT).Select(l => l as ParsedLayerCLT))
        {
          var list = GetTouchingProfileSidesOfLayer(slayer, parsedFrame);
          slayer.TouchingProfileSides = list;
          bool invertX = false;
          // When the setting is on, layers not on the exterior side of the core are mirrored in X.
          if (appConfig.SheathingNestingConfigSettings.InteriorSheathingFlipped)
            invertX = !slayer.IsExteriorFromCore();
          foreach (IParsedSheat sheath in slayer.Sheets)
          {
            string paramValue = sheath.E.GetParameterValueString(_config.SheathingNestingStock.MaterialIdParam.Name);
            var stockPiece = _config.SheathingNestingStock.StockEntries.FirstOrDefault(x => string.Equals(x.MaterialID, paramValue));
            // Sheets with no stock entry for their material value get no board and stay in
            // slayer.Sheets.
            if (stockPiece != null)
            {
              // Trimming is null when the stock entry has no index or no tongue-groove entry
              // carries that index.
              var tongueGrooveProcessing = stockPiece.PartTrimmingIndex.HasValue ? _config.SheathingNestingStock.TongueGrooveEntries.FirstOrDefault(x => x.Index == stockPiece.PartTrimmingIndex) : null;
              var stockTrimming = stockPiece.StockTrimmingIdex.HasValue ? _config.SheathingNestingStock.TongueGrooveEntries.FirstOrDefault(x => x.Index == stockPiece.StockTrimmingIdex) : null;
              var rawBoard = ParsedRawSheathingBoard.CreateFromStockEntry(sheath, stockPiece, tongueGrooveProcessing, stockTrimming);
              rawBoard.SetContourCurvesAndBP(sheath, slayer.BP.TableSide);
              // Each sheet is first fitted alone on a fresh board; boards can be merged later by
              // NestMultiple.
              FitAndPositionPartInRawpart(slayer, list, sheath, rawBoard, parsedFrame.FrameVectors, invertX, slayer.Sheets);
              slayer.RawSheathingBoards.Add(rawBoard);
            }
          }
          slayer.RawSheathingBoards = NestMultiple(slayer.RawSheathingBoards, _config.AdvancedConfig.SheathingNestingConfigSettings.MultipleNestingMinGap);
          foreach (var rb in slayer.RawSheathingBoards)
            foreach (var ps in rb.ParsedSheaths)
              ps.CalculateSawCutCurves(ps.OriginalParentBoard.ProfileContour.ContourLoop, _config.ExportConfig.FrameElementsConfig.FrameOutlineDirection);
          // Every sheath on a returned board is removed, including those on boards that carry an
          // error message.
          slayer.RawSheathingBoards.ForEach(rb => rb.ParsedSheaths.Select(x => x.Sheath).ToList().ForEach(ps => slayer.Sheets.Remove(ps)));
        }
      }
      return parsedFrame;
    }

    /// <summary>
    /// Returns boards that were invalid on entry, followed by every valid board still holding
    /// sheaths after repacking; boards emptied by repacking are dropped.
    /// </summary>
    private static List<ParsedRawSheathingBoard> NestMultiple(List<ParsedRawSheathingBoard> rawSheathingBoards, double minGap)
    {
      // Within a material, boards with the most free length come first, so each sheath tries those
      // boards before the others.
      var boardsByMatId = rawSheathingBoards
        .Where(r => r.ParsedSheaths.IsNotEmpty() && string.IsNullOrWhiteSpace(r.ErrorMessage))
        .GroupBy(r => r.MaterialId)
        .ToDictionary(g => g.Key, g => g.OrderByDescending(x => x.GetAvailableLength(minGap)).ToList());

      var nonValidBoards = rawSheathingBoards.Where(r => r.ParsedSheaths.IsEmpty() || !string.IsNullOrWhiteSpace(r.ErrorMessage)).ToList();

      foreach (var kv in boardsByMatId.Values)
      {
        // Longest sheaths are placed first; all boards are emptied so every sheath is placed
        // again.
        var sheaths = kv.SelectMany(x => x.ParsedSheaths).OrderByDescending(x => x.ExportLength).ToList();
        kv.ForEach(x => x.ParsedSheaths = new List<NestedParsedSheath>());
        while (sheaths.Count > 0)
        {
          bool added = false;
          // After a sheath is removed the loop breaks and restarts, since continuing to enumerate
          // the modified list would throw.
          foreach (var iSheath in sheaths)
          {
            added = false;
            foreach (var board in kv)
            {
              // A sheath goes on the first board whose free length, minus the gap, holds its
              // export length and which still accepts parts under the limit of 2.
              if (iSheath.ExportLength.IsLessOrEqual(board.GetAvailableLength(minGap)) && board.IsOpenForMoreParts(2))
              {
                // The shift is the length already used: with LongerSideLength 2500 and 1400
                // available, both offsets move by 1100.
                iSheath.YOffset -= board.LongerSideLength - board.GetAvailableLength(minGap);
                iSheath.YOffsetSawContour += board.LongerSideLength - board.GetAvailableLength(minGap);
                board.ParsedSheaths.Add(iSheath);
                sheaths.Remove(iSheath);
                added = true;
                break;
              }
            }
            if (added)
              break;
            if (sheaths.IsEmpty())
              break;
          }
        }
        foreach (var board in kv)
        {
          if (board.ParsedSheaths.IsNotEmpty())
          {
            // On a shared board the last sheath placed is pinned to the far end of the long side,
            // overriding its accumulated shift.
            if (board.ParsedSheaths.Count > 1)
            {
              var lastSheath = board.ParsedSheaths.Last();
              lastSheath.YOffsetSawContour = board.LongerSideLength - lastSheath.ExportLength;
              if ((lastSheath.Turn90Deg && !lastSheath.InvertX) || lastSheath.Turn180Deg)
                lastSheath.YOffset = 0;
              else
                lastSheath.YOffset = lastSheath.ExportLength;
            }
            nonValidBoards.Add(board);
          }
        }
      }
      return nonValidBoards;
    }

    /// <summary>
    /// Gathers edges of type Cut from the outer and inner models of every part in the layer,
    /// analysed along the layer's external normal, and projects them onto the table side plane.
    /// </summary>
    private static List<Curve> GetTouchingProfileSidesOfLayer(IParsedLayer layer, IParsedHost parsedFrame)
    {
      var layerParts = layer.LayerParts();
      var partsAnalysisInfo = PartsAnalysisInfoBuilder.Create(parsedFrame.FrameVectors)
        .SetAnalysisNormal(layer.ExternalFromCoreP.Normal)
        .Build(layerParts, true);
      var edgeCurves = new List<Curve>();
      foreach (var info in partsAnalysisInfo)
      {
        var models = info.GetOutterAndInnerModels();
        foreach (var model in models)
        {
          var edges = model.GetAllEdges();
          foreach (var edge in edges)
          {
            if (edge.EdgeType == PartEdgeType.Cut)
              edgeCurves.Add(edge.EdgeCurve);
          }
        }
      }
      return ProjectionUtils.CurvesProjectionOnPlane(layer.BP.TableSide, edgeCurves);
    }


    /// <summary>
    /// Builds the nested sheath for one sheet on its board: decides which edges are trimmed,
    /// extends the length by the trimming widths, then tries two orientations and sets offsets,
    /// rotation flags and an error message if neither fits.
    /// </summary>
    private void FitAndPositionPartInRawpart(IParsedLayer layer, List<Curve> touchingSidesWithinLayer, IParsedSheat parsedSheath, ParsedRawSheathingBoard rawBoard, FrameVectorBase fv, bool invertX, List<IParsedSheat> allSheathsInLayer)
    {
      var curvesPlane = layer.BP.TableSide;
      // A side counts as trimmed only if one of its projected curves lies on a touching cut edge
      // within 0.001.
      var leftSidesToCheck = parsedSheath.ProfileContour.LeftSide.Where(c => touchingSidesWithinLayer.Any(t => ProjectionUtils.CurveProjectionOnPlane(c, curvesPlane).IsOnCurve(t, 0.001))).ToList();
      var rightSidesToCheck = parsedSheath.ProfileContour.RightSide.Where(c => touchingSidesWithinLayer.Any(t => ProjectionUtils.CurveProjectionOnPlane(c, curvesPlane).IsOnCurve(t, 0.001))).ToList();
      // Unless trimming between types is allowed, sides that meet a sheet of a different material
      // are cleared.
      if (!_config.AdvancedConfig.SheathingNestingConfigSettings.TrimmingBetweenDifferentTypes)
        CheckNeighbors(ref leftSidesToCheck, ref rightSidesToCheck, parsedSheath, allSheathsInLayer.Where(s => s.E.Id != parsedSheath.E.Id).ToList(), curvesPlane);
      bool isLeftSideTrimmed = leftSidesToCheck.IsNotEmpty();
      bool isRightSideTrimmed = rightSidesToCheck.IsNotEmpty();

      double tsWidth = 0.0;
      double wsWidth = 0.0;
      if (rawBoard.PartTrimmingInfo != null)
      {
        tsWidth = isLeftSideTrimmed ? rawBoard.PartTrimmingInfo.LsExtension : 0.0;
        wsWidth = isRightSideTrimmed ? rawBoard.PartTrimmingInfo.RsExtension : 0.0;
        // For a mirrored layer the left and right extensions swap, so the left trim uses the
        // right-side width.
        if (invertX)
        {
          tsWidth = isLeftSideTrimmed ? rawBoard.PartTrimmingInfo.RsExtension : 0.0;
          wsWidth = isRightSideTrimmed ? rawBoard.PartTrimmingInfo.LsExtension : 0.0;
        }
      }
      else
        isLeftSideTrimmed = isRightSideTrimmed = false;
      var fitPart = new NestedParsedSheath(parsedSheath, parsedSheath.L_by_Solids + tsWidth + wsWidth, fv, rawBoard);
      fitPart.InvertX = invertX;
      fitPart.FitsInRawpart = false;
      // Only a sheet as thick as the board can fit; otherwise it falls through to the error below.
      if (DoubleUtilities.IsDoublesEqual(parsedSheath.W_by_Solids, rawBoard.Thickness))
      {
        // First orientation: length across the short side, height along the long side.
        if (fitPart.Length.IsLessOrEqual(rawBoard.ShorterSideLength) && parsedSheath.H_by_Solids.IsLessOrEqual(rawBoard.LongerSideLength))
        {
          fitPart.FitsInRawpart = true;
          fitPart.YOffset = rawBoard.LongerSideLength;
          // Only the right edge is trimmed; an opposite side processing match turns the part 180
          // degrees instead.
          if (isRightSideTrimmed && !isLeftSideTrimmed)
          {
            //Only right edge is trimmed
            if (rawBoard.PartRawpartSideProcessingsMatch == RawNestedSheathingSideProcessingMatching.Opposite)
            {
              fitPart.Turn180Deg = true;
              fitPart.XOffset = fitPart.Length;
              fitPart.YOffsetSawContour = fitPart.YOffset = rawBoard.LongerSideLength - fitPart.Sheath.H_by_Solids;
            }
            else if (fitPart.RightDesignation == rawBoard.RightDesignation)
              fitPart.XOffset = rawBoard.ShorterSideLength - fitPart.Length;
            // The saw contour sits at the board's far short-side edge: Shorter 1250, length 1200
            // gives 50.
            fitPart.XOffsetSawContour = rawBoard.ShorterSideLength - fitPart.Length;
          }
          else
          {
            fitPart.XOffsetSawContour = tsWidth;
            if (rawBoard.PartRawpartSideProcessingsMatch == RawNestedSheathingSideProcessingMatching.Opposite)
            {
              fitPart.Turn180Deg = true;
              fitPart.YOffsetSawContour = 0;
              fitPart.YOffset = rawBoard.LongerSideLength - fitPart.Sheath.H_by_Solids;
              if (!isRightSideTrimmed && isLeftSideTrimmed)
                fitPart.XOffset = rawBoard.ShorterSideLength - tsWidth;
              else
              {
                fitPart.XOffset = fitPart.Length - tsWidth;
                fitPart.XOffsetSawContour += rawBoard.ShorterSideLength - fitPart.Length;
              }
            }
            else if (fitPart.LeftDesignation == rawBoard.LeftDesignation)
              fitPart.XOffset = tsWidth;
          }
          // Mirroring reflects XOffset across the short side and moves the part by the board
          // thickness in Z.
          if (invertX)
          {
            fitPart.XOffset = rawBoard.ShorterSideLength - fitPart.XOffset;
            fitPart.ZOffset = rawBoard.Thickness;
          }
        }
        // Second orientation, rotated 90 degrees, only for untrimmed sheets; it runs after the
        // first, so when both fit its offsets and flags win.
        if (fitPart.Length.IsLessOrEqual(rawBoard.LongerSideLength) && parsedSheath.H_by_Solids.IsLessOrEqual(rawBoard.ShorterSideLength) && !(isLeftSideTrimmed || isRightSideTrimmed))
        {
          fitPart.FitsInRawpart = true;
          fitPart.Turn90Deg = true;
          fitPart.XOffset = 0;
          if (invertX)
          {
            fitPart.YOffset = rawBoard.LongerSideLength;
            fitPart.YOffsetSawContour = 0;
            fitPart.ZOffset = rawBoard.Thickness;
          }
          else
          {
            fitPart.YOffsetSawContour = 0;
            fitPart.YOffset = rawBoard.LongerSideLength - fitPart.ExportLength;
          }
        }
      }
      if (!fitPart.FitsInRawpart)
        rawBoard.ErrorMessage = string.Format($"STOCK MATERIAL SIZE IS INCOMPATIBLE");
      // The extended contour is only computed when some extension width is non-zero.
      if (tsWidth != 0 || wsWidth != 0)
        fitPart.CalculateExtendedContour(isLeftSideTrimmed, isRightSideTrimmed, tsWidth, wsWidth);
      rawBoard.ParsedSheaths.Add(fitPart);
    }

    /// <summary>
    /// Clears a whole side list when it meets the opposite side of another sheet whose material
    /// value differs; ref lets the caller see the replaced lists.
    /// </summary>
    private void CheckNeighbors(ref List<Curve> leftSidesToCheck, ref List<Curve> rightSidesToCheck, IParsedSheat actualSheath, List<IParsedSheat> otherSheaths, Plane curvesPlane)
    {
      foreach (var s in otherSheaths)
      {
        var rightCurves = s.ProfileContour.RightSide.Select(c => ProjectionUtils.CurveProjectionOnPlane(c, curvesPlane)).ToList();
        if (DoCurvesOverlap(leftSidesToCheck, rightCurves) &&
          s.E.GetParameterValueString(_config.SheathingNestingStock.MaterialIdParam.Name) != actualSheath.E.GetParameterValueString(_config.SheathingNestingStock.MaterialIdParam.Name))
          leftSidesToCheck = new List<Curve>();

        var leftCurves = s.ProfileContour.LeftSide.Select(c => ProjectionUtils.CurveProjectionOnPlane(c, curvesPlane)).ToList();
        if (DoCurvesOverlap(rightSidesToCheck, leftCurves) &&
          s.E.GetParameterValueString(_config.SheathingNestingStock.MaterialIdParam.Name) != actualSheath.E.GetParameterValueString(_config.SheathingNestingStock.MaterialIdParam.Name))
          rightSidesToCheck = new List<Curve>();
      }
    }

    /// <summary>
    /// True when some pair is parallel within 0.01 and an endpoint of either lies on the other,
    /// meaning collinear touching or overlapping edges; an empty list gives false.
    /// </summary>
    private static bool DoCurvesOverlap(List<Curve> aCurves, List<Curve> bCurves)
    {
      return aCurves.Any(a => bCurves.Any(b => a.AreParallel(b, 0.01) && (a.IsPointOnCurve(b.EndPoint(0)) || a.IsPointOnCurve(b.EndPoint(1)) || b.IsPointOnCurve(a.EndPoint(0)) || b.IsPointOnCurve(a.EndPoint(1)))));
    }
  }
}
