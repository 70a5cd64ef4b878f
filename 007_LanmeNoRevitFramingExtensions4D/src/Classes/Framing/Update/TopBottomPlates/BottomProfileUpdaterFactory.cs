/*
 * Provides a single static entry point that builds a BottomProfileUpdater from the frame, its
 * framing manager, the opening boxes, the two lists of required splits and the flange callback,
 * forwarding every argument unchanged.
 */
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using System;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates
{
    public static class BottomProfileUpdaterFactory
    {
        /// <summary>
        /// Unlike the top factory, the frame is passed separately from frameManager, and
        /// isBottomPad has no default, so every caller must state whether the bottom pad is the
        /// target.
        /// </summary>
        public static BottomProfileUpdater Create(TotalFrame frame, WallFramingManager frameManager,
           List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits,
           List<SegmentSplitInfo> neededTopBottomPlateSplits,
           Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback,
           bool isBottomPad)
        {
            return new BottomProfileUpdater(frame, frameManager, openingBoxes,
                neededTJoinSplits, neededTopBottomPlateSplits,
                setMostLeftAndRightFlangeCallback, isBottomPad);
        }
    }
}
