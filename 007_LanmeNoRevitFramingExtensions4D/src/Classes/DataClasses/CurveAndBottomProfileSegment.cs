/*
 * Pairs a bottom-profile curve with its profile segment, source element and an EndLengthen plane
 * given by the caller, not read from the segment. Base settings stay at their defaults.
 */
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class CurveAndBottomProfileSegment : CurveAndSegmentBase
{
      public CurveAndBottomProfileSegment(Curve c, ProfileSegment seg, Element elementUsedToGenerateCurve,EndLengthen curvePlane)
      {
            C = c;
            Seg = seg;
            CurvePlane = curvePlane;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
      }
      public ProfileSegment Seg { get; set; }
      public Element ElementUsedToGenerateCurve { get; set; }
}
