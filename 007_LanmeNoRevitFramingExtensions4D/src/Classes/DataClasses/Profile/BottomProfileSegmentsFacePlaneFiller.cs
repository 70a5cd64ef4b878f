/*
 * Gives each segment of a bottom profile the plane of the sloped host face its curve joins: the face
 * normal the profile calculator noted on the segment (or on the uncut segment it was cut from), through
 * the segment's start. Plates are rotated by that plane where the tool settings ask for it.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class BottomProfileSegmentsFacePlaneFiller
    {
        public BottomProfileSegmentsFacePlaneFiller(TotalFrame frame)
        {
        }

        public void Fill(BottomProfileModel model)
        {
            if (model == null)
            {
                return;
            }

            var segments = new List<BottomProfileSegment>();
            segments.AddRange(model.LeftSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            segments.AddRange(model.RightSegmentGroup?.Segments ?? new List<BottomProfileSegment>());
            foreach (var segment in segments.Where(x => x?.ProfileCurve?.GetCurve() != null))
            {
                var normal = GetFaceNormal(segment) ?? GetFaceNormal(segment.UnCutSegment);
                if (normal != null && !normal.IsZeroLength())
                {
                    segment.CurveFacePlane = new EndLengthen(normal.Normalize(), segment.ProfileCurve.GetStartPoint(), EndLengthenType.Lengthened);
                }
            }
        }

        private static Autodesk.Revit.DB.XYZ GetFaceNormal(ProfileSegment segment)
        {
            return segment != null && segment.GetSetting(nameof(ReintersectOnLayerByPlane.CurveAndParameters.ThisProfileCurveJoinsToSlopedFaceWithNormal), out SerializableXYZ normal)
                ? normal?.GetXYZ()
                : null;
        }
    }
}
