/*
 * Marking orientation choices, Element or Host, each paired with a lookup key and a default
 * display caption.
 */
namespace LanmeNo.CncWood;

public enum MarkingOrientationType
{
	[LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalElement", "Element")]
	Element,

	[LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalHost", "Host")]
	Host
}
