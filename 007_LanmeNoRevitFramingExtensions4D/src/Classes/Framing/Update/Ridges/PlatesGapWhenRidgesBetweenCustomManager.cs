/*
 * Cuts the top plates of the segments to the left and right of a ridge back to the two central
 * ridge beams, leaving a gap between them. Then it flags the cut side and writes the end slope on
 * each plate. The public CreateUpdateRidgeGap first checks the settings and the block, then picks
 * the pair of beams nearest the centre, and only then trims. Any exception along that path is
 * swallowed, so a failed ridge is left as it was.
 */
using System;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.NumericalUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class PlatesGapWhenRidgesBetweenCustomManager
    {
        private readonly WallFramingManager _frameManager;
        private readonly Document _doc;
        /// <summary>
        /// Stays false when the tool setting DissallowJoins is null. Otherwise it is passed to
        /// every AssignLocationCurve call.
        /// </summary>
        private readonly bool _disallowJoins;

        public PlatesGapWhenRidgesBetweenCustomManager(WallFramingManager frameManager)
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

                if (IsRidgePlateGapAllowed(ridgeGap))
                {
                    GetLeftRightRidgeClosestToCenter(ridgeGap, out var leftRidgeBeam, out var rightRidgeBeam);
                    // If either side could not be resolved, nothing is trimmed.
                    if (leftRidgeBeam is not null && rightRidgeBeam is not null)
                    {
                        CreateUpdateRidgeGap(ridgeGap, leftRidgeBeam, rightRidgeBeam);
                    }
                }
            }
            catch
            {
                // ignored
            }

        }

        private void CreateUpdateRidgeGap(RidgeGapInfo ridgeGap, FamilyInstance leftRidgeBeam, FamilyInstance rightRidgeBeam)
        {
            // If a segment is null, its list is null and the ForEach call below throws. The public
            // overload's catch then ends the work, so the right side is skipped too when the left
            // one fails.
            var leftSegBeams = ridgeGap.SegmentOnLeft?.GetAllBeams(_doc);
            var rightSegBeams = ridgeGap.SegmentOnRight?.GetAllBeams(_doc);
            // The left cut plane faces right to left through the start point of the left ridge
            // beam. The right plane faces left to right through the start point of the right ridge
            // beam.
            var leftRidgePlane = PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), leftRidgeBeam.GetLocationCurveCurve().GetEndPoint(0));
            var rightRidgePlane = PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, rightRidgeBeam.GetLocationCurveCurve().GetEndPoint(0));
            leftSegBeams.ForEach(x =>
            {
                x.AssignLocationCurve(LineUtils.TrimLineToPlane(x.GetLocationCurveLine(), leftRidgePlane, false), null, null, _disallowJoins);
                // Left-segment plates are flagged RIGHT_SIDE and get SLOPE_END. The right segment
                // mirrors this with LEFT_SIDE and SLOPE_START.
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

        private void GetLeftRightRidgeClosestToCenter(RidgeGapInfo ridgeGap, out FamilyInstance leftRidgeBeam, out FamilyInstance rightRidgeBeam)
        {
            // Both are null unless a branch below assigns them. An exception inside also leaves
            // them null, which makes the caller skip trimming.
            leftRidgeBeam = rightRidgeBeam = null;
            try
            {
                var beamToCustomJoinItemBind = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(ridgeGap.Ridge?.ProfileCurve?.GetAllFramingBeams(), ridgeGap?.RidgeBlock?.Block, _doc);
                // Keeps only the beams bound to a Center item that holds more than one beam.
                var ridgeBeams = beamToCustomJoinItemBind.FindAll(x =>
                    x.Item2.Item2.Position == JoinItemPossition.Center && x.Item2.Item2.Count > 1);
                if (ridgeBeams.Count >= 2)
                {
                    // With an odd count such as 3 or 5, indices 1 and 2 are taken. With an even
                    // count, the two middle indices are taken, such as 0 and 1 for 2 or 1 and 2 for 4.
                    if (NumberUtils.IsOdd(ridgeBeams.Count))
                    {
                        leftRidgeBeam = ridgeBeams[1].Item1;
                        rightRidgeBeam = ridgeBeams[2].Item1;
                    }
                    else
                    {
                        leftRidgeBeam = ridgeBeams[ridgeBeams.Count / 2 - 1].Item1;
                        rightRidgeBeam = ridgeBeams[ridgeBeams.Count / 2].Item1;
                    }
                }
                else
                {
                    // With fewer than two centre beams, the pair is the last left-side match and
                    // the first right-side match in the bound order.
                    leftRidgeBeam = beamToCustomJoinItemBind.LastOrDefault(x =>
                        x.Item2.Item2.Position.IsLeftSideStudOrSimpleRidge())?.Item1;
                    rightRidgeBeam = beamToCustomJoinItemBind.FirstOrDefault(x =>
                        x.Item2.Item2.Position.IsRightSideStudOrSimpleRidge())?.Item1;
                }
            }
            catch
            {
                // ignored
            }
        }

        private bool IsRidgePlateGapAllowed(RidgeGapInfo ridgeGap)
        {
            // A gap is made only when the settings leave the top plates unconnected and the block
            // can supply a beam on each side.
            return !_frameManager.Frame.DefaultFrameInfo.RidgeSettings.OtherSettings.TopPlatesConnected &&
                   HasLeftBeams(ridgeGap.RidgeBlock) && HasRightBeams(ridgeGap.RidgeBlock);
        }

        private static bool HasLeftBeams(RidgeBlock ridgeBlock)
        {
            if (ridgeBlock?.Block?.Definition?.Items?.Any() == true)
            {
                // A left beam exists if a left-side or simple-ridge item has any beams. Failing
                // that, a Center item with two or more beams counts, since it can feed both sides.
                if (ridgeBlock.Block.Definition.Items.Any(item => item.JoinItemDefinition.Position.IsLeftSideStudOrSimpleRidge() && item.JoinItemDefinition.Count > 0))
                    return true;

                return ridgeBlock.Block.Definition.Items.Any(item => item.JoinItemDefinition.Position == JoinItemPossition.Center && item.JoinItemDefinition.Count > 1);
            }

            return false;
        }

        private static bool HasRightBeams(RidgeBlock ridgeBlock)
        {
            if (ridgeBlock?.Block?.Definition?.Items?.Any() == true)
            {
                // Unlike HasLeftBeams, an item in the Normal position with beams also counts as a
                // right-side beam.
                if (ridgeBlock.Block.Definition.Items.Any(item => (item.JoinItemDefinition.Position.IsRightSideStudOrSimpleRidge() || item.JoinItemDefinition.Position == JoinItemPossition.Normal) && item.JoinItemDefinition.Count > 0))
                    return true;

                return ridgeBlock.Block.Definition.Items.Any(item => item.JoinItemDefinition.Position == JoinItemPossition.Center && item.JoinItemDefinition.Count > 1);
            }

            return false;
        }

    }
}
