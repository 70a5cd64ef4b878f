/*
 * Decides which layout directions a smart details rule may offer. It starts from a base set and
 * widens it for point-based rules, for virtual intersection connection types, and for floor
 * perimeter rules using height or side points. AllowRealIntersectionAsYLayout is the shared test
 * for the real intersection option.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop {
    public static class LayoutDirectionEnumUtils {
        /// <summary>
        /// Check if its possible with current <paramref name="rule"/> connection type, setting to use <paramref name="layoutdirectionEnum"/>
        /// </summary>
        public static bool IsLayoutDirectionAllowed(LayoutDirection layoutdirectionEnum, SDRule rule, bool isLayout = true) {
            // These four directions pass for every rule, so StartEnd yields true whatever the
            // rule's settings.
            var isAllowed = layoutdirectionEnum == LayoutDirection.None
                            || layoutdirectionEnum == LayoutDirection.End
                            || layoutdirectionEnum == LayoutDirection.Start
                            || layoutdirectionEnum == LayoutDirection.StartEnd;

            // RealIntersection is offered only when isLayout is false. With the default isLayout
            // of true it stays disallowed, even for point-based rules.
            if (!isLayout && AllowRealIntersectionAsYLayout(rule)) {
                isAllowed =
                    isAllowed
                    || layoutdirectionEnum == LayoutDirection.RealIntersection;
            }

            // ByGravityPoint also depends on the global tool type, so the same rule can give a
            // different answer under another tool.
            if (rule.IsPointBased() && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails()) {
                isAllowed = isAllowed || layoutdirectionEnum == LayoutDirection.ByGravityPoint;
            }

            // ConnectionCenter needs both a height or side point rule and a FloorPerimeter
            // connection type.
            if (rule.IsHeightPointRuleUI() || rule.IsSidePointRuleUI()) {
                if (rule.ConnTypeSettings.ConnectionType == ConnectionType.FloorPerimeter) {
                    isAllowed = isAllowed || layoutdirectionEnum == LayoutDirection.ConnectionCenter;
                }
            }

            return isAllowed;
        }


        /// <summary>
        /// True only for point-based rules whose connection type counts as a virtual intersection.
        /// </summary>
        public static bool AllowRealIntersectionAsYLayout(SDRule rule)
            => rule.IsPointBased()
               && ConnectionTypeExtensions.IsVirtualIntersectionType(rule.ConnTypeSettings.ConnectionType);
    }
}
