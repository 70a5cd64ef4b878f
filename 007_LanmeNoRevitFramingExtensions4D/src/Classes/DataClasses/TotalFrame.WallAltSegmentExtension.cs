/*
 * Extension methods on TotalFrame that read the frame's configuration type and decide whether its
 * top or bottom plates are rotated to follow a slope. The segment overloads first ask
 * BottomPlateUpdater whether the plate should follow that segment's face. If it should, they
 * answer from whether the face plane's normal has a non-zero Z. Otherwise, or on any exception,
 * they fall back to the frame-level flag returned by PlateSegmentSeparateBlock. The uid overload
 * resolves the segment first and returns the caller's fallback when no top or bottom segment
 * matches.
 */
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class TotalFrameExtensionMethods
    {
        /// <summary>
        /// Returns ConfigurationType.NONE when the frame or its default info is null, or when
        /// reading the nested settings throws.
        /// </summary>
        public static ConfigurationType GetConfigurationType(this TotalFrame frame)
        {
            try
            {
                if (frame?.DefaultFrameInfo != null)
                {
                    return frame.DefaultFrameInfo.DefaultCommonFramingSettings.ConfigType;
                }
            }
            catch
            {
                
                // ignored
            }

            return ConfigurationType.NONE;
        }




        public static bool IsTopRotateBySlope(this TotalFrame frame)
        {
            return
                !PlateSegmentSeparateBlock.GetTopPlateRotateBySlope(frame, StudType.TopStud).Settings
                    .DoNotRotateBySlope;
        }

        /// <summary>
        /// Uses the same GetTopPlateRotateBySlope lookup as the top check, told apart only by
        /// StudType.BottomStud, and negates its DoNotRotateBySlope flag.
        /// </summary>
        public static bool IsBottomRotateBySlope(this TotalFrame frame)
        {
            return
             !PlateSegmentSeparateBlock.GetTopPlateRotateBySlope(frame, StudType.BottomStud).Settings
                    .DoNotRotateBySlope;
        }

        public static bool IsTopRotateBySlope(this TotalFrame frame, ProfileSegment topSegment)
        {
            try
            {
                // A normal with zero Z marks a vertical face, which means no rotation; any other
                // face orientation means rotate.
                if (topSegment != null && BottomPlateUpdater.PlateShouldRotateBySegmentsFace(topSegment, frame))
                    return !topSegment.CurveFacePlane.Plane.Normal.Z.IsZero();
            }
            catch
            {
            }

            return frame.IsTopRotateBySlope();
        }

        public static bool IsBottomRotateBySlope(this TotalFrame frame, ProfileSegment bottomSegment)
        {
            try
            {
                if (bottomSegment != null && BottomPlateUpdater.PlateShouldRotateBySegmentsFace(bottomSegment, frame))
                    return !bottomSegment.CurveFacePlane.Plane.Normal.Z.IsZero();
            }
            catch
            {
                
                // ignored
            }

            return frame.IsBottomRotateBySlope();
        }

        public static bool IsRotateBySlope(this TotalFrame frame, string segmentUid, bool fallBackValue)
        {
            // A uid matching no top or bottom segment returns fallBackValue unchanged.
            var segment = frame.SearchTopBottomSegment(segmentUid);

            if (segment != null)
                return frame.IsRotateBySlope(segment);

            return fallBackValue;
        }

        public static bool IsRotateBySlope(this TotalFrame frame, ProfileSegment segment, bool falbackValue = false)
        {
            // Anything not a BottomProfileSegment, null included, goes to the top-plate check; a
            // null segment there falls back to the frame-level top setting.
            if (segment is BottomProfileSegment)
                return frame.IsBottomRotateBySlope(segment);

            return frame.IsTopRotateBySlope(segment);
        }
    }
}
