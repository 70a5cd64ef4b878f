/*
 * Writes the slopes of a frame segment's top and bottom profile segments into a beam's end and
 * start slope parameters, and can also pass them to BeamCreator to set the beam's slope. Each end
 * follows the same path: look up the profile segment by the segment's ID, take its curve vector,
 * and compute a slope against the frame's FrameV. Any exception is swallowed, so a failure part
 * way keeps whatever was already written.
 */
using static LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameExtensionMethods;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

using LanmeNo.Utilities;

using Autodesk.Revit.DB;

using DataClasses;

using Services.Search;

using Services;


public static class VerticalFrameSegmentUtils
{
    #region Methods

    public static void SetTopAngleParameters(Element beam, VerticalFrameSegment segment, TotalFrame? frame,
                                             bool setSpecificSlope)
    {
        try
        {
            // With any null argument nothing is written and no exception is raised.
            if (frame == null || beam == null || segment == null) return;
            var topSegmentInfo = frame.FindTopProfileSegment(segment.TopUID);
            
            if (topSegmentInfo != null)
            {
                var xyzProfile = topSegmentInfo.ProfileCurve.GetVector();
                var calcTopSlope = BeamCreator.GetSlope(xyzProfile, frame.CommonWallFrameInfo.FrameV, frame.IsTopRotateBySlope(topSegmentInfo));

                if (setSpecificSlope)
                {
                    BeamCreator.SetTopSlope(beam, xyzProfile, frame.CommonWallFrameInfo.FrameV,
                                            frame.IsTopRotateBySlope(topSegmentInfo), false);
                }

                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, calcTopSlope);
            }

            // The bottom runs even when no top profile segment is found, so either end can be set
            // alone.
            var bottomSegmentInfo = frame.FindBottomProfileSegment(segment.BottomUID);
            if (bottomSegmentInfo != null)
            {
                var xyzProfile = bottomSegmentInfo.ProfileCurve.GetVector();
                var calcBottomSlope = BeamCreator.GetSlope(xyzProfile, frame.CommonWallFrameInfo.FrameV,
                                                           frame.IsBottomRotateBySlope(bottomSegmentInfo));

                if (setSpecificSlope)
                {
                    BeamCreator.SetBottomSlope(beam, xyzProfile, frame.CommonWallFrameInfo.FrameV,
                                               frame.IsBottomRotateBySlope(bottomSegmentInfo), false);
                }

                // Unlike the top, a zero bottom slope is not written, so the start parameter keeps
                // its earlier value.
                if (!calcBottomSlope.IsDoublesEqual(0))
                {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, calcBottomSlope);
                }
            }
        }
        catch
        {
            //ignored
        }
    }

    #endregion
}
