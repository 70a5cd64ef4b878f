/*
 * Gives each rule a new GUID string id and a tree node type. Update switches a point rule between
 * side and height types to match the x-axis location.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

public class SDRuleIdentity
{
	public string Id { get; set; } = Guid.NewGuid().ToString();

	public SmartDetailsTreeNodeType RuleType { get; set; } = SmartDetailsTreeNodeType.PointSideRules;

	public void Update(Location xAxisLocation)
	{
		// Only the two point types are ever switched; the second check sees the result of the
		// first. Example: PointHeightRules with a full left/right location becomes PointSideRules.
		if (RuleType == SmartDetailsTreeNodeType.PointSideRules || RuleType == SmartDetailsTreeNodeType.PointHeightRules)
		{
			if (LocationEnumUtils.IsLeftRightFull(xAxisLocation) && RuleType == SmartDetailsTreeNodeType.PointHeightRules)
			{
				RuleType = SmartDetailsTreeNodeType.PointSideRules;
			}
			if (LocationEnumUtils.IsTopBottomFull(xAxisLocation) && RuleType == SmartDetailsTreeNodeType.PointSideRules)
			{
				RuleType = SmartDetailsTreeNodeType.PointHeightRules;
			}
		}
	}
}
