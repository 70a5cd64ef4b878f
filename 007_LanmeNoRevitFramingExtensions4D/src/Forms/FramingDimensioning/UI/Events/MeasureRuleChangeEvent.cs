using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;

/// <summary>
/// Published when another rule is selected in the tree, or the selected rule's tabs change; carries the rule.
/// </summary>
public class MeasureRuleChangeEvent : PubSubEvent<MeasureRuleWrapper>
{
}
