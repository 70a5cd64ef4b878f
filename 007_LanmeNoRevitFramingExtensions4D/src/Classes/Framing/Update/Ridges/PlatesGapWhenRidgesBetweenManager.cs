/*
 * Cuts the plates of the segments on each side of a ridge back to the ridge's first two beams,
 * then flags the cut side and stores the slope on them. Join-item positions are not consulted. Any
 * exception is swallowed.
 */
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    using LanmeNo.Utilities.NumericalUtils;

    public class PlatesGapWhenRidgesBetweenManager
    {
        private readonly WallFramingManager _frameManager;
        private readonly Document _doc;
        private readonly bool _disallowJoins;

        public PlatesGapWhenRidgesBetweenManager(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _doc = _frameManager.FrameHost.Document;
            var dissallowJoins = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins;
            if (dissallowJoins != null) _disallowJoins = (bool)dissallowJoins;
        }

        public void CreateUpdateRidgeGap(RidgeGapInfo ridgeGap)
        {
            try
            {

                // Runs only for an even, nonzero number of ridge beams with the top plates
                // unconnected. For example, 2 or 4 beams go ahead, while 0 or 3 are skipped.
                if (NumberUtils.IsEven(ridgeGap.CountOfRidgeBeams) && ridgeGap.CountOfRidgeBeams != 0 && !_frameManager.Frame.DefaultFrameInfo.RidgeSettings.RidgeSettings.TopPlatesConnected)
                {
                    var allBeams = ridgeGap.Ridge.GetAllBeams(_doc);
                    if (allBeams.Count >= 2)
                    {
                        // With four or more beams, only the first two returned by GetAllBeams set
                        // the cut planes.
                        var left = allBeams[0];
                        var right = allBeams[1];
                        var leftSegBeams = ridgeGap.SegmentOnLeft?.GetAllBeams(_doc);
                        var rightSegBeams = ridgeGap.SegmentOnRight?.GetAllBeams(_doc);
                        // The left plane faces right to left through the first beam's start point,
                        // and the right plane faces left to right through the second beam's start
                        // point.
                        var leftRidgePlane = PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), left.GetLocationCurveCurve().GetEndPoint(0));
                        var rightRidgePlane = PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, right.GetLocationCurveCurve().GetEndPoint(0));
                        // A null segment makes ForEach throw. The catch below then stops all
                        // further trimming.
                        leftSegBeams.ForEach(x =>
                        {
                            x.AssignLocationCurve(LineUtils.TrimLineToPlane(x.GetLocationCurveLine(), leftRidgePlane, false), null, null, _disallowJoins);
                            // The left plates get RIGHT_SIDE and SLOPE_END, and the right plates
                            // below get LEFT_SIDE and SLOPE_START.
                            x.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
                            var slope = x.GetSlope(_frameManager.Frame.CommonWallFrameInfo.FrameV, true);
                            x.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_END, slope);
                        });
                        rightSegBeams.ForEach(x =>
                        {
                            x.AssignLocationCurve(LineUtils.TrimLineToPlane(x.GetLocationCurveLine(), rightRidgePlane, false), null, null, _disallowJoins);
                            x.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
                            var slope = x.GetSlope(_frameManager.Frame.CommonWallFrameInfo.FrameV, true);
                            x.SetParameterValue(GLOBAL_PARAMETERS.SLOPE_START, slope);
                        });
                    }
                }
            }
            catch
            {
                // ignored
            }

        }

    }
}
