/*
 * Report entry kinds: some details not inserted, success, a mass calculation error, or another error.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem
{
    public enum SDReportItemType
    {
        SomeDetailsNotInserted,
        SuccessfulyInserted,
        MassCalculatingError,
        Error
    }
}
