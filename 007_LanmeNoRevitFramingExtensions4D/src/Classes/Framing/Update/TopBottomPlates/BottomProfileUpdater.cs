/*
 * Brings a frame's bottom plates (or bottom pads) from the current profile model to the needed
 * one: the current segment groups take the needed segments, the uncut plates their nodes, the
 * splits are worked out for the segments, and each segment's plates are placed by
 * BottomPlateUpdater.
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
    public class BottomProfileUpdater
    {
        private readonly TotalFrame _frame;
        private readonly WallFramingManager _frameManager;
        private readonly List<SegmentSplitInfo> _neededTJoinSplits;
        private readonly StudType _plateType;

        // The opening boxes and the flange callback are not used: the plates see openings through
        // their segments, and split pieces take their end lengthening the new way (from the uncut
        // segment, FullTopBottomProfileUpdaterBase.IsNewWayOfDetectingLengthenParametersForSplitted).

        /// <summary>
        /// Set again by FramingUpdater when the plate splits are recalculated between rounds.
        /// </summary>
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;

        public BottomProfileUpdater(TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits,
            List<SegmentSplitInfo> neededTopBottomPlateSplits,
            Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback,
            bool isBottomPad)
        {
            _frame = frame;
            _frameManager = frameManager;
            _neededTJoinSplits = neededTJoinSplits ?? new List<SegmentSplitInfo>();
            _neededTopBottomPlateSplits = neededTopBottomPlateSplits;
            _plateType = isBottomPad ? StudType.BottomPad : StudType.BottomStud;
        }

        /// <summary>
        /// syncWithNeeded: the current groups take the needed segments (canChangeProfileNodes lets
        /// the sync change the segments' profile nodes); updateNeededUncutProfileNodesByCurrent: the
        /// needed uncut plates keep the nodes found in the current model, else the needed profile's
        /// end nodes; withTJoinSplits: the frame's T-join splits are applied as well as the plate
        /// splits; isFinalRoundOfUpdate: the last round, in which the plates get their left/right
        /// parameters.
        /// </summary>
        public void UpdateBottomSegments(BottomProfileModel current, BottomProfileModel needed,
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
                    new UncutPlateUpdater(doc, _frame.CommonWallFrameInfo.FrameV, true)
                        .UpdateUnCutNodes(needed, current, updateNeededUncutProfileNodesByCurrent);

                    var sync = new PlateSegmentSyncWithNeeded(doc, canChangeProfileNodes);
                    sync.Sync(current.LeftSegmentGroup.Segments, needed.LeftSegmentGroup.Segments);
                    sync.Sync(current.RightSegmentGroup.Segments, needed.RightSegmentGroup.Segments);
                }

                SplitPlateUtilities.CalculateSplits(doc, current,
                    withTJoinSplits ? _neededTJoinSplits : new List<SegmentSplitInfo>(),
                    _neededTopBottomPlateSplits, 0, 0, _frame, _plateType);

                var updater = BottomPlateUpdater.GetUpdater(_frameManager, _plateType, isFinalRoundOfUpdate);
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
        public void ApplyOffsets(BottomProfileModel needed, bool masterRound, bool rotateBySlope)
        {
            var leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            foreach (var segment in needed.LeftSegmentGroup.Segments)
                FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, segment.ProfileCurve.GetCurve(), leftToRight);
            foreach (var segment in needed.RightSegmentGroup.Segments)
                FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, segment.ProfileCurve.GetCurve(), leftToRight);
        }
    }
}
