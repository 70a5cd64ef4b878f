using System;
using System.Text;

using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig {
    /// <summary>
    /// Enum defining the possible offset types used by the SheathingExportInfo class. 
    /// </summary>
    [Flags]
    public enum SheetingTrimmingType {
        None = 0,
        OpeningEdges_Nr1 = 1,
        SheetingEnds_Nr2 = 2,
        SheetingSides_Nr3 = 4,
        SheetingHoles_Nr4 = 8,
        SheetingHoles_Nr5 = 16,
        InternalSheatingEdges_Nr6 = 32,
        // Names the CNC export uses for the same edges: the openings (Nr1), the sheet ends (Nr2)
        // and sides (Nr3), the round holes (Nr4), the side openings (Nr5) and the internal edges (Nr6).
        InerLoop = OpeningEdges_Nr1, Standard = OpeningEdges_Nr1, DoorAndWindow = OpeningEdges_Nr1,
        RightSide = SheetingEnds_Nr2, Outer = SheetingEnds_Nr2, Extra = SheetingEnds_Nr2,
        LeftSide = SheetingSides_Nr3, TopSide = SheetingSides_Nr3, BottomSide = SheetingSides_Nr3, Left = SheetingSides_Nr3,
        RoundLoop = SheetingHoles_Nr4, Round = SheetingHoles_Nr4, Right = SheetingHoles_Nr4,
        TrimInternalDrill = SheetingHoles_Nr5, Internal = SheetingHoles_Nr5,
        InternalCurve = InternalSheatingEdges_Nr6, ExtraCollector = InternalSheatingEdges_Nr6,
    }
    public static class SheetingTrimmingTypeUtils {
        /// <summary>
        /// Gets a human readable text, the "caption" corresponding to a given 
        /// SheetingTrimmingType value.
        /// </summary>
        /// <param name="offsetType">The SheetingTrimmingType value.</param>
        /// <returns>Human readable text describing the value. </returns>
        public static string GetCaption(this SheetingTrimmingType offsetType) {
            switch(offsetType) {
                case SheetingTrimmingType.OpeningEdges_Nr1:
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningEdges_Nr1", "Sheathing Interior Opening Edges");
                case SheetingTrimmingType.SheetingEnds_Nr2:
                    return FramingLocalizationUtils.GetString("globalCaptionCncSheetingEnds_Nr2", "Sheathing End Edges");
                case SheetingTrimmingType.SheetingSides_Nr3:
                    return FramingLocalizationUtils.GetString("globalCaptionCncSheetingSides_Nr3", "Sheathing Side Edges");
                case SheetingTrimmingType.SheetingHoles_Nr4:
                    return FramingLocalizationUtils.GetString("globalCaptionCncSheetingHoles_Nr4", "Holes");
                case SheetingTrimmingType.SheetingHoles_Nr5:
                    return FramingLocalizationUtils.GetString("globalCaptionCncSheetingHoles_Nr5", "Sheathing Side Opening Edges");
                case SheetingTrimmingType.InternalSheatingEdges_Nr6:
                    return FramingLocalizationUtils.GetString("globalCaptionCncInternalSheatingEdges_Nr6", "Internal Sheathing Edges");
            }
            return "--No Translation--";
        }
        /// <summary>
        /// Gets a human readable text, the position ("Nr") corresponding to a given 
        /// SheetingTrimmingType value.
        /// </summary>
        /// <param name="offsetType">The SheetingTrimmingType value.</param>
        /// <returns>Human readable text describing the value. </returns>
        public static string GetPossition(this SheetingTrimmingType offsetType) {
            switch(offsetType) {
                case SheetingTrimmingType.OpeningEdges_Nr1:
                    return "1";
                case SheetingTrimmingType.SheetingEnds_Nr2:
                    return "2";
                case SheetingTrimmingType.SheetingSides_Nr3:
                    return "3";
                case SheetingTrimmingType.SheetingHoles_Nr4:
                    return "4";
                case SheetingTrimmingType.SheetingHoles_Nr5:
                    return "5";
                case SheetingTrimmingType.InternalSheatingEdges_Nr6:
                    return "6";
            }
            return "-";
        }
    }
}
