/*
 * Origin point sources: the host or its elements. The two element options are told apart on screen
 * only by their pre-cut and post-cut captions.
 */
namespace LanmeNo.CncWood;

public enum OriginPointCalculationType
{
	[LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalHost", "Host")]
	Host,

	[LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionByElements", "Elements (pre-cut)")]
	Elements,

	[LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionByElementsBottomPoints", "Elements (post-cut)")]
	ElementsBottomPoints
}
