/*
 * Builds a frame's outline with offsets applied: top and bottom lines with offsets from the
 * frame's updater, plus a short vertical line at the start or end stud point for each side where
 * the host profile has curves. The left and right sides are then shifted by the negated side
 * offsets of the frame. FrameProfileWithOffsetsAnalyzer only declares two fields and an empty
 * constructor.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.CompoundStructureExtensions.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Profile.FrameProfileWithOffset
{
    public class FrameProfileWithOffsetsAnalyzer
    {
        private readonly FramingHost _frameHost;
        private readonly CompoundStructureLayerInfo _layer;

        public FrameProfileWithOffsetsAnalyzer()
        {
        }
    }

    public class SingleFrameProfileWithOffsetsCalculator
    {
        private TotalFrame _frame;
        private FramingHost _frameHost;

        public SingleFrameProfileWithOffsetsCalculator(TotalFrame frame, FramingHost frameHost)
        {
            _frame = frame;
            _frameHost = frameHost;
        }

        public ProfileCurveModel GetProfileWithOffsets()
        {
            var profileWithOffsets = new ProfileCurveModel();

            try
            {

                var fu = FramingUpdater.GetUpdaterForFrame(_frameHost, _frame);
                fu.CalculateTopBottomLinesWithOffset(
                    out var topLinesWithOffset,
                    out var bottomLinesWithOffset
                );

                profileWithOffsets.TopCurves = topLinesWithOffset;
                profileWithOffsets.BottomCurves = bottomLinesWithOffset;

                XYZ left = null;
                XYZ right = null;

                //add the start and end studs
                fu._frameManager.GetStartEndPointsForVerticalStudPlacement(_frame,
                    _frame.CommonWallFrameInfo.FrameV.LeftToRight, ref left, ref right);
                // A side line is added only if the host profile has curves on that side. It runs 5
                // units upward along BottomToTop from the stud point.
                if (fu._frameManager.FrameHostProfileCurveModel.LeftSideCurves.Count != 0)
                    profileWithOffsets.LeftSideCurves.Add(LanmeNo.Geometry.LineUtils.NewLineBound(left,
                        left + _frame.CommonWallFrameInfo.FrameV.BottomToTop * 5));

                if (fu._frameManager.FrameHostProfileCurveModel.RightSideCurves.Count != 0)
                    profileWithOffsets.RightSideCurves.Add(LanmeNo.Geometry.LineUtils.NewLineBound(right,
                        right + _frame.CommonWallFrameInfo.FrameV.BottomToTop * 5));

                // Top and bottom use zero offset because those lines already carry their offsets.
                // The side offsets are negated, so a left side offset of 0.1 becomes LeftOffset
                // -0.1.
                var offsetInfo = new OffsetInfo()
                {
                    BottomOffset = 0.0, TopOffset = 0.0,
                    LeftOffset = -_frame.GetSideOffset(FrameSide.Left),
                    RightOffset = -_frame.GetSideOffset(FrameSide.Right)
                };
                ProfileCurveModelOffseter.OffsetProfileCurveModel(profileWithOffsets, offsetInfo,
                    _frame.CommonWallFrameInfo.FrameV);
            }
            catch
            {
                // Any failure returns null instead of a partly filled profile.
                return null;
            }

            return profileWithOffsets;
        }
    }
}
