/*
 * Pairs a framing curve with the vertical frame segment it came from, the source element, and the
 * UIDs of the opening it belongs to and of a joined opening. CurvePlane is always taken from the
 * segment's CurveFacePlane. IsEqualOpenings compares only the opening UIDs.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class CurveAndVerticalSegment : CurveAndSegmentBase
{
      /// <summary>
      /// Base settings are copied from other. When seg is null, CurvePlane stays null and no
      /// exception is thrown.
      /// </summary>
      public CurveAndVerticalSegment(Curve c, VerticalFrameSegment seg, CurveAndSegmentBase other, Element elementUsedToGenerateCurve, string openingUid,string joinedOpeningUid):base(other)
      {
            C = c;
            Seg = seg;
            OpeningUid = openingUid;
            JoinedOpeningUid = joinedOpeningUid;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
            CurvePlane = seg?.CurveFacePlane;
      }
      /// <summary>
      /// This variant leaves the base settings at their defaults and by default has no opening
      /// UIDs.
      /// </summary>
      public CurveAndVerticalSegment(Curve c, VerticalFrameSegment seg, Element elementUsedToGenerateCurve, string openingUid = null, string joinedOpeningUid = null)
      {
            C = c;
            Seg = seg;
            OpeningUid = openingUid;
            JoinedOpeningUid = joinedOpeningUid;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
            CurvePlane = seg?.CurveFacePlane;
      }
      /// <summary>
      /// The curve comes from the segment's profile curve. A null segment or profile curve gives a
      /// null C.
      /// </summary>
      public CurveAndVerticalSegment(VerticalFrameSegment seg, Element elementUsedToGenerateCurve, string openingUid, string joinedOpeningUid=null ):this(seg?.ProfileCurve?.GetCurve(), seg, elementUsedToGenerateCurve, openingUid, joinedOpeningUid)
      {
      }

      /// <summary>
      /// True only when both UIDs are non-blank and equal, and JoinedOpeningUid is ignored. A null
      /// other throws inside the try and gives false.
      /// </summary>
      public bool IsEqualOpenings(CurveAndVerticalSegment other)
      {
            try
            {
                  if (OpeningUid != null && other.OpeningUid != null && !string.IsNullOrWhiteSpace(OpeningUid) && !string.IsNullOrWhiteSpace(other.OpeningUid) && OpeningUid == other.OpeningUid)
                  {
                        return true;
                  }
            }
            catch { }
            return false;
      }
      public VerticalFrameSegment Seg { get; set; }
      public string OpeningUid { get; set; }
      public Element ElementUsedToGenerateCurve { get; set; }
      public string JoinedOpeningUid { get; set; }

      /// <summary>
      /// Checks only for null, so a blank OpeningUid still counts as attached here, while
      /// IsEqualOpenings ignores it.
      /// </summary>
      public bool HasOpeningAttached()
      {
            return OpeningUid != null;
      }
}
