/*
 * A joined opening is framed at its outer sides by the kings and trimmers of its outermost single
 * openings (the left side by the leftmost opening's left ones, the right side by the rightmost
 * opening's right ones). MigrateKingsTrimmersToOwnFromMostSideOpenings copies those into the
 * joined opening's own settings, each side its own copy, so the joined opening holds the outer
 * kings and trimmers it is framed with. Settings shared with an outermost opening are left alone.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class JoinedFrameOpeningExtensions
    {
        public static void MigrateKingsTrimmersToOwnFromMostSideOpenings(TotalFrame frame)
        {
            try
            {
                foreach (FrameOpening frameOpening in frame.FrameOpenings.Where(x => x.IsJoinedOpening()))
                {
                    MigrateKingsTrimmersToOwnFromMostSideOpenings(frameOpening);
                }
            }
            catch
            {
            }
        }

        private static void MigrateKingsTrimmersToOwnFromMostSideOpenings(FrameOpening joined)
        {
            try
            {
                var own = joined.OpeningSettings;
                var left = joined.JoinedOpening.GetMostLeftOpening()?.OpeningSettings;
                var right = joined.JoinedOpening.GetMostRightOpening()?.OpeningSettings;
                if (own == null || left == null || right == null || ReferenceEquals(own, left) || ReferenceEquals(own, right))
                {
                    return;
                }

                own.CustomKingType.CustomKingTypeLeft = left.CustomKingType.CustomKingTypeLeft.CloneXML();
                own.CustomKingType.CustomKingTypeRight = right.CustomKingType.CustomKingTypeRight.CloneXML();
                own.CustomKingType.IsSymetrical = false;

                own.CustomTrimmerType.CustomTypeLeft = left.CustomTrimmerType.CustomTypeLeft.CloneXML();
                own.CustomTrimmerType.CustomTypeRight = right.CustomTrimmerType.CustomTypeRight.CloneXML();
                own.CustomTrimmerType.IsSymetrical = false;
            }
            catch
            {
            }
        }
    }
}
