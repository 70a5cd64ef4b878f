/*
 * Reads a TrimmerType as the two ends it names: whether the trimmer starts on the bottom frame,
 * the sill or the header, and whether it ends on the header or the top frame; and from that,
 * whether a neighbouring opening's sill or header may pass over the trimmer's place; which
 * positions the tool offers, and their captions.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    public static class TrimmerTypeUtils
    {
        /// <summary>
        /// Off: a trimmer through a split sill or header runs on to the split member's far beam, as
        /// SillToSplittedHeader always does; on, it would stop at the nearest one.
        /// </summary>
        public static bool TrimmerConnectsToClosestElementsWhenSplitedSillHeader { get; }

        public static bool IsTrimmerByDefaultConnectingToBottomFrame(this TrimmerType trimmerType)
        {
            switch (trimmerType)
            {
                case TrimmerType.BottomFrameToTopFrame:
                case TrimmerType.BottomFrameToTopSupportHeader:
                case TrimmerType.BottomFrameToHeader:
                case TrimmerType.BottomFrameToSill:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsTrimmerByDefaultConnectingToTopFrame(this TrimmerType trimmerType)
        {
            switch (trimmerType)
            {
                case TrimmerType.BottomFrameToTopFrame:
                case TrimmerType.HeaderToTopFrame:
                case TrimmerType.BottomFrameToTopSupportHeader:
                case TrimmerType.SillToTopFrame:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsFromSill(this TrimmerType trimmerType)
        {
            switch (trimmerType)
            {
                case TrimmerType.SillToHeader:
                case TrimmerType.SplittedSillToHeader:
                case TrimmerType.SillToSplittedHeader:
                case TrimmerType.SplittedSillToSplittedHeader:
                case TrimmerType.SillToTopFrame:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsToHeader(this TrimmerType trimmerType)
        {
            switch (trimmerType)
            {
                case TrimmerType.BottomFrameToHeader:
                case TrimmerType.SillToHeader:
                case TrimmerType.SplittedSillToHeader:
                case TrimmerType.SillToSplittedHeader:
                case TrimmerType.SplittedSillToSplittedHeader:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsFromHeader(this TrimmerType trimmerType)
        {
            return trimmerType == TrimmerType.HeaderToTopFrame;
        }

        /// <summary>
        /// A sill passes where the trimmer stands on it or ends under it; a trimmer from the bottom
        /// frame up past the sill blocks it.
        /// </summary>
        public static bool IsTrimmerAllowingToPassAtSillLevel(this TrimmerType trimmerType)
        {
            return IsFromSill(trimmerType) || trimmerType == TrimmerType.BottomFrameToSill;
        }

        /// <summary>
        /// A header passes where the trimmer ends under it, starts on it or stays below the sill; a
        /// top support header also passes over a trimmer that ends on it. A trimmer running up past
        /// the header's level blocks it.
        /// </summary>
        public static bool IsTrimmerAllowingToPassAtHeaderLevel(this TrimmerType trimmerType, StudType headerStudType)
        {
            if (headerStudType == StudType.TopSupportHeaderStud)
            {
                return trimmerType == TrimmerType.BottomFrameToTopSupportHeader || IsToHeader(trimmerType) ||
                       trimmerType == TrimmerType.BottomFrameToSill;
            }
            return IsToHeader(trimmerType) || IsFromHeader(trimmerType) || trimmerType == TrimmerType.BottomFrameToSill;
        }

        /// <summary>A trimmer that starts on a split sill.</summary>
        public static bool IsSplitedSill(this TrimmerType trimmerType) =>
            trimmerType == TrimmerType.SplittedSillToHeader || trimmerType == TrimmerType.SplittedSillToSplittedHeader;

        /// <summary>
        /// Whether the position is offered in the running tool: a trimmer from the header to the top
        /// frame only where the settings allow it in simple openings, every other one always.
        /// </summary>
        public static bool IsTrimmerPossiotionAllowedInThisTool(this TrimmerType trimmerType) =>
            trimmerType != TrimmerType.HeaderToTopFrame || GLOBAL_SETTINGS.AllowHeaderToTopPlateTrimmerTypeInSimpleOpenings;

        /// <summary>
        /// Whether a trimmer row of this position leaves room for a second row between sill and header
        /// or header and top: the trimmers that run from the bottom frame past the sill (to the top
        /// frame or to the header).
        /// </summary>
        public static bool IsTrimmerTypeValidToAllowSillToHeaderHeaderToTop(this TrimmerType trimmerType) =>
            trimmerType == TrimmerType.BottomFrameToTopFrame || trimmerType == TrimmerType.BottomFrameToHeader;

        /// <summary>The position's caption (its Description, else its localized caption, else its name).</summary>
        public static string GetDescription(this TrimmerType trimmerType) => EnumHellper.GetDescription(trimmerType);
    }
}
