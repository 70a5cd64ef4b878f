/*
 * Brings a frame's top plates (or top cover) from the current profile model to the needed one:
 * the current segment groups take the needed segments, the splits are worked out for them, and
 * each segment's plates are placed by TopPlateUpdater.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates
{
    public class TopProfileUpdater
    {
        private readonly TotalFrame _frame;
        private readonly WallFramingManager _frameManager;
        private readonly List<SegmentSplitInfo> _neededTJoinSplits;
        private readonly bool _isTopCover;

        // The opening boxes and the flange callback are not used: the plates see openings through
        // their segments, and split pieces take their end lengthening the new way (from the uncut
        // segment, FullTopBottomProfileUpdaterBase.IsNewWayOfDetectingLengthenParametersForSplitted).

        /// <summary>
        /// Set again by FramingUpdater when the plate splits are recalculated between rounds.
        /// </summary>
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;

        public TopProfileUpdater(TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits,
            List<SegmentSplitInfo> neededTopBottomPlateSplits,
            Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback,
            bool isTopCover)
        {
            _frame = frame;
            _frameManager = frameManager;
            _neededTJoinSplits = neededTJoinSplits ?? new List<SegmentSplitInfo>();
            _neededTopBottomPlateSplits = neededTopBottomPlateSplits;
            _isTopCover = isTopCover;
        }

        /// <summary>
        /// How far below the top profile the top cover's profile lies: the height of the top plates
        /// it covers on their side (their rows times their height). 0 for top plates.
        /// </summary>
        public double GetTopCoverSideWidth()
        {
            if (!_isTopCover)
                return 0;
            var info = _frame.CommonWallFrameInfo;
            return Math.Max(1, info.TopPlateRowCount) * info.Top_Plate_b;
        }

        /// <summary>
        /// The arguments mean what they do for BottomProfileUpdater.UpdateBottomSegments;
        /// updateNeededUncutProfileNodesByCurrent has nothing to do here, top profiles keep their
        /// uncut plates in their own group.
        /// </summary>
        public void Update(TopProfileModel current, TopProfileModel needed,
            bool syncWithNeeded, bool canChangeProfileNodes, bool updateNeededUncutProfileNodesByCurrent,
            bool withTJoinSplits, bool isFinalRoundOfUpdate)
        {
            if (current == null || needed == null)
                return;
            try
            {
                var doc = _frameManager.FrameHost.Document;
                if (syncWithNeeded)
                {
                    var sync = new PlateSegmentSyncWithNeeded(doc, canChangeProfileNodes);
                    sync.Sync(current.LeftSegmentGroup.Segments, needed.LeftSegmentGroup.Segments);
                    sync.Sync(current.RightSegmentGroup.Segments, needed.RightSegmentGroup.Segments);
                }

                SplitPlateUtilities.CalculateSplits(doc, current.LeftSegmentGroup, current.RightSegmentGroup,
                    withTJoinSplits ? _neededTJoinSplits : new List<SegmentSplitInfo>(),
                    _neededTopBottomPlateSplits, 0, 0, _frame, _isTopCover ? StudType.TopCover : StudType.TopStud);

                var updater = TopPlateUpdater.Create(_frameManager, _isTopCover, isFinalRoundOfUpdate);
                current.LeftSegmentGroup.Segments.ForEach(updater.Update);
                current.RightSegmentGroup.Segments.ForEach(updater.Update);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The needed segments get the end lengthening their V-joins and side-cut openings ask for,
        /// so insert lines worked out from them reach as far as the plates will. The round and the
        /// rotate-by-slope flag change nothing here.
        /// </summary>
        public void ApplyOffsets(TopProfileModel needed, bool masterRound, bool rotateBySlope)
        {
            var leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            foreach (var segment in needed.LeftSegmentGroup.Segments)
                FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, segment.ProfileCurve.GetCurve(), leftToRight);
            foreach (var segment in needed.RightSegmentGroup.Segments)
                FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, segment.ProfileCurve.GetCurve(), leftToRight);
        }
    }
}
