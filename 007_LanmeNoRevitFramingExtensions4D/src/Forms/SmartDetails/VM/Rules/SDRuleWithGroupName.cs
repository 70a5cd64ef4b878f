/*
 * Data holder pairing an SDRule with a name and a SmartDetailsConfiguration, with no logic of its
 * own.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

public class SDRuleWithGroupName
{
	public SDRule rule { get; set; }

	public string Name { get; set; }

	public SmartDetailsConfiguration DetailsConfig { get; set; }
}
