/*
 * Identifies a frame segment by its profile curve, UID and temporary tag; the tag marks bottom and
 * top plates.
 */
using System.Windows;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class SegmentInfo
    {
        public string TMP_TAG { get; set; }
        public string UID { get; set; }


		public ProfileCurve CurveOfProfile { get; set; }

		public SegmentInfo(ProfileCurve pc, string uid, string tmpTag)
		{
			CurveOfProfile = pc;
			UID = uid;
			TMP_TAG = tmpTag;
		}

		/// <summary>
		/// A null segment leaves the curve and UID null and keeps only the given tag, so a plate
		/// can still be identified by its tag alone.
		/// </summary>
		public SegmentInfo(VerticalFrameSegment seg, string tagIfSegmentIsNull = null)
        {
            if (seg != null)
            {
                CurveOfProfile = seg.ProfileCurve;
                UID = seg.UID;
                TMP_TAG = seg.TMP_TAG;
            }
            else
            {
                TMP_TAG = tagIfSegmentIsNull; 
            }

        }

        /// <summary>
        /// The tag checks are exact and case-sensitive: only BOTTOM and TOP match.
        /// </summary>
        public bool IsBottomPlate()
        { 
            return TMP_TAG == "BOTTOM";
        }
        public bool IsTopPlate()
        {
            return TMP_TAG == "TOP";
        }
        public bool IsBottomOrTopPlate()
        {
            return IsBottomPlate() || IsTopPlate();
        }
    }
}
