/*
 * Report entry kinds: some details not inserted, success, or a mass calculation error.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem
{
    public enum SDReportItemType
    {
        SomeDetailsNotInserted,
        SuccessfulyInserted,
        MassCalculatingError
    }
}
