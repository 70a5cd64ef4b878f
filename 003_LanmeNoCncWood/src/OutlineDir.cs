/*
 * Outline winding direction choices, each paired with a lookup key and a default caption.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.CncWood;

public enum OutlineDir
{
	[Localized("globalCaptionClockwise", "Clockwise")]
	Clockwise,

	[Localized("globalCaptionCounterclockwise", "Counterclockwise")]
	Counterclockwise
}
