/*
 * Processing quality choices; for each one the member name, lookup key and default caption use the
 * same upper-case word.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.CncWood;

public enum ProcessingQualityEnum
{
	[Localized("globalAutomaticUpperCase", "AUTOMATIC")] AUTOMATIC,

	[Localized("globalFastUpperCase", "FAST")] FAST,

	[Localized("globalVisibleUpperCase", "VISIBLE")] VISIBLE
}
