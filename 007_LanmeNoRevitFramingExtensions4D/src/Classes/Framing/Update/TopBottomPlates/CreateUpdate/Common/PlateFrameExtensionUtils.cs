/*
 * Plate sizes a frame is extended and cut by. A plate lies flat: its h runs across the wall (how
 * far a plate reaches over a joining wall) and its b is its height (the flange a member ending on
 * the plate meets). The sizes are the frame's plate settings (CommonWallFrameInfo), a segment's
 * own members where they are placed. Written from its callers (T-join panel splitting, trimmers,
 * cripples, blocking and braces).
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    public static class PlateFrameExtensionUtils
    {
        /// <summary>
        /// How far the frame's top plates reach across the wall.
        /// </summary>
        public static double GetTop_Plate_h(TotalFrame frame)
        {
            return frame?.CommonWallFrameInfo?.Top_Plate_h ?? 0;
        }

        /// <summary>
        /// How far the frame's bottom plates reach across the wall.
        /// </summary>
        public static double GetBottom_Plate_h(TotalFrame frame)
        {
            return frame?.CommonWallFrameInfo?.Bottom_Plate_h ?? 0;
        }

        /// <summary>
        /// The plate rows the segment holds: its framing beams with a member placed.
        /// </summary>
        public static int GetTopPlateCount(TotalFrame frame, ProfileSegment segment)
        {
            return segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.Count(x => x != null && !string.IsNullOrEmpty(x.UID)) ?? 0;
        }

        /// <summary>
        /// The height (b) of the last plate of the segment a member can end on: its top row. Without a
        /// placed member, the frame's top plate height when fallbackToFrameSettings, else 0.
        /// </summary>
        public static double GetLastConnectableElementFlangeTopPlate(this TotalFrame frame, ProfileSegment segment, Document doc, bool fallbackToFrameSettings)
        {
            try
            {
                var last = segment?.GetAllBeams(doc)?.LastOrDefault();
                if (last != null)
                    return FramingBeamUtils.GetB(last);
            }
            catch
            {
            }

            return fallbackToFrameSettings ? frame?.CommonWallFrameInfo?.Top_Plate_b ?? 0 : 0;
        }

        /// <summary>
        /// How far from a member's end cutting members are looked for: the height of the top plates,
        /// all rows or one.
        /// </summary>
        public static double GetCutOnEndsSearchDistance(TotalFrame frame, bool allTopPlateRows = true)
        {
            var info = frame?.CommonWallFrameInfo;
            if (info == null)
                return 0;
            return allTopPlateRows ? info.Top_Plate_b * Math.Max(1, info.TopPlateRowCount) : info.Top_Plate_b;
        }
    }
}
