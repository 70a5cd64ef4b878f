/*
 * Tree node kinds: rule groups for line-based and point-based details, configuration groups and
 * split rules, numbered from 0 in declaration order.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public enum SmartDetailsTreeNodeType
    {
        HorizontalLineSideRules,
        LineEndRules,
        LineHeightRules,
        LineHeightRulesCopy,
        VerticalLineSideRules,
        PointSideRules,
        PointEndRules,
        PointHeightRules,
        ConfigurationGroup,
        SplitRules
    }
}
