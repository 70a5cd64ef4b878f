/*
 * Provides a static entry point that builds a TopProfileUpdater, forwarding the opening boxes,
 * both split lists, the flange callback and the cover flag unchanged.
 */
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using System;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates
{
    public static class TopProfileUpdaterFactory
    {
        public static TopProfileUpdater Create(WallFramingManager frameManager,
           List<OrientedXYZBox> openingBoxes, List<SegmentSplitInfo> neededTJoinSplits,
           List<SegmentSplitInfo> neededTopBottomPlateSplits,
           Func<bool, ProfileSegment, double> setMostLeftAndRightFlangeCallback,
           bool isTopCover = false)
        {
            // The frame is read from frameManager.Frame rather than passed in, so a null
            // frameManager throws here; isTopCover is false when omitted.
            return new TopProfileUpdater(frameManager.Frame, frameManager, openingBoxes,
                neededTJoinSplits, neededTopBottomPlateSplits,
                setMostLeftAndRightFlangeCallback, isTopCover);
        }
    }
}
