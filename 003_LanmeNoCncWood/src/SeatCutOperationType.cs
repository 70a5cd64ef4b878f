/*
 * Seat-cut operation choices; PAF is shown with the caption PAF/PP, so captions and member names
 * do not always match.
 */
namespace LanmeNo.CncWood;

public enum SeatCutOperationType
{
	[LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionBOx", "FRx")]
	FRx,

	[LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.Localized("globalCaptionPAFPP", "PAF/PP")]
	PAF,

	// the seat cut command that writes a PSG operation where PAF gives none (ComponentOperationsAnalyzer)
	PSG
}
