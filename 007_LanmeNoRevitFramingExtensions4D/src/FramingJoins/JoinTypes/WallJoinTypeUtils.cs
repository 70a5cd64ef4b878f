/*
 * The families of wall join types the framing engine treats alike (L and V corners, the butting
 * host of a corner or T, free and split ends) and the captions the configuration pages show them
 * with.
 */
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    public static class WallJoinTypeUtils
    {
        /// <summary>The host that makes the L corner (outer or inner side).</summary>
        public static bool IsLJoin(this WallJoinType joinType) => joinType == WallJoinType.L || joinType == WallJoinType.LI;

        /// <summary>Any host at a V corner, the free one too.</summary>
        public static bool IsVJoin(this WallJoinType joinType) =>
            joinType == WallJoinType.V || joinType == WallJoinType.VI || joinType == WallJoinType.VFE || joinType == WallJoinType.VFI;

        public static bool IsLVJoin(this WallJoinType joinType) =>
            joinType == WallJoinType.L || joinType == WallJoinType.LI || joinType == WallJoinType.V || joinType == WallJoinType.VI;

        /// <summary>The host that butts against the other at an L corner.</summary>
        public static bool IsButtLJoin(this WallJoinType joinType) => joinType == WallJoinType.FLE || joinType == WallJoinType.FLI;

        public static bool IsLOrLButt(this WallJoinType joinType) => IsLJoin(joinType) || IsButtLJoin(joinType);

        /// <summary>The host whose end meets another host's side at a T join.</summary>
        public static bool IsTButt(this WallJoinType joinType) => joinType == WallJoinType.FTI;

        /// <summary>A T join: another host's end meets this host's side.</summary>
        public static bool IsTJoin(this WallJoinType joinType) => joinType == WallJoinType.T;

        /// <summary>The inner side of an L corner, making it or butting against it.</summary>
        public static bool IsInternalLJoins(this WallJoinType joinType) => joinType == WallJoinType.LI || joinType == WallJoinType.FLI;

        /// <summary>An end that meets nothing.</summary>
        public static bool IsTotalyFreeEnd(this WallJoinType joinType) => joinType == WallJoinType.F;

        /// <summary>The ends framed by a free-end configuration of the frame settings.</summary>
        public static bool IsFJoin(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.F:
                case WallJoinType.FTS:
                case WallJoinType.FTI:
                case WallJoinType.FS:
                case WallJoinType.FE:
                case WallJoinType.FLE:
                case WallJoinType.FLI:
                case WallJoinType.FWS:
                case WallJoinType.FWE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The ends of a split host.</summary>
        public static bool IsFSplittedJoin(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.FS:
                case WallJoinType.FE:
                case WallJoinType.FSS:
                case WallJoinType.FSE:
                case WallJoinType.FST:
                case WallJoinType.FSplitted:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The split end at the other side of the split: a split start for a split end and the other way round.</summary>
        public static WallJoinType GetOppositeFSplittedJoin(this WallJoinType joinType) => IsFSplittedJoin(joinType) ? Mirror(joinType) : joinType;

        /// <summary>Every end the host frames as its own free end, whatever it meets.</summary>
        public static bool IsAnyKindOfFreeJoin(this WallJoinType joinType) =>
            IsFJoin(joinType) || IsFSplittedJoin(joinType) || joinType == WallJoinType.VFE || joinType == WallJoinType.VFI;

        /// <summary>
        /// Whether an end of one host and the opposite end of its mirror image join alike: the same
        /// type, or the types that swap sides when mirrored (start and end, left and right).
        /// </summary>
        public static bool IsMirroredEqual(WallJoinType joinType, WallJoinType mirroredJoinType) =>
            joinType == mirroredJoinType || Mirror(joinType) == mirroredJoinType;

        private static WallJoinType Mirror(WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.FS: return WallJoinType.FE;
                case WallJoinType.FE: return WallJoinType.FS;
                case WallJoinType.FSS: return WallJoinType.FSE;
                case WallJoinType.FSE: return WallJoinType.FSS;
                case WallJoinType.FWS: return WallJoinType.FWE;
                case WallJoinType.FWE: return WallJoinType.FWS;
                case WallJoinType.ALL_MITERED_LEFT: return WallJoinType.ALL_MITERED_RIGHT;
                case WallJoinType.ALL_MITERED_RIGHT: return WallJoinType.ALL_MITERED_LEFT;
                default: return joinType;
            }
        }

        /// <summary>The joins noggings can be limited to: every join, free ends, split joins and the L corners.</summary>
        public static bool IsValidNoggingsFilter(WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.ALL:
                case WallJoinType.F:
                case WallJoinType.FSplitted:
                case WallJoinType.L:
                case WallJoinType.LI:
                case WallJoinType.FLE:
                case WallJoinType.FLI:
                    return true;
                default:
                    return false;
            }
        }

        public static string GetCaption(WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.ALL: return Localization.GetString("globalCaptionAll", "All");
                case WallJoinType.F: return Localization.GetString("globalCaptionFreeEndConnection", "Free End Connection");
                case WallJoinType.FSplitted: return Localization.GetString("globalCaptionSplittedConnection", "Split Connection");
                case WallJoinType.T: return Localization.GetString("globalCaptionTConnection", "T Connection");
                case WallJoinType.FTI: return Localization.GetString("globalCaptionTButtConnection", "T Butt Connection");
                case WallJoinType.L: return Localization.GetString("globalCaptionLConnectionOuter", "L Connection Outer");
                case WallJoinType.LI: return Localization.GetString("globalCaptionLConnectionInner", "L Connection Inner");
                case WallJoinType.FLE: return Localization.GetString("globalCaptionLButtConnectionOuter", "L Butt Connection Outer");
                case WallJoinType.FLI: return Localization.GetString("globalCaptionLButtConnectionInner", "L Butt Connection Inner");
                default: return IsVJoin(joinType) ? GetVJoinCaption(joinType) : GetFreeJoinCaption(joinType);
            }
        }

        /// <summary>The caption of a V corner's configuration page.</summary>
        public static string GetVJoinCaption(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.VI: return Localization.GetString("globalCaptionVConnectionInner", "V Connection Inner");
                case WallJoinType.VFE: return Localization.GetString("globalCaptionVConnectionFreeOuter", "V Connection Free Outer");
                case WallJoinType.VFI: return Localization.GetString("globalCaptionVConnectionFreeInner", "V Connection Free Inner");
                default: return Localization.GetString("globalCaptionVConnection", "V Connection");
            }
        }

        /// <summary>The caption of a free end's configuration page.</summary>
        public static string GetFreeJoinCaption(this WallJoinType joinType)
        {
            switch (joinType)
            {
                case WallJoinType.FTS: return Localization.GetString("globalCaptionFreeStart", "Free Start");
                case WallJoinType.FTI: return Localization.GetString("globalCaptionTButtConnection", "T Butt Connection");
                case WallJoinType.FS: return Localization.GetString("globalCaptionSplittedStart", "Split Start");
                case WallJoinType.FE: return Localization.GetString("globalCaptionSplittedEnd", "Split End");
                case WallJoinType.FLE: return Localization.GetString("globalCaptionLButtConnectionOuter", "L Butt Connection Outer");
                case WallJoinType.FLI: return Localization.GetString("globalCaptionLButtConnectionInner", "L Butt Connection Inner");
                case WallJoinType.FWS: return Localization.GetString("globalCaptionWindowStart", "Window Start");
                case WallJoinType.FWE: return Localization.GetString("globalCaptionWindowEnd", "Window End");
                default: return Localization.GetString("globalCaptionFreeEndConnection", "Free End Connection");
            }
        }
    }
}
