/*
 * Lines up header frame studs with the vertical segments already in the wall's frame by cutting
 * each of them between the top and bottom lines of the header frame profile.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
  public class HeaderFrameStudsCalculatorAllignWithFrameStuds : HeaderFrameStudsCalculatorBase
  {
    public HeaderFrameStudsCalculatorAllignWithFrameStuds(WallFramingManager framingManager, FamilySymbol verticalSymbol, MakeshiftHeaderFrameProfile profile) : base(framingManager, verticalSymbol, profile)
    {

    }

    /// <summary>
    /// A vertical segment is kept only if its line meets both a top line and a bottom line of the
    /// profile. The part between the two points is projected onto the datum plane and pointed
    /// BottomToTop. It is numbered in the order segments are kept and tagged with the UIDs of the
    /// top and bottom segments it meets. If an exception occurs, the group collected so far is
    /// returned.
    /// </summary>
    public VerticalFrameSegmentGroup GetNeededVerticalGroup(FrameSide frameSide)
    {
      VerticalFrameSegmentGroup group1 = new VerticalFrameSegmentGroup(frameSide);
      try
      {
        var segments = OpeningUpdater.GetVerticalSegments(_doc, _framingManager.Frame, _framingManager);
        int counter = 0;
        foreach (VerticalFrameSegment segment in segments)
        {
          var curv = segment.ProfileCurve.GetLine();

          XYZ ptop = HeaderFrameProfileUtils.GetIntersectionPoint(_profile.Top, curv, out LineBeamAndSegmentUID u1);
          XYZ pbottom = HeaderFrameProfileUtils.GetIntersectionPoint(_profile.Bottom, curv, out LineBeamAndSegmentUID u2);
          if (pbottom != null && ptop != null)
          {
            Line line1 = LineUtils.NewLineBound(pbottom, ptop);
            if (line1 != null)
            {
              VerticalFrameSegment frameSegment = new VerticalFrameSegment(_framingManager.DatumPlane.PushCurveOnPlane(line1).MakeCurveGoDirection(_framingManager.DatumPlane.BottomToTop) as Line, counter++, frameSide);
              frameSegment.TopUID = u1.SegmentUID;
              frameSegment.BottomUID = u2.SegmentUID;

              group1.Segments.Add(frameSegment);
            }
          }
        }
      }
      catch
      {
      }

      return group1;
    }
  }
}
