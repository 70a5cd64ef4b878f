/*
 * Same shape as the bottom variant, but for top-profile segments. The curve, segment, source
 * element and caller-given EndLengthen plane are stored as passed, and base settings stay at their
 * defaults.
 */
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public class CurveAndTopProfileSegment: CurveAndSegmentBase
{
      public CurveAndTopProfileSegment(Curve c, ProfileSegment seg, Element elementUsedToGenerateCurve, EndLengthen curvePlane)
      {
            C = c;
            Seg = seg;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
            CurvePlane = curvePlane;
      }
      public ProfileSegment Seg { get; set; }
      public Element ElementUsedToGenerateCurve { get; set; }
}
