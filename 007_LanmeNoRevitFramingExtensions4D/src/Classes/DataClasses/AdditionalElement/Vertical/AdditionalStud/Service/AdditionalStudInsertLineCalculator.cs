/*
 * Finds where an additional vertical stud goes on a framed host. A start point is first snapped to
 * a crossing of the frame profile on the vertical through it and raised by the bottom offset. A
 * vertical from that point is then cut against the profile to find the top, which is lowered by
 * the top offset. GetInsertLine drives this through
 * GetStartPointRecalculatedSuchThatItIsInsideFrameProfile, which uses
 * GetStartPointForAdditionalVertical to size its search tolerance and
 * VerticalSupportStudInsertLineCalculator for the final start point and the polygon test.
 * GetStartPointWhenFromStartEndOfWall separately gives a point measured from the wall's start or
 * end.
 */
using System;
using System.Linq;

using LanmeNo.BimCore;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;

using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service
{
  public class AdditionalStudInsertLineCalculator
  {
    private readonly TotalFrame                                           _frame;
    private readonly FramingHost                                          _frameHost;
    private readonly WallFramingManager                                   _frameManager;

    public AdditionalStudInsertLineCalculator(WallFramingManager frameManager)
    {
      _frameManager = frameManager;
      _frame        = frameManager.Frame;
      _frameHost    = frameManager.FrameHost;
    }
    /// <summary>
    /// The line of an additional stud standing on the point: from where a vertical through the point
    /// enters the frame's profile (raised by the frame's bottom offset) up to where it next leaves it
    /// (lowered by the top offset). The stud's segment is given only where its start lies inside the
    /// frame polygon; null line when the vertical misses the profile.
    /// </summary>
    public static Line GetInsertLine(XYZ point, WallFramingManager wallFramingMngr, FamilySymbol symbol,
      out VerticalFrameSegment verticalSegment, Bounding.FramePolygon framePolygon)
    {
      // Assigned first so the out parameter is null on every failing path, including the catch.
      verticalSegment = null;
      try
      {
        var bottomToTop = wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop;
        var startPoint  = GetStartPointRecalculatedSuchThatItIsInsideFrameProfile(point, wallFramingMngr);
        var crossings   = new IntersectManager(wallFramingMngr.FrameHostProfile.Profile, wallFramingMngr.DatumPlane)
          .Intersect(LineUtils.NewLineUnbound(startPoint, bottomToTop));
        // Takes the first crossing, in the order Intersect returns them, that lies more than 0.001
        // above the start point along bottom-to-top; crossings at or just above the start are
        // skipped.
        var topPoint = crossings?.FirstOrDefault(x => (x - startPoint).DotProduct(bottomToTop) > 0.001);
        if (topPoint == null)
        {
          return null;
        }
        topPoint -= bottomToTop * wallFramingMngr.Frame.GetTopOffset();
        // If the top offset brings the top to within 0.001 of the start or below it, no stud fits.
        // For example, a crossing 0.05 above the start with a top offset of 0.06 returns null
        // here.
        if ((topPoint - startPoint).DotProduct(bottomToTop) <= 0.001)
        {
          return null;
        }

        // The bound line is projected onto the datum plane; if the projection is not a Line, the
        // unprojected line is used instead.
        var insertLine = wallFramingMngr.DatumPlane.PushCurveOnPlane(LineUtils.NewLineBound(startPoint, topPoint)) as Line
                         ?? LineUtils.NewLineBound(startPoint, topPoint);
        if (VerticalSupportStudInsertLineCalculator.IsPointInFramePolygon(startPoint, wallFramingMngr, framePolygon))
        {
          verticalSegment = new VerticalFrameSegment(insertLine);
        }
        return insertLine;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// If no crossing is found or an exception occurs, the start point keeps its projection onto
    /// the datum plane (or the input value if projection failed).
    /// ModifyStartPointForCheckingWithFramePolygon is applied in every case.
    /// </summary>
    private static XYZ GetStartPointRecalculatedSuchThatItIsInsideFrameProfile(XYZ startPoint, WallFramingManager wallFramingMngr)
    {
      try
      {
        // Only the left start point is used, as the reference for the intersection tolerance.
        GetStartPointForAdditionalVertical(wallFramingMngr, out var p, out var _);
        p = wallFramingMngr.DatumPlane.PointProjectionOnPlane(p);

        var intersectManager = new IntersectManager(wallFramingMngr.FrameHostProfile.Profile, wallFramingMngr.DatumPlane);
        var shortDist = ProfileUtilities.GetClosestPoint(wallFramingMngr.FrameHostProfile.Profile, p, useBestEdgePoint:true);
        shortDist = wallFramingMngr.DatumPlane.PointProjectionOnPlane(shortDist);
        startPoint = wallFramingMngr.DatumPlane.PointProjectionOnPlane(startPoint);
        var ppp = p;
        // The tolerance is the in-plane distance from that reference to the closest profile point,
        // plus 0.01; for example, a gap of 0.5 gives 0.51.
        var buffer = PointUtils.Get2DDistance(shortDist, ppp) + 0.01;
        var langthyLine = LineUtils.NewLineUnbound(startPoint, wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop);

        var allIntersectPoints = intersectManager.Intersect(langthyLine, buffer);
        var comparer = new XYZ_ByDirectionComparer(wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
        if (allIntersectPoints != null && allIntersectPoints.Count > 0)
        {
          // Sorted along bottom-to-top before projection, so First below takes the crossing that
          // sorts first under that comparer.
          allIntersectPoints.Sort(comparer);
          allIntersectPoints = wallFramingMngr.DatumPlane.PushPointsOnPlane(allIntersectPoints);
        }
        // A null result from Intersect makes Any throw; the catch absorbs it and leaves the
        // projected start point.
        if (allIntersectPoints.Any())
        {
          startPoint = allIntersectPoints.First();
          startPoint += wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(withMargin: true);
        }
      }
      catch { }

      startPoint = VerticalSupportStudInsertLineCalculator.ModifyStartPointForCheckingWithFramePolygon(wallFramingMngr, startPoint);

      return startPoint;
    }
    /// <summary>
    /// Both out points start as null and are filled by the manager. Non-wall hosts use floor
    /// start/end points along start-to-end, and wall frames use stud placement points along
    /// left-to-right; both points are then raised by the bottom offset with margin.
    /// </summary>
    public static void GetStartPointForAdditionalVertical(WallFramingManager wallFramingMngr, out XYZ leftP, out XYZ rightP)
    {
      leftP = null;
      rightP = null;
      if(GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
      {
        wallFramingMngr.GetFloorStartEndPointsWithNoOffset(  wallFramingMngr.Frame, wallFramingMngr.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), out leftP, out rightP);
      }
      else
      {
        wallFramingMngr.GetStartEndPointsForVerticalStudPlacement(wallFramingMngr.Frame, wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.LeftToRight, ref leftP, ref rightP);
      }
      leftP  = leftP  + wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(withMargin: true);
      rightP = rightP + wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(withMargin: true);
    }
    
    /// <summary>
    /// Uses floor start/end points for every host type, raised by the bottom offset with margin.
    /// When withOffset is false the offset becomes 0. FromEnd measures from the end toward the
    /// start, and every other direction measures from the start toward the end. Returns null if an
    /// exception occurs.
    /// </summary>
    public static XYZ GetStartPointWhenFromStartEndOfWall(MeasureDirection lockDirectionForm, double offset, WallFramingManager wallFramingMngr, bool withOffset)
    {
      XYZ retPoint = null;
      try
      {
        wallFramingMngr.GetFloorStartEndPointsWithNoOffset(wallFramingMngr.Frame, wallFramingMngr.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), out var startP, out var endP);
        startP = startP + wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(withMargin: true);
        endP   = endP   + wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(withMargin: true);
        
        if(!withOffset)
        {
          offset = 0;
        }
        
        if(lockDirectionForm == MeasureDirection.FromStart)
        {
          retPoint = wallFramingMngr.DatumPlane.OffsetPointOnLayerSurface(startP, wallFramingMngr.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), offset, isVertical: false, pushOnPlane: true);
        }
        else if(lockDirectionForm == MeasureDirection.FromEnd)
        {
          retPoint = wallFramingMngr.DatumPlane.OffsetPointOnLayerSurface(endP,   wallFramingMngr.Frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ(),   offset, isVertical: false, pushOnPlane: true);
        }
        else
        {
          retPoint = wallFramingMngr.DatumPlane.OffsetPointOnLayerSurface(startP, wallFramingMngr.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), offset, isVertical: false, pushOnPlane: true);
        }
      }
      catch { }
      return retPoint;
    }
  }
}
