/*
 * Turns OffsetFromType values into localized captions, decides which values are accepted for a
 * stud type, and replaces an unaccepted offset on vertical hole settings. GLOBAL_STATE is read on
 * every call, so the wood or steel tool mode at that moment decides both the caption wording and
 * the validity. FixOpenClosed relies on IsValid to choose the fallback value.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects {
    public static class OffsetFromTypeUtils {
        /// <summary>
        /// With the wood tool and DetailsOnStud, the left and right captions are swapped, so
        /// FromRight shows the "left" caption and FromLeft shows the "right" one. Any value not
        /// listed gets an empty string.
        /// </summary>
        public static string GetCaption(this OffsetFromType enu, StudType studType) {
            var isWoodAndStudDetails = GLOBAL_STATE.IsWoodTool() && studType == StudType.DetailsOnStud;
            switch (enu) {
                case OffsetFromType.FromRight:
                return isWoodAndStudDetails ? Localization.GetString("globalCaptionHoleOffsetLeft") : Localization.GetString("globalCaptionHoleOffsetRight");
                case OffsetFromType.FromCenter:
                return Localization.GetString("globalCaptionHoleOffsetCenter");
                case OffsetFromType.FromLeft:
                return isWoodAndStudDetails ? Localization.GetString("globalCaptionHoleOffsetRight") : Localization.GetString("globalCaptionHoleOffsetLeft");
                case OffsetFromType.FromLeftAndRight:
                return Localization.GetString("globalCaptionHoleOffsetLeftAndRight");
                case OffsetFromType.FromClosedFace:
                return Localization.GetString("globalCaptionClosedFace");
                case OffsetFromType.FromOpenFace:
                return Localization.GetString("globalCaptionOpenFace");
                case OffsetFromType.FromExternalFlange:
                // Both flange cases say "flange" under the steel tool and "face" otherwise.
                return GLOBAL_STATE.IsSteelTool() ? Localization.GetString("globalCaptionExernalFlange") : Localization.GetString("globalCaptionExernalFace");
                case OffsetFromType.FromInternalFlange:
                return GLOBAL_STATE.IsSteelTool() ? Localization.GetString("globalCaptionInternalFlange") : Localization.GetString("globalCaptionInternalFace");
                case OffsetFromType.FromFrameLeft:
                return Localization.GetString("globalCaptionLeftSide");
                case OffsetFromType.FromFrameRight:
                return Localization.GetString("globalCaptionRightSide");
                default:
                return "";
            }
        }
        /// <summary>
        /// The four flange and frame-side values are rejected under every tool. Under steel, every
        /// other value passes except FromCenter with DetailsOnStud, so FromCenter with
        /// DetailsOnHorizontal gives true. Under any other tool, only the open and closed face
        /// values are also rejected.
        /// </summary>
        public static bool IsValid(this OffsetFromType enu, StudType st) {
            if (enu==OffsetFromType.FromExternalFlange || enu==OffsetFromType.FromInternalFlange || enu==OffsetFromType.FromFrameLeft || enu==OffsetFromType.FromFrameRight) {
                return false;
            }
            if (GLOBAL_STATE.IsSteelTool()) {
                return !(st==StudType.DetailsOnStud && enu==OffsetFromType.FromCenter);
            } else {
                return !IsOpenClosedFace(enu);
            }
        }
        public static bool IsOpenClosedFace(this OffsetFromType enu) {
            return enu == OffsetFromType.FromOpenFace || enu == OffsetFromType.FromClosedFace;
        }
        /// <summary>
        /// Validity is always judged against DetailsOnHorizontal. The fallback is FromOpenFace only
        /// when that value itself passes, which happens under steel; otherwise it is FromCenter.
        /// Any exception, including one from null settings, is swallowed and the settings are left
        /// unchanged.
        /// </summary>
        public static void FixOpenClosed(VerticalHolesInfo settings) {
            try {
                if (!OffsetFromTypeUtils.IsValid(settings.OffsetFrom, StudType.DetailsOnHorizontal)) {
                    settings.OffsetFrom = OffsetFromTypeUtils.IsValid(OffsetFromType.FromOpenFace, StudType.DetailsOnHorizontal) ? OffsetFromType.FromOpenFace : OffsetFromType.FromCenter;
                }
            } catch { }
        }
    }
}
