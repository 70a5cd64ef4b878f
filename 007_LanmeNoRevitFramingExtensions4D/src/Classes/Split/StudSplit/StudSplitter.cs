/*
 * Splits a frame's studs where the user set splits. Here: the uid a stud's splits are kept under, and
 * the virtual line a split puts across its stud: a line across the stud (along the plane, at right
 * angles to the stud) through the cut, as wide as the stud (the gap is left open where the pieces are cut), which the frame's profile then treats
 * like a horizontal crossing it. The cut lies the settings' offset up from the stud's bottom end (down
 * from its top end for splits measured from the top).
 * A split set by the user replaces the stud's earlier splits; its offset is measured from the stud's
 * bottom end (top end) (GetMeasureBasePoint).
 * Written from its callers (VerticalFreeNoggingsFromHorSplitter, StudSplitUiService).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplitter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public StudSplitter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public static string GetStudSegmentUid(VerticalFrameSegment segment) => segment?.UID;

        /// <summary>
        /// Sets a split on the stud (its segment and the number of the beam in it, which the caller put in
        /// the segment's TMP_TAG2), in place of the splits it had; the split keeps its own copy of the settings.
        /// </summary>
        public void AddStudToSplitStuds(VerticalFrameSegment segment, StudSplitSettings settings, FamilyInstance stud)
        {
            var studSplits = _frame?.SplitsOfFrame?.StudSplits;
            if (segment == null || studSplits == null)
                return;

            string beamNumber = string.IsNullOrWhiteSpace(segment.TMP_TAG2) ? "0" : segment.TMP_TAG2;
            studSplits.RemoveAllSplitsForOriginalStud(GetStudSegmentUid(segment), beamNumber);
            studSplits.Splits.Add(new StudSplitInfo
            {
                StudSegmentUid = GetStudSegmentUid(segment),
                BeamNumberInSegment = beamNumber,
                SplitSettings = settings == null ? new StudSplitSettings() : Serializer.CloneObjectByXmlSerialization(settings)
            });
        }

        /// <summary>
        /// The point a split's offset is measured from: the stud's bottom end (its top end for splits measured
        /// from the top), with the direction the offset runs in from there along the stud.
        /// </summary>
        public static XYZ GetMeasureBasePoint(FamilyInstance stud, TotalFrame frame, out XYZ measureDirection, ArrayFromTopBottom arrayDirection)
        {
            measureDirection = null;
            Curve curve = (stud?.Location as LocationCurve)?.Curve;
            XYZ up = frame?.CommonWallFrameInfo?.FrameV?.BottomToTop;
            if (curve == null || up == null)
                return null;

            XYZ start = curve.GetEndPoint(0), end = curve.GetEndPoint(1);
            bool fromTop = arrayDirection.IsFromTop();
            if ((end - start).DotProduct(up) < 0 != fromTop)
                (start, end) = (end, start);
            measureDirection = (end - start).Normalize();
            return start;
        }

        public List<CurveAndVerticalSegment> GenerateVirtualPerpendicularLinesToSplitStud(VerticalFrameSegment segment,
            StudSplitSettings settings, Plane plane, StudSplitInfo split)
        {
            var result = new List<CurveAndVerticalSegment>();
            var stud = segment?.ProfileCurve?.GetCurve();
            if (stud == null || plane == null || split == null)
                return result;

            settings ??= split.SplitSettings ?? new StudSplitSettings();
            XYZ up = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            XYZ start = stud.GetEndPoint(0), end = stud.GetEndPoint(1);
            bool fromTop = settings.ArrayDirection.IsFromTop();
            if ((end - start).DotProduct(up) < 0 != fromTop)
                (start, end) = (end, start);
            XYZ along = (end - start).Normalize();
            XYZ across = plane.Normal.CrossProduct(along).Normalize();
            var beam = segment.GetAllBeams(_doc)?.FirstOrDefault();
            double half = (beam != null ? FramingBeamUtils.GetB(beam) : 0) / 2;
            if (half <= 0 || across.IsZeroLength())
                return result;

            XYZ cut = start + along * settings.Offset;
            result.Add(new CurveAndVerticalSegment(Line.CreateBound(cut - across * half, cut + across * half), segment, beam));
            return result;
        }
    }
}
