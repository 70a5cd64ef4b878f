/*
 * Resolves an L-connection bay position into the side of the wall where the matching corner join
 * actually is, and tests a single wall end against a chosen L bay type. Each L type is matched
 * against the join types of the frame's left and right end segments, and a missing end never
 * counts as a match.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays {
    public static class BayCountUtils {
        /// <summary>
        /// Example: LInnerCorner with an LI join on the left end and an L join on the right
        /// resolves to StartSide, while LI on both ends gives BothSides. LCorner and LButt accept
        /// any join passing IsLJoin or IsButtLJoin; the other types need one exact WallJoinType.
        /// Positions that are not L types fall through the switch unchanged.
        /// </summary>
        public static BaysPossitionType GetLBayPosition(TotalFrame frame, BaysPossitionType bayPosition) {
            EndFrameSegment start = frame.GetLeftEndFrameSegment();
            EndFrameSegment end = frame.GetRightEndFrameSegment();
            switch ( bayPosition ) {
                case BaysPossitionType.LCorner: {
                        bool isStartL = start != null ? start.JoinType.IsLJoin() : false;
                        bool isEndL = end != null ? end.JoinType.IsLJoin() : false;
                        bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
                        break;
                    }
                case BaysPossitionType.LOuterCorner: {
                        bool isStartL = start?.JoinType == WallJoinType.L;
                        bool isEndL = end?.JoinType == WallJoinType.L;
                        bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
                        break;
                    }
                case BaysPossitionType.LInnerCorner: {
                        bool isStartL = start?.JoinType == WallJoinType.LI;
                        bool isEndL = end?.JoinType == WallJoinType.LI;
                        bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
                        break;
                    }
                case BaysPossitionType.LButt: {
                        bool isStartL = start != null ? start.JoinType.IsButtLJoin() : false;
                        bool isEndL = end != null ? end.JoinType.IsButtLJoin() : false;
                        bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
                        break;
                    }
                case BaysPossitionType.LButtInnerCorner: {
                        bool isStartL = start?.JoinType == FramingJoins.JoinTypes.WallJoinType.FLI;
                        bool isEndL = end?.JoinType == FramingJoins.JoinTypes.WallJoinType.FLI;
                        bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
                        break;
                    }
                case BaysPossitionType.LButtOuterCorner: {
                        bool isStartL = start?.JoinType == FramingJoins.JoinTypes.WallJoinType.FLE;
                        bool isEndL = end?.JoinType == FramingJoins.JoinTypes.WallJoinType.FLE;
                        bayPosition = GetLBayPosition(bayPosition, isStartL, isEndL);
                        break;
                    }

            }
            return bayPosition;
        }

        /// <summary>
        /// Maps the two end tests to BothSides, StartSide or EndSide. When neither end matches, the
        /// L position comes back unchanged, and callers read that as no corner present.
        /// </summary>
        private static BaysPossitionType GetLBayPosition(
            BaysPossitionType bayPosition, bool isStartL, bool isEndL) {
            if ( isStartL & isEndL ) {
                bayPosition = BaysPossitionType.BothSides;
            }
            else if ( isStartL ) {
                bayPosition = BaysPossitionType.StartSide;
            }
            else if ( isEndL ) {
                bayPosition = BaysPossitionType.EndSide;
            }
            return bayPosition;
        }

        /// <summary>
        /// True only when the end exists, the position is an L type, and the end's join matches
        /// that type under the same rules used in the resolution above. A null end or a non-L
        /// position gives false.
        /// </summary>
        public static bool IsWallEndSetAsPlaceNoggingsInsideJoin(EndFrameSegment frameEndSegment, BaysPossitionType bayPosition) {
            if ( bayPosition.IsLConnection() && frameEndSegment != null ) {
                if ( frameEndSegment.JoinType.IsLJoin() && bayPosition == BaysPossitionType.LCorner
                    || frameEndSegment.JoinType.IsButtLJoin() && bayPosition == BaysPossitionType.LButt ) {
                    return true;
                }
                if ( (bayPosition == BaysPossitionType.LOuterCorner && frameEndSegment.JoinType == WallJoinType.L)
                    || (bayPosition == BaysPossitionType.LInnerCorner && frameEndSegment.JoinType == WallJoinType.LI)
                    || (bayPosition == BaysPossitionType.LButtInnerCorner && frameEndSegment.JoinType == WallJoinType.FLI)
                    || (bayPosition == BaysPossitionType.LButtOuterCorner && frameEndSegment.JoinType == WallJoinType.FLE)
                    ) {
                    return true;
                }
            }
            return false;
        }
    }
}
