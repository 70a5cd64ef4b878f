/*
 * Builds or refreshes the framing beams of a horizontal additional nogging that spans between two
 * segment beams of a frame. It finds an insert line in four steps: it takes a measure base point
 * on one of the two segment lines, pushes it up or down by an offset distance, runs an unbounded
 * line along the frame's start-to-end direction, and cuts that line where it crosses both segment
 * lines. When such a line exists, the segment's custom data is reinitialised, the old beams on its
 * profile curve are removed and a HorizontalAdditionalNoggingCustomUpdater places new ones. When
 * no line is found, every beam on the profile curve is removed instead.
 */
using System.Collections.Generic;
using System.Linq;

using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;

using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal 
{
  /// <summary>
  /// Holds the frame, host, manager and opening boxes for one host so that CreateUpdate can be
  /// called once per segment; the document is read from the host rather than passed in.
  /// </summary>
  public class AdditionalHorizontalLongNoggingsCreator
  {
    private readonly TotalFrame                                           _currentWallFrame;
    private readonly Autodesk.Revit.DB.Document                           _doc;
    private readonly FramingHost                                          _currentHostObject;

    /// <summary>
    /// Passed unchanged to every HorizontalAdditionalNoggingCustomUpdater this class creates.
    /// </summary>
    private readonly List<OrientedXYZBox>                                 _openingBoxes;
    private readonly WallFramingManager                                   _frameManager;

    public AdditionalHorizontalLongNoggingsCreator(TotalFrame currentWallFrame, FramingHost currentHostObject, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
    {
      _currentWallFrame     = currentWallFrame;
      _currentHostObject    = currentHostObject;
      _doc                  = _currentHostObject.Document;

      _openingBoxes         = openingBoxes;
      _frameManager         = frameManager;
    }
    /// <summary>
    /// Uses the manager given to the constructor. It returns early when a shown progress bar was
    /// cancelled by the user, and it swallows any exception, so the call never throws.
    /// </summary>
    public void CreateUpdate(AdditionalElementCreateData currentSegment, AdditionalElementCreateData mainGroupSegment, int number)
    {
      try
      {
        if (Progress.IsShown && Progress.WasTerminatedByUser)    
        {
          return;
        }
        CreateUpdate(currentSegment, mainGroupSegment, number, _frameManager);
      }
      catch{ }
    }
    public void CreateUpdate(AdditionalElementCreateData currentSegment, AdditionalElementCreateData mainGroupSegment, int number, WallFramingManager frameManager)
    {
      try
      {
        // A null line means the segment is not Horizontal or the unbounded line missed one of the
        // two segment lines; that case goes to the else branch, which deletes the segment's beams.
        var insertLine = GetInsertLine(currentSegment, frameManager);
        if (insertLine != null)
        {
          // Cancellation is checked again after the line computation, which may refresh segment
          // beams, so no beams are touched once the user stops.
          if (Progress.IsShown && Progress.WasTerminatedByUser)    
          {
            return;
          }

          HorizontalAdditionalNoggingCustomUpdater.InitAdditionalIfEmpty(currentSegment, insertLine, frameManager.Frame, forceUpdate:true);

          //remove previous custom beams for original Horizontal noggings
          UtilsWallPlus.RemoveAddSegmentFramingBeams(currentSegment.CreatedSegment.ProfileCurve, mainGroupSegment.NoggingSettings.Block.Block.Definition.GetTotalBeamCount(), _doc);
          // The level is read from the start segment's beam; the updater then receives the end
          // beam before the start beam.
          var level = LevelUtils.GetLevel(currentSegment.StartSegment.SegmentBeam);
          var updater = new HorizontalAdditionalNoggingCustomUpdater(frameManager, _doc, mainGroupSegment.NoggingSettings, level, _openingBoxes, currentSegment.EndSegment.SegmentBeam, currentSegment.StartSegment.SegmentBeam);
          updater.CreateUpdate(currentSegment, mainGroupSegment, insertLine);
        }
        else
        {
          // The null-conditional chain means that a missing segment, created segment or profile
          // curve removes nothing and raises nothing.
          currentSegment?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(_doc);
        }
      }
      catch { }
    }
  
    /// <summary>
    /// Uses the one segment both as the main group and as the current group, so its own
    /// DistanceFromMeasureSegment sets the height.
    /// </summary>
    public static Line GetInsertLine(AdditionalElementCreateData createData, WallFramingManager frameManager)
    {
      return GetHorizontalAdditionalInsertLine(createData, createData, frameManager);
    }

    /// <summary>
    /// Returns the bounded nogging line, or null when AddType is not Horizontal or either crossing
    /// is missing; exceptions are rethrown to the caller. The end segments, settings and offsets
    /// come from mainGroupSegment, and only DistanceFromMeasureSegment comes from
    /// currentGroupSegment.
    /// </summary>
    public static Line GetHorizontalAdditionalInsertLine(AdditionalElementCreateData mainGroupSegment, AdditionalElementCreateData currentGroupSegment, WallFramingManager frameManager)
    {
      try
      {
        if (mainGroupSegment.AddType == AdditionalElementType.Horizontal)
        {
          var startEndLine = mainGroupSegment.StartSegment.SegmentLine;
          var secondEndLine = mainGroupSegment.EndSegment.SegmentLine;

          // A segment line that has not been built yet is refreshed from the document once before
          // it is used.
          if(startEndLine == null)
          {
            mainGroupSegment.StartSegment.GetSegmentBeamAndRefreshInfo(frameManager.FrameHost.Document, frameManager);
            startEndLine = mainGroupSegment.StartSegment.SegmentLine;
          }
          if(secondEndLine == null)
          {
            mainGroupSegment.EndSegment.GetSegmentBeamAndRefreshInfo(frameManager.FrameHost.Document, frameManager);
            secondEndLine = mainGroupSegment.EndSegment.SegmentLine;
          }

          var measureBasePoint  = GetMeasureBasePoint(out var pushFromMeasureSegmentVec, mainGroupSegment, frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, frameManager.Frame);

          var distanceToMeasureSegment = mainGroupSegment.GetMeasureToDeltaInVector(frameManager.FrameHost.Document, frameManager.Frame);
          var d = mainGroupSegment.GetDistanceFromMeasureSegment(frameManager.Frame.CommonWallFrameInfo.FrameHostSlope, frameManager.FrameHostProfile.GetCurrentLayerWidth(), currentGroupSegment.DistanceFromMeasureSegment);
          d = RecalculateAppliedOffsetIfNotRotateBySlope(d, frameManager.Frame, mainGroupSegment.NoggingSettings, frameManager.FrameHost.Document) + distanceToMeasureSegment;

          var mainLine = LineUtils.NewLineUnbound(measureBasePoint + pushFromMeasureSegmentVec * d, frameManager.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
          var firstLinePoint = IntersectionUtils.GetCurvesIntersectionPoint(startEndLine, mainLine);

          var secondLinePoint = IntersectionUtils.GetCurvesIntersectionPoint(secondEndLine, mainLine);

          if(firstLinePoint != null && secondLinePoint != null)
          {
            // The line runs from the start segment crossing to the end segment crossing and is
            // then passed through LengthenLine with the group's StartOffset and EndOffset.
            return LineUtils.NewLineBound(firstLinePoint, secondLinePoint).LengthenLine(mainGroupSegment.StartOffset, mainGroupSegment.EndOffset);
          }
        }
      }
      catch { throw; }

      return null;
    }
    
    /// <summary>
    /// With null settings the offset is returned unchanged. Otherwise a custom dimension of the
    /// nogging block is measured along bottom-to-top and the frame normal. The offset is then
    /// recalculated by the array's calculation type for the host slope, and the array's
    /// slope-dependent extra offset for that dimension is added. An exception returns the offset as
    /// computed up to that step.
    /// </summary>
    public static double RecalculateAppliedOffsetIfNotRotateBySlope(double appliedOffset, TotalFrame frame, NoggingSettings settings, Autodesk.Revit.DB.Document doc)
    {
      try
      {
        if(settings != null)
        {
          double customDim = 0; 
          var customDimAnalyzer = new CustomJoinDimensionAnalyzer(settings.Block?.Block, frame.GetCurrentLayerWidth(), doc);
          customDim = customDimAnalyzer.GetCustomDimension(frame.CommonWallFrameInfo.FrameV.BottomToTop, frame.CommonWallFrameInfo.FrameV.Normal, false);
          appliedOffset = settings.Settings.Array1.RecalculateOffsetByCalculationType(appliedOffset, frame.CommonWallFrameInfo.FrameHostSlope);
          
          appliedOffset += settings.Settings.Array1.GetAdditionalOffsetBySlope(frame.CommonWallFrameInfo.FrameHostSlope, customDim);
        }
      }
      catch { }
      return appliedOffset;
    }
      
    /// <summary>
    /// Chooses which of the two segment lines to measure from and returns a point on it;
    /// pushFromMeasureSegmentVec is set to the direction in which the nogging is pushed away from
    /// that point.
    /// </summary>
    public static XYZ GetMeasureBasePoint(out XYZ pushFromMeasureSegmentVec, AdditionalElementCreateData createData, XYZ bottomToTopVec, TotalFrame frame)
    {
      XYZ measureBasePoint;
      //get measure segment for Horizontals
      var startEndPoints = new List<Curve>{ createData.StartSegment.SegmentLine }.GetEndPointsWithIndex();
      var secondEndPoints = new List<Curve>{ createData.EndSegment.SegmentLine }.GetEndPointsWithIndex();
      // From-top arrays push downward. Each segment line supplies the end point that sorts last
      // under a comparer along bottom-to-top, and IsGreater between the two picks the end segment
      // or the start segment; FromHigherElementInPairFromTop inverts that pick.
      if(ArrayFromTopBottomUtils.IsFromTop(createData.NoggingSettings.Settings.Array1.ArrayDirection))
      {
        pushFromMeasureSegmentVec = bottomToTopVec.Negate();
        var comparer = new XYZ_ByDirectionComparer(bottomToTopVec);
        var firstLowestEndPoint = startEndPoints.OrderBy(x => x.Point, comparer).LastOrDefault();
        var secondLowestEndPoint = secondEndPoints.OrderBy(x => x.Point, comparer).LastOrDefault();

        var isComparerRes = comparer.IsGreater(firstLowestEndPoint.Point, secondLowestEndPoint.Point);
        if(createData.NoggingSettings.Settings.Array1.ArrayDirection == ArrayFromTopBottom.FromHigherElementInPairFromTop)
        {
          isComparerRes = !isComparerRes;
        }
        if(isComparerRes)
        {
          measureBasePoint = secondLowestEndPoint.Point;
          var offs = createData.EndSegment.SegmentBeam.GetEndFlange();
          // When the beam end is not rotated by the slope, the flange is divided by cos(slope).
          // For example, a 0.2 flange on a 60° slope gives 0.4, and half of that, 0.2, moves the
          // base point along bottom-to-top.
          if(!createData.EndSegment.SegmentBeam.IsEndRotateBySlope())
          {
            offs /= frame.CommonWallFrameInfo.FrameHostSlope.SafeCos();
          }
          measureBasePoint += bottomToTopVec * offs / 2.0;
        }
        else
        {
          measureBasePoint = firstLowestEndPoint.Point;
          var offs = createData.StartSegment.SegmentBeam.GetEndFlange();
          if(!createData.StartSegment.SegmentBeam.IsEndRotateBySlope())
          {
            offs /= frame.CommonWallFrameInfo.FrameHostSlope.SafeCos();
          }
          measureBasePoint += bottomToTopVec * offs / 2.0;
        }
      }
      else
      {
        // This branch mirrors the from-top one: it pushes upward, compares along top-to-bottom,
        // lets FromHigherElementInPairFromBottom invert the pick, and uses the start flange and
        // start rotation to move the base point down by half the flange.
        pushFromMeasureSegmentVec = bottomToTopVec;
        var comparer = new XYZ_ByDirectionComparer(bottomToTopVec.Negate());
        var firstHighestEndPoint = startEndPoints.OrderBy(x => x.Point, comparer).LastOrDefault();
        var secondHighrestEndPoint = secondEndPoints.OrderBy(x => x.Point, comparer).LastOrDefault();

        var isComparerRes = comparer.IsGreater(firstHighestEndPoint.Point, secondHighrestEndPoint.Point);
        if(createData.NoggingSettings.Settings.Array1.ArrayDirection == ArrayFromTopBottom.FromHigherElementInPairFromBottom)
        {
          isComparerRes = !isComparerRes;
        }
        if(isComparerRes)
        {
          var offs = createData.EndSegment.SegmentBeam.GetStartFlange();
          if(!createData.EndSegment.SegmentBeam.IsStartRotateBySlope())
          {
            offs /= frame.CommonWallFrameInfo.FrameHostSlope.SafeCos();
          }
          measureBasePoint = secondHighrestEndPoint.Point;
          measureBasePoint += bottomToTopVec.Negate() * offs / 2.0;
        }
        else
        {
          var offs = createData.StartSegment.SegmentBeam.GetStartFlange();
          if(!createData.StartSegment.SegmentBeam.IsStartRotateBySlope())
          {
            offs /= frame.CommonWallFrameInfo.FrameHostSlope.SafeCos();
          }
          measureBasePoint = firstHighestEndPoint.Point;
          measureBasePoint += bottomToTopVec.Negate() * offs / 2.0;
        }
      }

      return measureBasePoint;
    }
  }
}
