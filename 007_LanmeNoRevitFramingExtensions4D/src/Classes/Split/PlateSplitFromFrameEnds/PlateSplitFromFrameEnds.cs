/*
 * Turns the per-end plate split settings of a wall frame into SegmentSplitInfo records that cut
 * top and bottom plates at a chosen stud near each frame end. ApplyFrameEndsSplitSettings checks
 * the global switch and collects the frame's verticals. For each end with active splits it orders
 * those verticals by signed distance from that end and passes the list to GetFrameEndSplits, which
 * walks each plate's split data block by block. A split is made only when the chosen stud lies
 * within half the frame width of the end, and it is repeated for every joined plate in the block.
 * Exceptions are swallowed and the splits gathered so far are returned.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities.Comparers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    public class PlateSplitFromFrameEnds
    {
        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        /// <summary>
        /// Assigned only inside the enabled branch and wrapped in Lazy, so the document query for
        /// the width runs at most once per call, and only when some split reaches the distance
        /// check.
        /// </summary>
        private Lazy<double> _frameWidth;

        public PlateSplitFromFrameEnds(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _doc = _frameManager.FrameHost.Document;
        }

        /// <summary>
        /// Returns an empty list when frame end splits are disabled for this configuration type and
        /// document, or when neither end has an active top or bottom plate split; an exception
        /// leaves the list holding whatever was added before it.
        /// </summary>
        internal List<SegmentSplitInfo> ApplyFrameEndsSplitSettings()
        {
            var result = new List<SegmentSplitInfo>();
            try
            {
                if (GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(_frame.GetConfigurationType(), _doc))
                {
                    _frameWidth = new Lazy<double>(() => _doc.GetFrameWidth(_frameManager.Frame.SideSegments, _frameManager.FrameHostProfile, _frameManager.Frame));
                    var frameVerticals = _frameManager.Frame.GetFrameVerticalsForSplitPurposes(_doc);

                    var leftEnd = _frameManager.Frame.GetLeftEndFrameSegment();
                    var rightEnd = _frameManager.Frame.GetRightEndFrameSegment();

                    if (leftEnd.ConnectionConfig.PlatesSplitInfo.TopPlate.HasActiveSplits() ||
                        leftEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate.HasActiveSplits())
                    {
                        // The left end orders verticals along LeftToRight from its profile start
                        // point, while the right end uses the negated vector, so each end's stud
                        // positions are ranked along the opposite direction from its own start
                        // point.
                        var map = OrderVerticals(frameVerticals, leftEnd.ProfileCurve.GetStartPoint(), _frameManager.DatumPlane.LeftToRight);
                        result.AddRange(GetFrameEndSplits(leftEnd, map));
                    }

                    if (rightEnd.ConnectionConfig.PlatesSplitInfo.TopPlate.HasActiveSplits() ||
                        rightEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate.HasActiveSplits())
                    {
                        var map = OrderVerticals(frameVerticals, rightEnd.ProfileCurve.GetStartPoint(), _frameManager.DatumPlane.LeftToRight.Negate());
                        result.AddRange(GetFrameEndSplits(rightEnd, map));
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Top plate splits are gathered first, then bottom plate splits, both against the same
        /// ordered vertical list; an exception in the top pass also skips the bottom pass.
        /// </summary>
        private List<SegmentSplitInfo> GetFrameEndSplits(EndFrameSegment frameEnd, List<LineBeamAndSegmentUID> map)
        {
            var result = new List<SegmentSplitInfo>();
            try
            {
                result.AddRange(GetFrameEndSplits(frameEnd, frameEnd.ConnectionConfig.PlatesSplitInfo.TopPlate, false, map));
                result.AddRange(GetFrameEndSplits(frameEnd, frameEnd.ConnectionConfig.PlatesSplitInfo.BottomPlate, true, map));
            }
            catch
            {
            }

            return result;
        }

        private List<SegmentSplitInfo> GetFrameEndSplits(EndFrameSegment frameEnd, PlateSplitShortenSettings plateSettings, bool isBottomPlate, List<LineBeamAndSegmentUID> map)
        {
            var result = new List<SegmentSplitInfo>();
            try
            {
                // index selects the plate block definition item matching this split data entry,
                // and plateCounter is the running plate number written into each split.
                var index = 0;       //number of stud/plate block
                var plateCounter = 0; //number of all plates used on frame
                foreach (var frameEndSplitData in plateSettings.PlateSplitData)
                {
                    var blockStartCounter = plateCounter;
                    // SplitAtStudPossition is one-based: a value of 3 needs at least three ordered
                    // verticals and reads map[2].
                    if (frameEndSplitData.HasSplitAndValidStudNumber() && map.Count() > frameEndSplitData.SplitAtStudPossition - 1)
                    {
                        var line = map[frameEndSplitData.SplitAtStudPossition - 1].SegmentLine;
                        var beamGuid = map[frameEndSplitData.SplitAtStudPossition - 1].SegmentBeam.UniqueId;
                        // The check measures the distance from this end's start point to the stud
                        // line's midpoint with the LeftToRight vector, against half the frame
                        // width; reading _frameWidth.Value here is what triggers the lazy width
                        // query.
                        if (IsValidSplitAtStudDistance(frameEnd, line == null ? null : line, _frameWidth.Value, _frameManager.DatumPlane.LeftToRight))
                        {
                            var splitIsFromLeftFrameEnd = frameEnd.Side == FrameSide.Left;
                            var splitInfo = CreateSplitFromFrameEndSplitSettings(line, beamGuid, frameEndSplitData, splitIsFromLeftFrameEnd, isBottomPlate, plateCounter);
                            result.Add(splitInfo);

                            //plates repeat not only by splits per plate, with additional plates, due to length reason plates can grow in length.
                            //in that case multiple plates can be created and thee plates add to split info as well.(as well as to the plates count)
                            //of we have multiple splits and we have big length of plates, every plate needs to be split in addition to the place it should be split.
                            try
                            {
                                // A block made of several joined plates gets the same split once
                                // per plate, each with its own plate number, because the first
                                // plate has already been added above.
                                var multiplyBy = GetJoinedPlatesCount(isBottomPlate, index);

                                for (var i = 0; i < multiplyBy - 1; i++) //same plate has been put once already, so one becomes less.
                                {
                                    plateCounter++;
                                    result.Add(CreateSplitFromFrameEndSplitSettings(line, beamGuid, frameEndSplitData, splitIsFromLeftFrameEnd, isBottomPlate, plateCounter));
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // plateCounter is recomputed from the block's start instead of being left
                    // where the loop stopped, so the next block begins after all of this block's
                    // plates even when no split was made; blocks joining 3 and 2 plates use
                    // numbers 0 to 2 and 3 to 4.
                    plateCounter = blockStartCounter + GetJoinedPlatesCount(isBottomPlate, index);
                    index++;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Reads the join item count of the block item at index from the bottom or top plate
        /// settings, never returning less than 1; any failure, such as an index past the block's
        /// items, also yields 1.
        /// </summary>
        private int GetJoinedPlatesCount(bool isBottomPlate, int index)
        {
            try
            {
                if (isBottomPlate)
                {
                    return Math.Max(1, _frameManager.Frame.DefaultFrameInfo.BottomPlateSettings.Block.Definition.Items[index].JoinItemDefinition.Count);
                }

                return Math.Max(1, _frameManager.Frame.DefaultFrameInfo.TopPlateSettings.Block.Definition.Items[index].JoinItemDefinition.Count);
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// True when the stud line's midpoint is closer than half the frame width to the end
        /// segment's start point, with the distance measured using the leftToRight vector.
        /// </summary>
        public static bool IsValidSplitAtStudDistance(EndFrameSegment leftEnd, Line? studSplittingLine, double frameWidth, XYZ leftToRight)
        {
            return leftEnd.ProfileCurve.GetStartPoint().GetDistance(studSplittingLine.GetMiddlePointOfCurve(), leftToRight) < frameWidth / 2;
        }

        /// <summary>
        /// A null stud line gives a SegmentSplitInfo with only its default values, since every
        /// property and setting is filled only inside the null check.
        /// </summary>
        private SegmentSplitInfo CreateSplitFromFrameEndSplitSettings(Line? studSplittingLine, string studSplittingUid, FrameJoinSplitData frameEndSplitData, bool splitIsFromLeftFrameEnd, bool splitBottom, int plateNumber)
        {
            var result = new SegmentSplitInfo();

            if (studSplittingLine != null)
            {
                result.SplitPlateType = SplitPlateTypes.OneWithNumber;
                result.SplitReason = SplitReasons.TopBottomPlateSplit;
                // The split plane is built from the LeftToRight vector and the stud line's first
                // end point, so the cut follows the stud's position along the wall.
                result.SplitPlane = new FrameDatumPlane(_frameManager.FrameHost, PlaneUtils.NewPlane(_frameManager.DatumPlane.LeftToRight, studSplittingLine.GetEndPoint(0)));

                // The settings carry the stud's unique id, the plate number, which plate is split,
                // the end it came from and the serialized split data.
                result.Settings.Add(SettingsConstants.SplitingStudUID, studSplittingUid);
                result.Settings.Add(SettingsConstants.PlateNumber, plateNumber);
                result.Settings.Add(splitBottom ? SettingsConstants.SplitBottom : SettingsConstants.SplitTop, true);
                result.Settings.Add(SettingsConstants.SplitIsFromLeftWallEnd, splitIsFromLeftFrameEnd);
                result.SetSerializedSetting(SettingsConstants.SplitFromFrameEndSettings, frameEndSplitData);
            }

            return result;
        }

        /// <summary>
        /// Verticals whose signed distances DoubleEqualityComparer treats as equal collapse to the
        /// first one in the group, and groups are sorted ascending; distances 0.0, 0.4, 0.4 and 1.2
        /// give three entries, the second being the first vertical at 0.4, so a stud position
        /// counts distinct locations rather than raw verticals.
        /// </summary>
        public static List<LineBeamAndSegmentUID> OrderVerticals(List<LineBeamAndSegmentUID> frameVerticals, XYZ startPoint, XYZ vector)
        {
            return frameVerticals.GroupBy(vertical =>
                                              {
                                                  var distance = startPoint.GetDistanceInVerctorWithSign(vertical.SegmentLine.GetMiddlePointOfCurve(), vector);
                                                  return distance;
                                              }, new DoubleEqualityComparer())
                                 .OrderBy(x => x.Key)
                                 .Select(group => group.FirstOrDefault())
                                 .ToList();
        }
    }
}
