/*
 * Sets a frame's studs to the maximal spacing: the frame's stud spacing (SPLM) is taken as the most
 * a bay may be, the run from the first stud place to the last is split into the fewest equal bays
 * that are no wider, and that bay width becomes the spacing and both end distances (DGL1, DGR1)
 * under SpacingType.MaximalSpacing. The frame is then updated. Written from its caller
 * (MultiHostAllignService.SetFrameMaxSpacing); the run length is the one CommonFrameInfo.RecalculateDGR1
 * splits into DGL1, whole steps and DGR1.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class MultiHostMaxSpacingService
    {
        private const double Tolerance = 1e-6;
        private readonly Document _doc;
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;

        public MultiHostMaxSpacingService(Document doc, TotalFrame frame, FramingHost frameHost)
        {
            _doc = doc;
            _frame = frame;
            _frameHost = frameHost;
        }

        public Result CalulateMaxSpacing()
        {
            try
            {
                if (_frame?.CommonWallFrameInfo == null || _frame.LayerInfo?.MainLayer == null)
                {
                    return Result.Cancelled;
                }
                var frameManager = WallFramingManager.GetFrameManager(_frameHost, _frame);
                var spacing = GetMaxSpacing(GetRunLength(frameManager), _frame.CommonWallFrameInfo.SPLM);
                if (spacing <= 0)
                {
                    return Result.Cancelled;
                }
                var info = _frame.CommonWallFrameInfo;
                _frame.SetStudSpacingTypeFromAlignOperation(SpacingType.MaximalSpacing);
                info.SPLM = spacing;
                info.Spacing = spacing;
                info.DGL1 = spacing;
                info.DGR1 = spacing;
                // UpdateFrame answers true when it stopped (cancelled or a mirrored group refused).
                return FramingUpdater.GetUpdaterForFrame(_frameHost, _frame).UpdateFrame(_frame, true)
                    ? Result.Cancelled
                    : Result.Succeeded;
            }
            catch
            {
                return Result.Failed;
            }
        }

        /// <summary>
        /// The fewest equal bays no wider than maxSpacing over the run; 0 when either is not positive.
        /// Example: a run of 10 with 3 at most gives 4 bays of 2.5.
        /// </summary>
        public static double GetMaxSpacing(double runLength, double maxSpacing)
        {
            if (runLength <= Tolerance || maxSpacing <= Tolerance)
            {
                return 0;
            }
            var bays = Math.Max(1, (int)Math.Ceiling(runLength / maxSpacing - Tolerance));
            return runLength / bays;
        }

        private double GetRunLength(WallFramingManager frameManager)
        {
            var firstStudData = frameManager.GetFirstStudData(_doc);
            var frameWidth = TotalFrameUtils.GetFrameWidth(_doc, _frame.SideSegments, frameManager.FrameHostProfile, _frame);
            return frameWidth - _frame.GetSideOffset(FrameSide.Left) - _frame.GetSideOffset(FrameSide.Right)
                   - firstStudData.StartFirstStudHalfWidth + firstStudData.StartDistanceToConnectingWallsExterior;
        }
    }
}
