/*
 * Pairs a geometry curve with the opening profile segment it belongs to and the model element that
 * produced it; the constructor fills the inherited curve and both references.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
	public class CurveAndFrameOpeningSegment : CurveAndSegmentBase
	{
		public IProfileCurve Seg { get; set; }
        public Element ElementUsedToGenerateCurve { get; set; }
        public CurveAndFrameOpeningSegment(Curve c, IProfileCurve seg, Element elementUsedToGenerateCurve)
        { 
            C = c;
            Seg = seg;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
        }
    }
}
