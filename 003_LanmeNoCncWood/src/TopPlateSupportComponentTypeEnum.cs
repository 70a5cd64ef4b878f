/*
 * Which component type a top plate support element is exported as, LS or EBT, with captions to
 * match.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.CncWood;

public enum TopPlateSupportComponentTypeEnum
{
	[Localized("globalElementAsLS", "Element as \"LS\"")]
	LS,

	[Localized("globalElementAsEBT", "Element as \"EBT\"")]
	EBT
}
