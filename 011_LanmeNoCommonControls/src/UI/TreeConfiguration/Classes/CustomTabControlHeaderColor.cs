/*
 * The colour a tree configuration page gives its tab or group header, so that a page shows at a
 * glance whether its rule is set (green), wrong (red), off (gray) or plain. The smart details rules
 * use the upper-case names, the dimensioning pages the others.
 */
namespace LanmeNo.CommonControls.UI.TreeConfiguration.Classes
{
    public enum CustomTabControlHeaderColor
    {
        NONE,
        GREEN,
        RED,
        GRAY,
        Normal,
        Green,
        Active,
        Inactive
    }
}
