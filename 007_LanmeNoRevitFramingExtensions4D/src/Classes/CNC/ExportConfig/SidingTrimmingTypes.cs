/*
 * Defines bit flags for the siding edges the CNC export can trim, plus two extension methods that
 * turn a single flag into a localized caption or a position label. Each base member owns one bit,
 * so several edges can be combined with the | operator into one value. The alias members reuse
 * those bits, so an alias compares equal to its base member. Both methods match only exact single
 * values, so None or any combination falls through to their default text.
 */
using System;
using System.Text;

using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig {
    /// <summary>
    /// Enum defining the possible offset types used by the SidingExportInfo class. 
    /// </summary>
    [Flags]
    public enum SidingTrimmingType {
        /// <summary>
        /// None is zero, so it matches no case in either method and yields "--No Translation--" and
        /// "-".
        /// </summary>
        None = 0,
        OpeningTopEdge_Nr1 = 1,
        OpeningSideEdgesLeft_Nr2 = 2,
        /// <summary>
        /// Left and right opening sides have separate bits so they can be chosen independently, yet
        /// GetPosition reports "2" for both.
        /// </summary>
        OpeningSideEdgesRight_Nr2 = 4,
        OpeningBottomEdge_Nr3 = 8,
        VerticalPanelTopEnd_Nr4 = 16,
        VerticalPanelBottomEnd_Nr5 = 32,
        /// <summary>
        /// The horizontal panel ends have a caption but no case in GetPosition, so their position
        /// comes back as "-".
        /// </summary>
        HorizontalPanelLeftEnd = 64,
        HorizontalPanelRightEnd = 128,
        // Names the CNC export uses for the same edges: the opening edges and the panel ends.
        OpeningTop = OpeningTopEdge_Nr1, PanelOpeningTop = OpeningTopEdge_Nr1, Outer = OpeningTopEdge_Nr1,
        /// <summary>
        /// An alias is the same underlying value as its target: for example, Bottom equals
        /// VerticalPanelBottomEnd_Nr5 (32), so both get the caption "Vertical Panel Bottom End" and
        /// the position "5".
        /// </summary>
        OpeningBottom = OpeningBottomEdge_Nr3, PanelOpeningBottom = OpeningBottomEdge_Nr3,
        OpeningLeft = OpeningSideEdgesLeft_Nr2, PanelOpeningLeft = OpeningSideEdgesLeft_Nr2,
        OpeningRight = OpeningSideEdgesRight_Nr2, PanelOpeningRight = OpeningSideEdgesRight_Nr2,
        Top = VerticalPanelTopEnd_Nr4, ExteriorTop = VerticalPanelTopEnd_Nr4, PanelEdgeTop = VerticalPanelTopEnd_Nr4,
        Bottom = VerticalPanelBottomEnd_Nr5, ExteriorBottom = VerticalPanelBottomEnd_Nr5, PanelEdgeBottom = VerticalPanelBottomEnd_Nr5,
        Left = HorizontalPanelLeftEnd, ExteriorLeft = HorizontalPanelLeftEnd, PanelEdgeLeft = HorizontalPanelLeftEnd,
        Right = HorizontalPanelRightEnd, ExteriorRight = HorizontalPanelRightEnd, PanelEdgeRight = HorizontalPanelRightEnd,
    }
    public static class SidingTrimmingTypeUtils {
        /// <summary>
        /// Gets a human readable text, the "caption" corresponding to a given 
        /// SidingTrimmingType value.
        /// </summary>
        /// <param name="offsetType">The SidingTrimmingType value.</param>
        /// <returns>Human readable text describing the value. </returns>
        public static string GetCaption(this SidingTrimmingType offsetType) {
            // The whole value is compared, so a combination such as OpeningTopEdge_Nr1 |
            // OpeningBottomEdge_Nr3 (1 | 8 = 9) matches no case and returns "--No Translation--";
            // callers should pass one flag at a time.
            switch(offsetType) {
                case SidingTrimmingType.OpeningTopEdge_Nr1:
                    // Each call passes a resource key together with an English caption text.
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningTopEdge_Nr1", "Opening Top Edge");
                case SidingTrimmingType.OpeningSideEdgesLeft_Nr2:
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningSideEdgeLeft_Nr2", "Opening Left Edge");
                case SidingTrimmingType.OpeningSideEdgesRight_Nr2:
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningSideEdgeRight_Nr2", "Opening Right Edge");
                case SidingTrimmingType.OpeningBottomEdge_Nr3:
                    return FramingLocalizationUtils.GetString("globalCaptionCncOpeningBottomEdge_Nr3", "Opening Bottom Edge");
                case SidingTrimmingType.VerticalPanelTopEnd_Nr4:
                    return FramingLocalizationUtils.GetString("globalCaptionCncVerticalPanelTopEnd_Nr4", "Vertical Panel Top End");
                case SidingTrimmingType.VerticalPanelBottomEnd_Nr5:
                    return FramingLocalizationUtils.GetString("globalCaptionCncVerticalPanelBottomEnd_Nr5", "Vertical Panel Bottom End");
                case SidingTrimmingType.HorizontalPanelLeftEnd:
                    return FramingLocalizationUtils.GetString("globalCaptionCncHorizontalPanelLeftEnd", "Horizontal Panel Left End");
                case SidingTrimmingType.HorizontalPanelRightEnd:
                    return FramingLocalizationUtils.GetString("globalCaptionCncHorizontalPanelRightEnd", "Horizontal Panel Right End");
            }
            return "--No Translation--";
        }
        /// <summary>
        /// Gets the corresponding position of an offset type.
        /// </summary>
        /// <param name="offsetType">The offset type</param>
        /// <returns>Corresponding position number.</returns>
        public static string GetPosition(this SidingTrimmingType offsetType) {
            // This matches exact values the same way GetCaption does; the positions are the
            // strings "1" to "5", not numbers.
            switch(offsetType) {
                case SidingTrimmingType.OpeningTopEdge_Nr1:
                    return "1";
                case SidingTrimmingType.OpeningSideEdgesLeft_Nr2:
                    return "2";
                case SidingTrimmingType.OpeningSideEdgesRight_Nr2:
                    return "2";
                case SidingTrimmingType.OpeningBottomEdge_Nr3:
                    return "3";
                case SidingTrimmingType.VerticalPanelTopEnd_Nr4:
                    return "4";
                case SidingTrimmingType.VerticalPanelBottomEnd_Nr5:
                    return "5";
            }
            return "-";
        }
    }
}
