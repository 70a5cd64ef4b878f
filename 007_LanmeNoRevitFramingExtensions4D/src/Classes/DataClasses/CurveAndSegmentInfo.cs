/*
 * Carries a curve with its segment data, a point, its source element and up to two opening
 * identifiers, so callers can tell which curves belong to the same opening.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class CurveAndSegmentInfo : CurveAndSegmentBase
    {
        public XYZ Point { get; set; }
        public SegmentInfo Seg { get; set; }
        public string OpeningUid { get; set; }

        /// <summary>
        /// True whenever a source element was given; a null element passed to the constructor
        /// leaves it false.
        /// </summary>
        public bool HasElement
        {
	        get { return ElementUsedToGenerateCurve != null; }
        }
        public Element ElementUsedToGenerateCurve { get; set; }

        public string JoinedOpeningUid { get; set; }

        /// <summary>
        /// Takes the curve and its plane from curveInfo; both opening identifiers default to null,
        /// meaning no opening is attached.
        /// </summary>
        public CurveAndSegmentInfo(CurveAndSegmentBase curveInfo, SegmentInfo seg, XYZ p, Element elementUsedToGenerateCurve, 
            string openingUid = null, string joinedOpeningUid = null)
        : base(curveInfo)
        {
            C = curveInfo.C;
            CurvePlane = curveInfo.CurvePlane;
            Seg = seg;
            Point = p;
            OpeningUid = openingUid;
            JoinedOpeningUid = joinedOpeningUid;
            ElementUsedToGenerateCurve = elementUsedToGenerateCurve;
        }

        /// <summary>
        /// Matches only when both identifiers are non-null, not blank and equal as strings; a null
        /// other throws inside the try and yields false.
        /// </summary>
        public bool IsEqualOpenings(CurveAndSegmentInfo other)
        {
	        try
            {
	            if (OpeningUid != null && other.OpeningUid != null)
	            {
		            if (
			            !string.IsNullOrWhiteSpace(OpeningUid) && 
			            !string.IsNullOrWhiteSpace(other.OpeningUid) &&
			            OpeningUid == other.OpeningUid)
		            {
			            return true;
		            }
	            }
            }
            catch
            {

            }
	        return false;
        }

        /// <summary>
        /// An empty string still counts as attached here, although IsEqualOpenings ignores blank
        /// identifiers.
        /// </summary>
        public bool HasOpeningAttached()
        {
	        return OpeningUid != null;
        }
    }
}
